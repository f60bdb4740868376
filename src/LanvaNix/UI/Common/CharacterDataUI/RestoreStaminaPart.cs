/*
 * Shows or hides its own GameObject on request and keeps no state.
 */
using UnityEngine;

namespace LanvaNix.UI.Common.CharacterDataUI {
    public class RestoreStaminaPart : MonoBehaviour {
        public void Hide() {
            gameObject.SetActive(false);
        }
        public void Display() {
            gameObject.SetActive(true);
        }
    }
}
