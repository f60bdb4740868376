/*
 * One bracket slot that shows a team logo, a victory count and a seed number, or hides them when
 * blank.
 */
using UnityEngine.UI;
using UnityEngine;

namespace LanvaNix.UI.Menu.MenuPanels.Playoffs
{
    public class PlayoffPart : MonoBehaviour
    {
        [Header("UI")]
        [SerializeField] private Image m_background = null;
        [SerializeField] private Image m_teamLogo = null;
        [SerializeField] private GameObject m_additionalDataParent = null;
        [SerializeField] private Text m_victoriesText = null;
        [SerializeField] private Text m_playoffIdText = null;

        public void Display(Sprite teamLogo, int victories, int playoffId)
        {
            m_teamLogo.enabled = true;
            m_teamLogo.sprite = teamLogo;

            // Any negative victory count, such as the -1 passed for the champion, hides the count
            // text.
            if (victories > -1)
            {
                m_victoriesText.enabled = true;
                m_victoriesText.text = victories.ToString();
            }
            else
            {
                m_victoriesText.enabled = false;
            }

            // The seed text is set and enabled again, as DisplayBlank may have disabled it.
            m_playoffIdText.enabled = true;
            m_playoffIdText.text = playoffId.ToString();
        }

        /// <summary>
        /// Hides the logo and both texts but leaves the background and the additional data object
        /// untouched; Display turns the logo and seed text back on.
        /// </summary>
        public void DisplayBlank()
        {
            m_teamLogo.enabled = false;
            m_victoriesText.enabled = false;
            m_playoffIdText.enabled = false;
        }

        /// <summary>
        /// Nothing in this class turns the additional data object on again.
        /// </summary>
        public void HideAdditionalData()
        {
            m_additionalDataParent.SetActive(false);
        }
    }
}
