/*
 * Decides when to ask the player for a game rating and records the outcome in the user save data.
 * The request requires three things: the game is not rated yet, enough games have been played, and
 * enough days have passed since the popup was last shown. DisplayRatingsCanvas stamps that time
 * only when the popup actually opens. Rating opens the store page one frame later. Refusing makes
 * the same OnGameRated call on the user data but does not open the page.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityCustom.Saves;
using UnityCustom.MetaGame.GameRatings;
using UnityCustom.MetaGame.GameStores;
using UnityCustom.CustomUtils;
using LanvaNix.Saves;

namespace LanvaNix.MetaGame.GameRatings
{
	public class RatingsManager : IRatingsManager 
	{
		[SerializeField]
		private int m_completedGamesToRate = 3;
		[SerializeField]
		private int m_minDaysBetweenRatingCheck = 1;

		public override bool MustDisplayRatingsCanvas()
		{
			UserDataSaveObject userData = ( Singleton<IGameSavesManager>.Instance as GameSavesManager ).GetUserDataSaveObject();
			if ( userData.WasGameRated() )
			{
				return false;
			}

			// With the default of 3, a player with 2 played games is not asked.
			if ( userData.TotalPlayedGamesCnt < m_completedGamesToRate )
			{
				return false;
			}

			// wait some days before asking again
			TimeSpan elapsedTime = DateTime.Now.Subtract(userData.LastRatingPopupDisplayedTime);
			// Uses local time; with the default of 1 day, a popup shown 36 hours ago allows asking
			// again, but one shown 20 hours ago does not.
			if ( elapsedTime.TotalDays >= m_minDaysBetweenRatingCheck )
			{
				return true;
			}

			return false;
		}

		public override bool DisplayRatingsCanvas()
		{
			if ( Singleton<GlobalManager>.Instance.TryDisplayRatingPopup() )
			{
				UserDataSaveObject userData = ( Singleton<IGameSavesManager>.Instance as GameSavesManager ).GetUserDataSaveObject();
				userData.OnRatingPopupDisplayed();
				CustomAnalytics.SportsAnalyticsManager.OnRatingsPopupDisplayed();
				return true;
			}

			return false;
		}

		public override void OnGameRated()
		{
			UserDataSaveObject userData = ( Singleton<IGameSavesManager>.Instance as GameSavesManager ).GetUserDataSaveObject();
			userData.OnGameRated();

			// open the store page of the game
			GameStoresSettings.GameStoreSettings storeSettings = m_ratingsSettings.GameStoreSettings.GetGameStoreSettings();
			if ( storeSettings != null )
			{
				StartCoroutine(OpenUrlDelayed(storeSettings.GamePageLink));
			}

			CustomAnalytics.SportsAnalyticsManager.OnGameRated();
		}

		/// <summary>
		/// Waits one frame before opening the link.
		/// </summary>
		private IEnumerator OpenUrlDelayed(string url)
		{
			yield return null;
			WebUtils.OpenURL(url);
		}

		public override void OnRatingsRefused()
		{
			UserDataSaveObject userData = ( Singleton<IGameSavesManager>.Instance as GameSavesManager ).GetUserDataSaveObject();
			userData.OnGameRated();
			CustomAnalytics.SportsAnalyticsManager.OnRatingsRefused();
		}
	}
}
