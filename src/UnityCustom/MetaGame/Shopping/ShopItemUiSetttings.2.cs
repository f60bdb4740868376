/*
 * Asset holding the display settings for a shop item: the localized title and subtitle string ids
 * and an icon id, each read-only and defaulting to -1 until set in the inspector.
 */
using UnityEngine;

using UnityCustom.Localization;


namespace UnityCustom.MetaGame.Shopping
{
    /// <summary>
    /// Encapsule le settings ui specifiques aux item de shop
    /// </summary>
    [CreateAssetMenu(fileName = "shopItemUiSetttings", menuName = "UnityCustom/Meta Game/Shop/Shop Item Ui Setttings")]
    public class ShopItemUiSetttings : ScriptableObject 
    {
        [Header("Title")]
        [StringID()]
        [SerializeField]
        private int m_titleId = -1;

        /// <summary>
        /// Unlike the title and subtitle, the icon id carries no StringID attribute.
        /// </summary>
        [Header("Icon")]
        [SerializeField]
        private int m_iconId = -1;

        [Header("Subtitle")]
        [StringID()]
        [SerializeField]
        private int m_subtitleId = -1;





        public int TitleId
        {
            get { return m_titleId; }
        }

        public int IconId
        {
            get { return m_iconId; }
        }

        public int SubtitleId
        {
            get { return m_subtitleId; }
        }
    }
}
