/*
 * Draws the last championship series as a playoff bracket of prefab parts, one per slot counted by
 * the round constants below. PrepareToDisplay fetches the playoff results for the last
 * championship series. When those results differ from the ones last drawn, it destroys the old
 * parts, instantiates new ones under the matching entries of m_partsParents and fills them.
 * RefreshPlayoffParts walks the match sets in order and fills two consecutive parts per match, one
 * for team A and one for team B. RefreshChampionPart then fills the final slot and stretches it
 * over its parent.
 */
using System;
using UnityCustom.CustomAnalytics;
using UnityCustom.CustomUI;
using UnityCustom.CustomUtils;
using UnityCustom.Saves;
using UnityCustom.Sounds.UISounds;
using LanvaNix.DatabaseManagement;
using LanvaNix.GameManagement.GameModes;
using LanvaNix.GameManagement.GameModes.Playoffs;
using LanvaNix.MenuManagement;
using LanvaNix.ResourcesManagement;
using LanvaNix.ResourcesManagement.Factories.GenericFactories;
using LanvaNix.ResourcesManagement.Teams;
using LanvaNix.Saves;
using LanvaNix.Saves.MatchSaves;
using LanvaNix.UI.Menu.MenuPanels.Playoffs;
using LanvaNix.UI.Menu.MenuPanels.TeamsInspection;
using UnityEngine.UI;
using UnityEngine;

namespace LanvaNix.UI.Menu.MenuPanels
{
    public class PlayoffPanel : BaseCanvas 
    {
    #region Fields
        /// <summary>
        /// Slot counts per round; their sum, 15, is the number of parts created, so m_partsParents
        /// needs at least 15 entries.
        /// </summary>
        private const int C_PARTS_IN_QUARTERS = 8;
        private const int C_PARTS_IN_SEMI = 4;
        private const int C_PARTS_IN_FINAL = 2;
        private const int C_CHAMPION_PARTS = 1;

        /// <summary>
        /// m_partsParents holds one parent RectTransform per part, indexed like m_parts.
        /// </summary>
        [Header("Playoff", order = 0)]
        [Header("UI", order = 1)]
        [SerializeField] private RectTransform[] m_partsParents = null;
        [SerializeField] private Image m_championBackground = null;

        [Header("Playoff parts")]
        [SerializeField] private GameObject m_playoffPartPrefab = null;

        /// <summary>
        /// Live part instances; null before the first build and after TryDestroyParts.
        /// </summary>
        [NonSerialized] private PlayoffPart[] m_parts = null;
        /// <summary>
        /// Results last drawn, compared with != so the same results shown again skip the rebuild.
        /// </summary>
        [NonSerialized] private PlayoffResultsData m_lastPlayoffResultsData;
    #endregion

    #region UI
        public void PrepareToDisplay()
        {
            GameSavesManager gameSavesManager = Singleton<IGameSavesManager>.Instance as GameSavesManager;
            MatchSeriesSaveObject championshipSeries = gameSavesManager.GetLastChampionshipSeries();
            GameModesManager gameModesManager = Singleton<GlobalManager>.Instance.GameModesManager;
            PlayoffResultsData playoffResultsData = gameModesManager.GetPlayoffResults(championshipSeries, false);

            // The rebuild happens only when the results changed; the analytics event is sent
            // either way.
            if (m_lastPlayoffResultsData != playoffResultsData) 
            {
                TryDestroyParts();

                CreatePlayoffParts();
                RefreshPlayoffParts(playoffResultsData);
            }

            AnalyticsManager.SendEvent("PlayoffScreen");
        }

    #region Parts UI
        /// <summary>
        /// Allocates 8 + 4 + 2 + 1 = 15 slots and creates each index in order.
        /// </summary>
        private void CreatePlayoffParts()
        {
            int partsCnt = C_PARTS_IN_QUARTERS + C_PARTS_IN_SEMI + C_PARTS_IN_FINAL + C_CHAMPION_PARTS;
            m_parts = new PlayoffPart[partsCnt];

            for (int i = 0; i < partsCnt; ++i) 
            {
                CreatePlayoffPart(i);
            }
        }

        private PlayoffPart CreatePlayoffPart(int partIdx)
        {
            GameObject newPlayoffPart = Instantiate(m_playoffPartPrefab);
            PlayoffPart playoffPart = newPlayoffPart.GetComponent<PlayoffPart>();
            RectTransform playoffPartRectTransform = playoffPart.transform as RectTransform;
            // worldPositionStays false makes the part take its position from the parent's local
            // space; the scale is then reset to one.
            playoffPartRectTransform.SetParent(m_partsParents[partIdx], false);
            playoffPartRectTransform.localScale = Vector3Utils.VECTOR3_ONE;

            m_parts[partIdx] = playoffPart;

            return playoffPart;
        }

        /// <summary>
        /// Destroys each part's GameObject from last to first and clears the array, so a second
        /// call returns early.
        /// </summary>
        private void TryDestroyParts()
        {
            if (m_parts == null) 
            {
                return;
            }

            for (int i = m_parts.Length - 1; i > -1; --i) 
            {
                Destroy(m_parts[i].gameObject);
            }
            m_parts = null;
        }


        /// <summary>
        /// partsCnt counts matches across all sets, and match n fills part 2n with team A and 2n+1
        /// with team B. For example, the third match overall (partsCnt 2) fills parts 4 and 5, and
        /// 7 matches fill parts 0 to 13, leaving index 14 for the champion. A null team blanks its
        /// part.
        /// </summary>
        private void RefreshPlayoffParts(PlayoffResultsData playoffResultsData)
        {
            SportsUIFactoryCenter uiPanelsFactoryCenter = Singleton<ResourcesManager>.Instance.UiFactoryCenter;
            TeamsDatabaseManager teamDatabaseManager = Singleton<GlobalManager>.Instance.TeamDatabaseManager;

            int partsCnt = 0;
            for (int i = 0, iLen = playoffResultsData.MatchSets.Length; i < iLen; ++i) 
            {
                PlayoffResultsData.MatchSetData[] currSetData = playoffResultsData.MatchSets[i];
                for (int j = 0, jLen = currSetData.Length; j < jLen; ++j)
                {
                    PlayoffResultsData.MatchSetData currMatchSetData = currSetData[j];
                    TeamConfig currTeamConfig = null;

                    PlayoffResultsData.PlayoffTeamData currTeamA = currMatchSetData.TeamA;
                    if (currTeamA != null) 
                    {
                        currTeamConfig = teamDatabaseManager.GetTeamConfig(currTeamA.TeamId);
                        // TeamPlayoffId is shown one-based, so id 0 is displayed as 1.
                        m_parts[partsCnt * 2].Display(uiPanelsFactoryCenter.GetTeamLogo(currTeamConfig.LogoSpriteId), 
                                                      currMatchSetData.VictoriesA, 
                                                      currTeamA.TeamPlayoffId + 1);
                    }
                    else
                    {
                        m_parts[partsCnt * 2].DisplayBlank();
                    }

                    PlayoffResultsData.PlayoffTeamData currTeamB = currMatchSetData.TeamB;
                    if (currTeamB != null) 
                    {
                        currTeamConfig = teamDatabaseManager.GetTeamConfig(currTeamB.TeamId);
                        m_parts[partsCnt * 2 + 1].Display(uiPanelsFactoryCenter.GetTeamLogo(currTeamConfig.LogoSpriteId), 
                                                          currMatchSetData.VictoriesB, 
                                                          currTeamB.TeamPlayoffId + 1);
                    }
                    else
                    {
                        m_parts[partsCnt * 2 + 1].DisplayBlank();
                    }
                    ++partsCnt;
                }
            }   

            RefreshChampionPart(playoffResultsData, uiPanelsFactoryCenter, teamDatabaseManager);
            // Recorded only after all parts are filled, so the next PrepareToDisplay can skip an
            // identical rebuild.
            m_lastPlayoffResultsData = playoffResultsData;
        }

        /// <summary>
        /// Uses the last part for the winner, or blanks it when GetPlayoffWinner returns null;
        /// victories of -1 hide the victory text in PlayoffPart.Display.
        /// </summary>
        private void RefreshChampionPart(PlayoffResultsData playoffResultsData, SportsUIFactoryCenter uiPanelsFactoryCenter, TeamsDatabaseManager teamDatabaseManager)
        {
            PlayoffPart championPart = m_parts[m_parts.Length - 1];
            PlayoffResultsData.PlayoffTeamData championTeamData = playoffResultsData.GetPlayoffWinner();
            if (championTeamData == null)
            {
                championPart.DisplayBlank();
            }
            else
            {
                TeamConfig champTeamConfig = teamDatabaseManager.GetTeamConfig(championTeamData.TeamId);
                championPart.Display(uiPanelsFactoryCenter.GetTeamLogo(champTeamConfig.LogoSpriteId), 
                                     -1, 
                                     -1);
            }

            //Fix rect
            RectTransform championRect = championPart.transform as RectTransform;
            // Stretches the champion part over its whole parent: anchors from 0 to 1 with zero
            // position and zero size delta.
            championRect.anchorMin = Vector2Utils.VECTOR2_ZERO;
            championRect.anchorMax = Vector2Utils.VECTOR2_ONE;
            championRect.anchoredPosition = Vector2Utils.VECTOR2_ZERO;
            championRect.sizeDelta = Vector2Utils.VECTOR2_ZERO;

            // The additional data object is turned off for the champion slot whether or not a
            // winner exists.
            championPart.HideAdditionalData();
        }
        #endregion
    #endregion

        /// <summary>
        /// Back and home buttons play the ok sound when the menu manager accepts the navigation,
        /// the error sound otherwise.
        /// </summary>
        public void OnBackClicked() 
        {
            if (Singleton<MenuSceneManager>.Instance.OnPanelBack()) 
            {
                UISoundPlayer.PlayClickSoundOk();
            }
            else 
            {
                UISoundPlayer.PlayClickSoundError();
            }
        }

        public void OnHomeClicked() 
        {
            if (Singleton<MenuSceneManager>.Instance.TryDisplayHomePanel()) 
            {
                UISoundPlayer.PlayClickSoundOk();
            }
            else
            {
                UISoundPlayer.PlayClickSoundError();
            }
        }
    }
}
