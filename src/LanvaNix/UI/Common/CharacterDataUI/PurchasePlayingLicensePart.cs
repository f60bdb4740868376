/*
 * Shows or hides the licence purchase icon by activating its GameObject. It also switches the
 * icon's state and tints the icon background on request; both references must be assigned.
 */
using UnityCustom.CustomUI;
using UnityEngine;
using UnityEngine.UI;

namespace LanvaNix.UI.Common.CharacterDataUI {
    public class PurchasePlayingLicensePart : MonoBehaviour {
        [SerializeField]
        private Image m_m_buyIconBackground;
        [SerializeField]
        private CustomToggleImage m_buyIcon;


        public void Hide() {
            gameObject.SetActive(false);
        }

        public void Display() {
            gameObject.SetActive(true);
        }
        public void SetBuyIconState(int state) {
            m_buyIcon.ChangeState(state);
        }
        public void SetBuyIconBackgroundColor(Color color) {
            m_m_buyIconBackground.color = color;
        }
    }
}
