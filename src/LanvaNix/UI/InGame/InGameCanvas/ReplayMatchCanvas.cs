/*
 * Replay popup that restarts either the current match or a saved match, paid for by watching a
 * rewarded ad or by spending in-game money. PrepareToDisplay must be called before the popup is
 * shown: it stores the match and the cancel callback, resets the selected replay type and
 * refreshes both money displays. The ad path and the money path both end in OnReplayConfirmed,
 * which starts the replay through GlobalManager, sends an analytics event and hides the popup.
 * m_isPlayingAd keeps a second ad from being requested while one is in progress.
 */
using LanvaNix.CustomAnalytics;
using LanvaNix.GameManagement.MatchReplaying;
using LanvaNix.MenuManagement;
using LanvaNix.MetaGame.GameStatistics;
using LanvaNix.Saves;
using LanvaNix.Saves.MatchSaves;
using LanvaNix.UI.Common.MoneyUI;
using System;
using UnityCustom.Ads;
using UnityCustom.CustomAnalytics;
using UnityCustom.CustomUI;
using UnityCustom.CustomUI.GenericCanvas.Confirmation;
using UnityCustom.MetaGame.GameStatistics;
using UnityCustom.Saves;
using UnityCustom.Sounds.UISounds;
using UnityEngine;

namespace LanvaNix.UI.InGame.InGameCanvas
{
    /// <summary>
    /// A popup that a back press does not hide and that is kept out of the navigation list, as the
    /// overrides below return.
    /// </summary>
    public class ReplayMatchCanvas : BaseCanvas
    {
        [Header("Replay Match", order = 0)]
        [Header("UI", order = 1)]
        [SerializeField]
        private MoneyUIPart m_moneyPart = null;
        [SerializeField]
        private CustomToggleGroup m_replayTypeToggleGroup = null;

        [Header("Replay types")]
        [SerializeField]
        private MatchReplaySettings m_matchReplaySettings = null;
        /// <summary>
        /// The replay type value that means a full match; OnReplayConfirmed compares the selection
        /// against it.
        /// </summary>
        [SerializeField]
        private int m_fullMatchTypeId = 0;
        /// <summary>
        /// The type preselected in the toggle group and in m_selectedReplayType each time
        /// PrepareToDisplay runs.
        /// </summary>
        [SerializeField]
        private int m_defaultReplayType = 0;

        [SerializeField]
        private MoneyUIPart m_replayCostPart = null;

        [NonSerialized]
        private int m_selectedReplayType = 0;

        [NonSerialized]
        private Action m_onCancelClicked = null;

        /// <summary>
        /// Null means the current match is replayed; otherwise this saved match is loaded with
        /// m_matchToReplayGameModeIdx.
        /// </summary>
        [NonSerialized]
        private MatchDataSaveObject m_matchToReplay = null;
        [NonSerialized]
        private int m_matchToReplayGameModeIdx = 0;

        [NonSerialized]
        private bool m_isPlayingAd = false;

        public void PrepareToDisplay(MatchDataSaveObject matchToReplay, int gameModeIdx,
                                     Action onCancelClicked)
        {
            m_matchToReplay = matchToReplay;
            m_matchToReplayGameModeIdx = gameModeIdx;
            m_onCancelClicked = onCancelClicked;

            // The toggle group is optional; without it, the selection below still resets to the
            // default.
            if (m_replayTypeToggleGroup != null)
            {
                m_replayTypeToggleGroup.Init(m_defaultReplayType);
            }

            m_selectedReplayType = m_defaultReplayType;

            // The player's money display and the replay cost display are refreshed every time the
            // popup is prepared.
            m_moneyPart.UpdateMoney(Singleton<IGameSavesManager>.Instance as GameSavesManager);

            m_replayCostPart.UpdateMoney(m_matchReplaySettings.ReplayCost, false);
            //Used to prevent instant click
            m_isPlayingAd = false;
        }

        /// <summary>
        /// usedMoney only changes the analytics amount: the WeakMoney cost when paid with money, 0
        /// when unlocked by an ad.
        /// </summary>
        private void OnReplayConfirmed(bool usedMoney)
        {
            int selectedTeam = (Singleton<IGameSavesManager>.Instance as GameSavesManager).GetSelectedTeamId();

            if (m_matchToReplay == null)
            {
                // For example, with m_fullMatchTypeId 0 and a selected type of 1, isFullMatch is
                // false and only part of the current match is replayed.
                bool isFullMatch = m_selectedReplayType == m_fullMatchTypeId;
                Singleton<GlobalManager>.Instance.ReplayCurrentMatch(isFullMatch);
                SportsAnalyticsManager.OnMatchReplayed(selectedTeam, isFullMatch,
                                                       usedMoney ? m_matchReplaySettings.ReplayCost.WeakMoney : 0);
            }
            else
            {
                // A saved match is always reported to analytics as a full replay, whatever type is
                // selected.
                Singleton<GlobalManager>.Instance.PrepareToReplayMatch(m_matchToReplay, m_matchToReplayGameModeIdx);
                SportsAnalyticsManager.OnMatchReplayed(selectedTeam, true,
                                                       usedMoney ? m_matchReplaySettings.ReplayCost.WeakMoney : 0);
            }
            Hide();
        }

        public override bool CanHideOnBack()
        {
            return false;
        }

        public override bool IsPopup()
        {
            return true;
        }

        public override bool MustAddToNavigationList()
        {
            return false;
        }

        [SerializeField]
        private int m_lastPeriodTypeId = 1;


        /// <summary>
        /// Only a FINISHED ad starts the replay; any other result plays the error sound. In both
        /// cases the ad flag is cleared and GlobalManager is told that the ad ended.
        /// </summary>
        private void OnVideoAdCompleted(AdShowResult result)
        {
            if (result == AdShowResult.FINISHED)
            {
                //Set current match as rewarded videos watched
                (Singleton<IStatisticsManager>.Instance as StatisticsManager).OnRewardedVideoAdWatched();
                OnReplayConfirmed(false);

                AnalyticsManager.SendEvent("Ad completed replay");
            }
            else
            {
                UISoundPlayer.PlayClickSoundError();
            }

            m_isPlayingAd = false;
            Singleton<GlobalManager>.Instance.OnVideoAdEnd();
        }

        #region UI Callbacks
        /// <summary>
        /// The cancel callback, if one was given, runs before the popup hides.
        /// </summary>
        public void OnBackButtonClicked()
        {
            if (m_onCancelClicked != null)
            {
                m_onCancelClicked();
            }

            Hide();
            UISoundPlayer.PlayClickSoundOk();
        }

        /// <summary>
        /// The selection is only stored here; it takes effect when the replay is confirmed.
        /// </summary>
        public void OnReplayTypeClicked(int replayType)
        {
            m_selectedReplayType = replayType;
            UISoundPlayer.PlayClickSoundOk();
        }

        /// <summary>
        /// The flag is set before the ad request. Only OnVideoAdCompleted or the next
        /// PrepareToDisplay clears it again.
        /// </summary>
        public void OnReplayWithAdClicked()
        {
            if (!m_isPlayingAd)
            {
                m_isPlayingAd = true;

                if (Singleton<GlobalManager>.Instance.DisplayRewardedAd(OnVideoAdCompleted, true))
                {
                    UISoundPlayer.PlayClickSoundOk();
                }
                else
                {
                    AnalyticsManager.SendEvent("Ad requested replay");
                    UISoundPlayer.PlayClickSoundError();
                }
            }
            else
            {
                UISoundPlayer.PlayClickSoundError();
            }
        }

        /// <summary>
        /// Money is checked and then subtracted before the replay starts; with too little money,
        /// only the error sound plays and nothing is spent.
        /// </summary>
        public void OnReplayWithMoneyClicked()
        {
            GameSavesManager saveManager = Singleton<IGameSavesManager>.Instance as GameSavesManager;

            if (saveManager.HasEnoughMoney(m_matchReplaySettings.ReplayCost))
            {
                saveManager.SubstractAllMoneys(m_matchReplaySettings.ReplayCost, true, true);
                OnReplayConfirmed(true);
                UISoundPlayer.PlayClickSoundOk();
            }
            else
            {
                UISoundPlayer.PlayClickSoundError();
            }
        }
        #endregion
    }
}
