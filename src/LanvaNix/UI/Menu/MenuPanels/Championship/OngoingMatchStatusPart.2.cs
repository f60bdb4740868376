/*
 * Overlay for a match row that offers either a continue button for an ongoing match or a replay
 * button for a played one, depending on which Init is called. Each Init shows exactly one of the
 * two buttons, and the click handlers forward the request to GlobalManager.
 */
using UnityEngine;
using UnityEngine.UI;
using LanvaNix.Saves.MatchSaves;
using LanvaNix.Saves.OngoingMatch;

namespace LanvaNix.UI.Menu.MenuPanels.Championship
{
    public class OngoingMatchStatusPart : MonoBehaviour
    {
        [SerializeField]
        private Button m_continueMatchButton;
        [SerializeField]
        private Button m_replayMatchButton;

        [System.NonSerialized]
        private MatchDataSaveObject m_linkedMatchDataSaveObject;
        [System.NonSerialized]
        private int m_gameModeId;
        [System.NonSerialized]
        private OngoingMatchSaveObject m_ongoingMatchSaveObject;

        [System.NonSerialized]
        private MatchStatusPart m_parentMatchStatusPart;

        /// <summary>
        /// Replay mode: stores what OnReplayMatchClicked passes to TryReplayMatch and hides the
        /// continue button.
        /// </summary>
        public void InitAsReplayableMatch(MatchDataSaveObject linkedMatchDataSaveObject, int gameModeId)
        {
            m_linkedMatchDataSaveObject = linkedMatchDataSaveObject;
            m_gameModeId = gameModeId;

            m_continueMatchButton.gameObject.SetActive(false);
            m_replayMatchButton.gameObject.SetActive(true);
        }

        public void InitAsOngoingMatch(OngoingMatchSaveObject ongoingMatchSaveObject)
        {
            m_ongoingMatchSaveObject = ongoingMatchSaveObject;

            m_continueMatchButton.gameObject.SetActive(true);
            m_replayMatchButton.gameObject.SetActive(false);
        }

        #region BUTTON EVENTS

        /// <summary>
        /// Loading is done by GlobalManager, not from the stored ongoing save object.
        /// </summary>
        public void OnContinueMatchClicked()
        {
            if (Singleton<GlobalManager>.Instance.TryLoadOngoingMatch())
            {
            }
        }

        public void OnReplayMatchClicked()
        {
            Singleton<GlobalManager>.Instance.TryReplayMatch(m_linkedMatchDataSaveObject, m_gameModeId);
        }

        #endregion

        /// <summary>
        /// Not set inside this class; the caller links it to the row that this part was attached
        /// to.
        /// </summary>
        public MatchStatusPart ParentMatchStatusPart
        {
            get
            {
                return m_parentMatchStatusPart;
            }

            set
            {
                m_parentMatchStatusPart = value;
            }
        }
    }
}
