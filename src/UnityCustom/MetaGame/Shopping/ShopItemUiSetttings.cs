/*
 * Asset holding the localized title and subtitle string ids and the icon id used to display a shop
 * item.
 */
using UnityCustom.Localization;
using UnityEngine;

namespace UnityCustom.MetaGame.Shopping
{
    [CreateAssetMenu(fileName = "shopItemUiSetttings", menuName = "UnityCustom/Meta Game/Shop/Shop Item Ui Setttings")]
    public class ShopItemUiSetttings : ScriptableObject
    {
        /// <summary>
        /// Every id defaults to -1 until it is set in the inspector.
        /// </summary>
        [Header("Title")]
        [SerializeField]
        [StringID]
        private int m_titleId = -1;

        [Header("Icon")]
        [SerializeField]
        private int m_iconId = -1;

        [Header("Subtitle")]
        [SerializeField]
        [StringID]
        private int m_subtitleId = -1;

        //Gets/Sets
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
