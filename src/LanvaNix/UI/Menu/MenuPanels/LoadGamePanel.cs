/*
 * Lists the player's saved games as instantiated parts inside a scroll view, lets one be selected
 * and loaded, and deletes a save after a confirmation popup. PrepareToDisplay builds the parts
 * only on the first display, in the order of the saved game ids in the user data. A part's list
 * index is the key shared by the selected and pending-delete fields, so removing a part shifts the
 * selected index to keep them aligned.
 */
using UnityCustom.CustomUI;
using UnityCustom.Sounds.UISounds;
using LanvaNix.Saves;
using LanvaNix.UI.Menu.MenuPanels.SavedGamesUI;
using System.Collections.Generic;
using LanvaNix.DatabaseManagement;
using LanvaNix.ResourcesManagement;
using UnityCustom;
using UnityCustom.CustomAnalytics;
using UnityCustom.Saves;
using UnityEngine;
using LanvaNix.MenuManagement;
using UnityCustom.CustomUI.GenericCanvas.Confirmation;

namespace LanvaNix.UI.Menu.MenuPanels
{
	public class LoadGamePanel : BaseCanvas
	{
		#region Fields and properties
		//Serialized fields and properties
		#region Saved games
		[SerializeField]
		[Header("Saved games")]
		private GameObject m_savedGamePartPrefab = null;

		[SerializeField]
		private UnityEngine.UI.ScrollRect m_savedGameScrollRect = null;

		[SerializeField]
		private Color m_notSelectedBackgroundColor;

		[SerializeField]
		private Color m_selectedBackgroundColor;
		#endregion
		#endregion

		#region Fields and properties
		//Non serialized fields and properties
		#region Saved games
		[System.NonSerialized]
		private List<SavedGamePart> m_savedGamesParts = null;

		/// <summary>
		/// -1 means no selection; otherwise an index into m_savedGamesParts.
		/// </summary>
		[System.NonSerialized]
		private int m_selectedSavedGameIdx = -1;

		/// <summary>
		/// Index kept between the delete click and the popup's answer; -1 when no deletion is
		/// pending.
		/// </summary>
		[System.NonSerialized]
		private int m_savedGameToDeleteIdx = -1;
		#endregion
		#endregion


		//--------------------------------------------------------------
		#region Display
		public void PrepareToDisplay()
		{
			if (m_savedGamesParts == null)
				CreateSavedGamesParts ();
		}
		#endregion

		#region Create saved games parts
		private void CreateSavedGamesParts()
		{
			GameSavesManager gameSavesManager = Singleton<IGameSavesManager>.Instance as GameSavesManager;
			UserDataSaveObject userDataSaveObject = gameSavesManager.GetUserDataSaveObject ();

			int savedGamesCount = userDataSaveObject.SavedGamesIds.Count;
			m_savedGamesParts = new List<SavedGamePart> (savedGamesCount);

			TeamsDatabaseManager teamsDatabaseManager =
				Singleton<GlobalManager>.Instance.TeamDatabaseManager;
			ResourcesManager resourceManager = Singleton<ResourcesManager>.Instance;

			for (int i = 0; i < savedGamesCount; ++i)
			{
				SavedGameSaveObject savedGameSaveObject =
					gameSavesManager.GetSavedGameSaveObject (userDataSaveObject.SavedGamesIds [i]);

				SavedGamePart newSavedGamePart = CreateSavedGamePart ();
				newSavedGamePart.Init (
					savedGameSaveObject, teamsDatabaseManager, resourceManager, gameSavesManager);
				newSavedGamePart.OnGamePartClicked = OnSavedGameClicked;
				// Every new part starts unselected, drawn with the not-selected background.
				newSavedGamePart.OnSavedGameSelected (false, m_notSelectedBackgroundColor);
				newSavedGamePart.OnDeleteClicked = OnDeleteSavedGameClicked;

				m_savedGamesParts.Add (newSavedGamePart);
			}
		}

		private SavedGamePart CreateSavedGamePart()
		{
			GameObject newSavedGamePartGO = Instantiate (m_savedGamePartPrefab) as GameObject;
			SavedGamePart newSavedGamePart = newSavedGamePartGO.GetComponent<SavedGamePart> ();

			Transform transformCached = newSavedGamePart.transform;
			// Passing false keeps local values, so the part is laid out relative to the scroll
			// content; the scale is then reset to one.
			transformCached.SetParent (m_savedGameScrollRect.content, false);
			transformCached.localScale = UnityCustom.CustomUtils.Vector3Utils.VECTOR3_ONE;

			return newSavedGamePart;
		}
		#endregion

		#region Manage saved games
		private void OnSavedGameClicked(string savedGameId)
		{
			int savedGameIdx = GetSavedGameIdxFromGameId (savedGameId);
			// Clicking an unknown id or the already selected game plays the error sound and
			// changes nothing.
			if (savedGameIdx > -1 &&
				m_selectedSavedGameIdx != savedGameIdx &&
				savedGameIdx < m_savedGamesParts.Count)
			{
				SelectSavedGame (savedGameIdx);
				UISoundPlayer.PlayClickSoundOk ();
			}
			else
				UISoundPlayer.PlayClickSoundError ();
		}

		private void SelectSavedGame(int newSelectedGameIdx)
		{
			// The previous selection is reset to the not-selected color before the new one is
			// highlighted.
			if (m_selectedSavedGameIdx > -1)
				m_savedGamesParts [m_selectedSavedGameIdx].OnSavedGameSelected (false, m_notSelectedBackgroundColor);

			m_selectedSavedGameIdx = newSelectedGameIdx;
			m_savedGamesParts [m_selectedSavedGameIdx].OnSavedGameSelected (true, m_selectedBackgroundColor);
		}

		private void DeleteSavedGamePart(int partIdx)
		{
			SavedGamePart savedGameToDelete = m_savedGamesParts [partIdx];
			m_savedGamesParts.RemoveAt (partIdx);
			Destroy (savedGameToDelete.gameObject);
		}

		private void OnDeleteSavedGameClicked(string savedGameId)
		{
			// Stored before the popup opens because the confirm and cancel callbacks take no
			// arguments.
			m_savedGameToDeleteIdx = GetSavedGameIdxFromGameId (savedGameId);
			if (m_savedGameToDeleteIdx > -1 && 
				Singleton<MenuSceneManager>.Instance.UiManager.TryDisplayConfirmationPopup (
					OnDeleteSavedGameConfirmed,
					OnDeleteSavedGameCancelled,
					ICommonPanelsManager.ConfirmationSettingsId.DELETE_SAVED_GAME))
			{
				UISoundPlayer.PlayClickSoundOk ();
			}
			else
				UISoundPlayer.PlayClickSoundError ();
		}

		private void OnDeleteSavedGameCancelled()
		{
			m_savedGameToDeleteIdx = -1;
		}

		private void OnDeleteSavedGameConfirmed()
		{
			// The save is deleted by its id first, then the part is removed from the list and
			// destroyed.
			string savedGameId = m_savedGamesParts [m_savedGameToDeleteIdx].SavedGameId;

			GameSavesManager gameSavesManager = Singleton<IGameSavesManager>.Instance as GameSavesManager;
			gameSavesManager.DeleteSavedGame (savedGameId);

			DeleteSavedGamePart (m_savedGameToDeleteIdx);

			// Indices after the removed part drop by one: with 3 selected and 1 deleted the
			// selection becomes 2, deleting the selected part clears it, and a lower selection
			// stays.
			if (m_selectedSavedGameIdx == m_savedGameToDeleteIdx)
				m_selectedSavedGameIdx = -1;
			else if (m_selectedSavedGameIdx > m_savedGameToDeleteIdx)
				--m_selectedSavedGameIdx;

			m_savedGameToDeleteIdx = -1;
		}

		private int GetSavedGameIdxFromGameId(string savedGameId)
		{
			// Linear search from the end; returns -1 when no part has the id.
			for (int i = m_savedGamesParts.Count - 1; i > -1; --i)
			{
				if (m_savedGamesParts [i].SavedGameId == savedGameId)
					return i;
			}

			return -1;
		}
		#endregion

		#region Callbacks
		public void OnNewGameClicked()
		{
			if (Singleton<MenuSceneManager>.Instance.UiManager.TryDisplayNewGamePanel ())
				UISoundPlayer.PlayClickSoundOk ();
			else
				UISoundPlayer.PlayClickSoundError ();
		}

		public void OnLoadGameClicked()
		{
			// With nothing selected the click only plays the error sound.
			if (m_selectedSavedGameIdx > -1)
			{
				GameSavesManager gameSavesManager = Singleton<IGameSavesManager>.Instance as GameSavesManager;
				gameSavesManager.LoadSavedGame (m_savedGamesParts [m_selectedSavedGameIdx].SavedGameId, false);

				GlobalManager globalManager = Singleton<GlobalManager> .Instance;
				globalManager.OnSavedGameChosen ();

				UISoundPlayer.PlayClickSoundOk ();
			}
			else
				UISoundPlayer.PlayClickSoundError ();
		}
		#endregion
	}
}
