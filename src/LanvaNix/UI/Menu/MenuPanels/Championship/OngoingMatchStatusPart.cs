/*
 * Buttons placed under a match card for a match that can be resumed or replayed. One of the two
 * Init methods stores the data its button needs and leaves exactly one button visible. Continue
 * asks GlobalManager to load the ongoing match, and Replay hands it the linked match data and game
 * mode ID. ParentMatchStatusPart is a back-reference that other code sets; this class only stores
 * it.
 */
using LanvaNix.Saves;
using LanvaNix.Saves.MatchSaves;
using LanvaNix.Saves.OngoingMatch;
using UnityEngine;
using UnityEngine.UI;

namespace LanvaNix.UI.Menu.MenuPanels.Championship
{
	/// <summary>
	/// Handles the ongoing or paused match status, and lets the player
	/// take an action, continue the match, replay it, etc.
	/// </summary>
	public class OngoingMatchStatusPart : MonoBehaviour
	{

		#region serialized fields

		[SerializeField]
		private Button m_continueMatchButton = null;

		[SerializeField]
		private Button m_replayMatchButton = null;

		#endregion

		#region private parameters

		/// <summary>
		/// Match saved for the ongoing match or to be displayed if it was replayed.
		/// It will be reused with the saved Team3d object for consistency.
		/// </summary>
		[System.NonSerialized]
		private MatchDataSaveObject m_linkedMatchDataSaveObject = null;

		/// <summary>
		/// For now, used only for replaying match
		/// </summary>
		[System.NonSerialized]
		private int m_gameModeId = 0;

		/// <summary>
		/// Optional save data, if the match is not finished and certain parameters needed to be saved against
		/// the save abuse (like putting 2 minutes on a real match of 90 minutes).
		/// </summary>
		[System.NonSerialized]
		private OngoingMatchSaveObject m_ongoingMatchSaveObject = null;

		[System.NonSerialized]
		private MatchStatusPart m_parentMatchStatusPart = null;

		#endregion

		public void InitAsReplayableMatch(MatchDataSaveObject linkedMatchDataSaveObject, int gameModeId)
		{
			// InitAsOngoingMatch never writes these two fields, so Replay relies on this method
			// having run.
			m_linkedMatchDataSaveObject = linkedMatchDataSaveObject;
			m_gameModeId = gameModeId;

			// Only the replay button is active after this call.
			m_continueMatchButton.gameObject.SetActive(false);
			m_replayMatchButton.gameObject.SetActive(true);
		}

		public void InitAsOngoingMatch(OngoingMatchSaveObject ongoingMatchSaveObject)
		{
			// Only the continue button is active after this call.
			m_ongoingMatchSaveObject = ongoingMatchSaveObject;
			m_continueMatchButton.gameObject.SetActive(true);
			m_replayMatchButton.gameObject.SetActive(false);
		}

		#region UI handlers

		public void OnContinueMatchClicked()
		{
			// The call takes no arguments, so GlobalManager chooses which ongoing match to load.
			bool matchStarted = GlobalManager.Instance.TryLoadOngoingMatch();
		}

		public void OnReplayMatchClicked()
		{
			// Without an earlier InitAsReplayableMatch, the match data is null and the game mode
			// ID is 0.
			GlobalManager.Instance.TryReplayMatch(m_linkedMatchDataSaveObject, m_gameModeId);
		}

		#endregion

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
