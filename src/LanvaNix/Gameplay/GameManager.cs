/*
 * Runs one match in the game scene. Init wires the child components in a fixed order and then
 * either starts a fresh match or resumes a saved one. After that, the GameSequencer drives the
 * match states and calls back into the public On*, Update* and Try* methods here. Those methods
 * fan each event out to the actors, camera, UI, sounds and game modes. Score and the current
 * period live in m_gameMatchConfig, and the period clock lives in m_gameMatchCoundown. Pausing is
 * done by setting the global Time.timeScale. The match ends through TryContinueToPlay, then
 * LoadMenuOnMatchEnd, then OnMatchEndConfirmed, which picks a championship, daily cup or plain
 * menu exit.
 */
using LanvaNix.CustomAnalytics;
using LanvaNix.DatabaseManagement;
using LanvaNix.GameManagement.GameModes;
using LanvaNix.GameManagement.GameModes.GameModesSettings;
using LanvaNix.Gameplay.AI.Pathfinding;
using LanvaNix.Gameplay.Cameras;
using LanvaNix.Gameplay.Characters;
using LanvaNix.Gameplay.GameFields;
using LanvaNix.Gameplay.GameInputs;
using LanvaNix.Gameplay.GameManagement.GameIntroduction;
using LanvaNix.Gameplay.GameSequencing;
using LanvaNix.Gameplay.Helpers;
using LanvaNix.Gameplay.Settings;
using LanvaNix.Gameplay.Stats;
using LanvaNix.GameConfiguration;
using LanvaNix.MetaGame.GameStatistics;
using LanvaNix.ResourcesManagement;
using LanvaNix.Saves;
using LanvaNix.UI.InGame;
using LanvaNix.UI.InGame.InGameCanvas;
using LanvaNix.UI.Menu;
using System;
using System.Collections.Generic;
using UnityCustom.CustomUI.GenericCanvas.Confirmation;
using UnityCustom.Localization;
using UnityCustom.MetaGame.Achievements;
using UnityCustom.MetaGame.GameStatistics;
using UnityCustom.Saves;
using UnityCustom.Social.VideoSharing;
using UnityEngine;

namespace LanvaNix.Gameplay
{
/// <summary>
/// Reached by other code through Singleton&lt;GameManager&gt;, the same pattern this class uses to
/// reach GlobalManager and the saves, statistics and achievements managers.
/// </summary>
public class GameManager : Singleton<GameManager>
{
    /// <summary>
    /// Child components are assigned in the inspector. Init uses the sequencer, actors manager,
    /// loader, pathfinding, camera and sound manager without null checks, so they must be set
    /// before the scene starts.
    /// </summary>
    [SerializeField]
    [Header("Child Components")]
    GameSequencer m_gameSequencer;
    [SerializeField]
    GameActorsManager m_gameActorsManager;
    [SerializeField]
    GameLoader m_gameLoader;
    [SerializeField]
    PathfindingManager m_pathfindingManager;
    [SerializeField]
    GameCamera m_gameCamera;
    [SerializeField]
    GameSoundManager m_gameSoundsManager;
    /// <summary>
    /// Optional: Init and the intro callbacks check it for null before calling it.
    /// </summary>
    [SerializeField]
    IGameIntroductionManager m_gameIntroductionManager;
    /// <summary>
    /// Optional: each call made on it in this class is guarded by a null check, so a scene without
    /// special events still plays.
    /// </summary>
    [SerializeField]
    IGameSpecialEventsManager m_gameSpecialEventsManager;
    /// <summary>
    /// May be left empty in the inspector; Init then looks it up in the scene.
    /// </summary>
    [SerializeField]
    GameUiManager m_gameUiManager;


    /// <summary>
    /// Holds the selected teams, the score, the match settings and the current period index.
    /// CurrentPeriodIdx reads and writes straight through to it.
    /// </summary>
    [System.NonSerialized]
    GameMatchConfiguration m_gameMatchConfig;

    /// <summary>
    /// Created anew by every Init call and restarted with StartPeriod at the start of each period.
    /// </summary>
    [System.NonSerialized]
    GameMatchCountdown m_gameMatchCoundown;

    /// <summary>
    /// Built once per Init and refilled on every goal by UpdateGoalData before the score, UI and
    /// statistics receive it.
    /// </summary>
    [System.NonSerialized]
    ScoredGoalData m_lastGoalData;

    /// <summary>
    /// May be null; every recording helper checks for null before calling it.
    /// </summary>
    [System.NonSerialized]
    InGameVideoSharingManager m_videoSharingManager;

    /// <summary>
    /// Set the first time OnMatchEndConfirmed runs, so a second call returns early and the match is
    /// not quit or saved twice.
    /// </summary>
    [System.NonSerialized]
    bool m_wasMatchQuit = false;


    /// <summary>
    /// Cleared after the first faceoff preparation, so the tutorial check runs only once per match.
    /// </summary>
    [System.NonSerialized]
    bool m_isFirstFaceoff = true;

    /// <summary>
    /// Static, so listeners can subscribe without holding the instance. It receives the sequencer's
    /// current state each time a sequence begins.
    /// </summary>
    public static event Action<int> OnGameSequenceChangedEvent;


    /// <summary>
    /// Covers scenes where nothing called Init before Start: a config that is still null means no
    /// one initialised the manager.
    /// </summary>
    void Start()
    {
        if (m_gameMatchConfig == null)
            Init(null);
    }

    /// <summary>
    /// Order matters here. The field is found before actors are created. Actors are created before
    /// pathfinding, local players and the ball callbacks are set up, because those read TeamsData
    /// and Ball. The countdown is started before the match branches into a new or resumed game.
    /// </summary>
    public void Init(GameMatchConfiguration matchConfig)
    {
        // timeScale is global and survives scene loads, and PauseGame and TryDisplayTutorial set
        // it to 0, so it is reset before anything else runs.
        Time.timeScale = 1f;

        m_videoSharingManager = Singleton<GlobalManager>.Instance.VideoSharingManager;

        m_gameMatchConfig = matchConfig;


        // Must run before CreateGameActors so the actors manager already holds the scene's field.
        FindGameField();

        // The length of one period in seconds, since UpdateGameCountdown feeds the countdown
        // Time.deltaTime.
        float matchCountdown = 90f;
        m_gameMatchCoundown = new GameMatchCountdown(matchCountdown);


        if(m_gameUiManager == null)
            m_gameUiManager = FindObjectOfType<GameUiManager>();
        m_gameUiManager.Init(this);

        m_gameSequencer.Init(this);

        // Fetched early, but used only at the end of Init to decide whether a saved match is
        // resumed.
        GameSavesManager gameSavesManager = Singleton<IGameSavesManager>.Instance as GameSavesManager;

        m_gameLoader.CreateGameActors(m_gameActorsManager, m_gameMatchConfig);

        m_pathfindingManager.Init(m_gameActorsManager);

        AddLocalPlayers(m_gameMatchConfig);

        // Subscribes only after CreateGameActors, because the ball exists only from then on.
        m_gameActorsManager.Ball.RegisterOnBallOwnerChanged(OnBallOwnerChanged);
        // A plain assignment, so it replaces any handler set earlier instead of adding to it.
        m_gameActorsManager.OnShootInBoundsPerformed = OnShootInBoundsPerformed;


        m_gameMatchCoundown.StartPeriod();

        ResourcesManager resourcesManager = Singleton<ResourcesManager>.Instance;

        m_gameSoundsManager.Init(resourcesManager.GameFieldFactoryCenter.GameFieldsSoundsPackContainer);

        m_gameCamera.Init();

        if(m_gameIntroductionManager != null)
            m_gameIntroductionManager.Init(this);

        m_lastGoalData = new ScoredGoalData(m_gameMatchConfig);

        if(m_gameSpecialEventsManager != null)
            m_gameSpecialEventsManager.Init(this);

        // A saved ongoing match sends Init down the resume path, which skips resetting the config
        // and launching new game-mode stats.
        bool isMatchOngoingSaved = gameSavesManager.IsMatchOngoingSaved();

        if(!isMatchOngoingSaved)
            StartNewGame();
        else
            ContinueOngoingMatch();
    }

    /// <summary>
    /// Starts a fresh match: it resets the sequencer and actors, registers the new match with the
    /// game modes, resets the config, then finishes the pathfinding obstacle setup.
    /// </summary>
    void StartNewGame()
    {
        m_gameSequencer.OnNewGame();

        // OnGoalScored is handed to the actors here, so goals reach this manager only after this
        // call.
        m_gameActorsManager.InitActors(OnGoalScored, m_gameMatchConfig);

        m_gameActorsManager.OnNewGame();

        GlobalManager globalManager = Singleton<GlobalManager>.Instance;

        globalManager.GameModesManager.OnNewMatchLaunched(m_gameActorsManager.StatsContainer);

        m_gameMatchConfig.OnNewGame();

        m_gameUiManager.OnMatchStarted();

        // Called after actors are initialised, so every obstacle they add is already registered.
        m_pathfindingManager.OnAllObstaclesAdded();

        // onNewGame true clears ball ownership without moving the camera; the camera is aimed
        // later, in OnFaceoffPreparationStart.
        OnBallOwnerChanged(null, true);
    }

    /// <summary>
    /// Mirrors StartNewGame, but restores game-mode stats from the saved match instead of launching
    /// a new one. It also leaves the config as loaded and places the actors for the saved period.
    /// </summary>
    void ContinueOngoingMatch()
    {
        m_gameSequencer.OnNewGame();

        m_gameActorsManager.InitActors(OnGoalScored, m_gameMatchConfig);
        
        m_gameActorsManager.OnNewGame();

        GlobalManager globalManager = Singleton<GlobalManager>.Instance;
        globalManager.GameModesManager.UpdateStatsFromOngoingMatch(m_gameActorsManager.StatsContainer);

        m_gameActorsManager.OnOngoingGameLoaded(m_gameMatchConfig.CurrentPeriodIdx);
        
        m_gameUiManager.OnMatchStarted();

        m_pathfindingManager.OnAllObstaclesAdded();

        // The camera's intro animation is kept only when resuming in period 0.
        if(m_gameMatchConfig.CurrentPeriodIdx != 0)
            m_gameCamera.SkipIntroAnimation();

        // onNewGame false with no owner makes the camera target the ball.
        OnBallOwnerChanged(null, false);
    }

    /// <summary>
    /// Broadcasts the state only after the actors and pathfinding have been told the game started.
    /// </summary>
    public void OnGameStarted()
    {
        m_gameActorsManager.OnGameStarted();
        m_pathfindingManager.OnGameStarted();

        OnGameSequenceChanged(GameSequencer.GetCurrentState());
    }


    void Update()
    {
        UpdateGameManager();
    }

    /// <summary>
    /// Per-frame order: pathfinding first, then the sequencer, which may call back into this class,
    /// then the UI, which sees that frame's results.
    /// </summary>
    public void UpdateGameManager()
    {
        m_pathfindingManager.UpdatePathfinding();

        m_gameSequencer.UpdateGameSequencer();

        m_gameUiManager.UpdateUi();
    }

    void FixedUpdate()
    {
        FixedUpdateGameManager();
    }

    /// <summary>
    /// The only physics-step work is the sequencer's; state-specific physics arrives through the
    /// *FixedUpdate callbacks below.
    /// </summary>
    public void FixedUpdateGameManager()
    {
        m_gameSequencer.FixedUpdateGameSequencer();
    }


    /// <summary>
    /// Team match ids are 0 and 1. For each playing slot, a player id of 0 or more marks a local
    /// player, and any negative id is skipped. For example, if team 1 returns player 0 for slot 2,
    /// then TeamsData[1].TeamMates[2] is registered with the UI for player 0. The slot index must
    /// match the TeamMates order.
    /// </summary>
    void AddLocalPlayers(GameMatchConfiguration matchConfig)
    {
        for (int teamMatchId = 0; teamMatchId < 2; teamMatchId++)
        {
            RuntimeTeamConfig teamConfig = matchConfig.GetSelectedTeamConfigFromTeamMatchId(teamMatchId);
            int playingCharactersCnt = teamConfig.PlayingCharactersCnt;

            for (int characterIdx = 0; characterIdx < playingCharactersCnt; characterIdx++)
            {
                int playerId = teamConfig.GetLocalPlayer(characterIdx);

                if (playerId > -1)
                {
                    Character playerCharacter = m_gameActorsManager.TeamsData[teamMatchId].TeamMates[characterIdx];
                    AddLocalPlayer(playerCharacter, playerId);
                }
            }
        }
    }   

    /// <summary>
    /// Only registers the character with the UI; control is not reassigned here.
    /// </summary>
    void AddLocalPlayer(Character playerCharacter, int playerId)
    {
        m_gameUiManager.OnPlayerAdded(playerCharacter, playerId);
    }


    /// <summary>
    /// Chooses what follows when the period clock runs out. A non-last period gives a period end. A
    /// last period that is not drawn gives a match end. A drawn last period gives a period end only
    /// if extra time is enabled. For example, with the last period ending 2-2 and
    /// UseExtratimeIfDraw true, OnGamePeriodEnd runs.
    /// </summary>
    public void UpdateGameCountdown()
    {
        bool matchEnded = m_gameMatchCoundown.UpdateTime(Time.deltaTime);


        if(matchEnded)
        {
            if(m_gameMatchConfig.MatchSettings.IsLastPeriod(CurrentPeriodIdx))
            {
                if(m_gameMatchConfig.IsDraw())
                {
                    //If the match was a draw, go into extratime
                    //if it has been enabled for the match

                    if(m_gameMatchConfig.MatchSettings.UseExtratimeIfDraw)
                        OnGamePeriodEnd();
                    else
                        OnGameMatchEnd();
                }
                else
                    OnGameMatchEnd();
            }
            else
                OnGamePeriodEnd();
        }
    }

    /// <summary>
    /// When a golden goal ends the match, the goal popup is still showing, so it is hidden here.
    /// </summary>
    public void OnGameMatchEnd(bool isGoldenGoal = false)
    {
        m_gameSequencer.OnGameMatchEnd();

        if(isGoldenGoal)
            m_gameUiManager.HideGoalInfoPopup();
    }

    /// <summary>
    /// The index is incremented first, so the countdown, actors, UI and game modes all see the new
    /// period. Money, statistics and achievements are then saved at every period boundary.
    /// </summary>
    public void OnNewGamePeriod()
    {
        CurrentPeriodIdx++;
        m_gameMatchCoundown.StartPeriod();

        m_gameActorsManager.OnNewGamePeriod();

        m_gameUiManager.OnNewGamePeriod(this);

        GlobalManager globalManager = Singleton<GlobalManager>.Instance;
        globalManager.GameModesManager.OnNewGamePeriod(m_gameActorsManager.StatsContainer);

        SaveAchievementsData();
    }

    /// <summary>
    /// teamMatchId is 0 or 1 and indexes the config's Score directly.
    /// </summary>
    public int GetScore(int teamMatchId)
    {
        return m_gameMatchConfig.Score[teamMatchId];
    }


    public void TryOwnBall(Character newOwner)
    {
        m_gameActorsManager.TryOwnBall(newOwner);
    }

    /// <summary>
    /// Called both by the ball's owner-changed callback and directly at match start. The camera
    /// follows the new owner, or the ball when it is loose. This step is skipped on a new game, and
    /// the actors are notified in every case.
    /// </summary>
    void OnBallOwnerChanged(Character newOwner, bool onNewGame)
    {
        if(!onNewGame)
        {
            if(newOwner != null)
                m_gameCamera.SetTarget(newOwner.transform);
            else
                m_gameCamera.SetTarget(m_gameActorsManager.Ball.transform);
        }

        m_gameActorsManager.OnBallOwnedChanged(newOwner);
    }

    void OnShootInBoundsPerformed(int shootsTeamA, int shootsTeamB)
    {
        m_gameUiManager.OnShootInBoundsPerformed(shootsTeamA, shootsTeamB);
    }


    /// <summary>
    /// If no GameField is in the scene, whatever the actors manager already holds is kept.
    /// </summary>
    void FindGameField()
    {
        GameField gameField = FindObjectOfType<GameField>();

        if (gameField != null)
            m_gameActorsManager.GameField = gameField;
    }

    public bool IsLoadingComplete()
    {
        return m_gameActorsManager.IsLoadingComplete();
    }

    /// <summary>
    /// Re-reads the save flag and passes true to the sequencer when a saved match is being resumed.
    /// </summary>
    public void OnLoadingComplete()
    {
        bool wasMatchOngoingSaved = (Singleton<IGameSavesManager>.Instance as GameSavesManager).IsMatchOngoingSaved();

        if(!wasMatchOngoingSaved)
            m_gameSequencer.OnLoadingComplete(false);
        else
            m_gameSequencer.OnLoadingComplete(true);
    }

    /// <summary>
    /// Unlike AddLocalPlayer, this asks the team data to hand the character at characterIdx to the
    /// player before registering it with the UI.
    /// </summary>
    void ControlCharacterWithPlayer(int characterIdx, int teamId = 0, int playerId = 0)
    {
        Character characterControlled = m_gameActorsManager.TeamsData[teamId].OnPlayerAdded(characterIdx, playerId);

        m_gameUiManager.OnPlayerAdded(characterControlled, playerId);
    }

    /// <summary>
    /// Builds a new TouchGameInputs over the UI's single touch inputs part on each call; playerId
    /// plays no part in the lookup.
    /// </summary>
    public IGameInputs GetGameInput(int playerId = 0)
    {
        TouchInputsPart touchInputsPart = m_gameUiManager.TouchInputsPart;

        return new TouchGameInputs(touchInputsPart);
    }

    public void RotateInputs(float inputRotationAngle)
    {
        m_gameActorsManager.RotateInputs(inputRotationAngle);
    }

    public void StopInputRotation()
    {
        m_gameActorsManager.StopInputRotation();
    }

    /// <summary>
    /// The team-boost sound plays only when the actors manager accepted the boost.
    /// </summary>
    public void TryUseTeamBoost(Character character)
    {
        bool boostEnabled = m_gameActorsManager.TryUseTeamBoost(character);

        if(boostEnabled)
        {
            m_gameSoundsManager.OnTeamBoost(character.Team);
        }
    }

    public void OnTeamBoostEnd(TeamData team)
    {
        m_gameActorsManager.OnTeamBoostEnd(team);
    }

    /// <summary>
    /// The null check avoids invoking an event that has no subscribers.
    /// </summary>
    public void OnGameSequenceChanged(int newSequence)
    {
        if(OnGameSequenceChangedEvent != null)
            OnGameSequenceChangedEvent(newSequence);
    }

    /// <summary>
    /// Checks the intro, goal and interlude sequences in that order; in any other state nothing is
    /// skipped and false is returned.
    /// </summary>
    public bool TrySkipSequence()
    {
        if(m_gameSequencer.IsInGameIntroSequence())
        {
            return OnGameIntroPrematuredEndRequested();
        }
        else if(m_gameSequencer.IsInGoalSequence())
        {
            return OnGoalPrematuredEndRequested();
        }
        else if(m_gameSequencer.IsInGamePeriodInterludeSequence())
        {
            return OnGamePeriodInterludePrematuredEndRequested();
        }

        return false;
    }


    public bool OnPanelBack()
    {
        return m_gameUiManager.OnPanelBack(false);
    }


    public void DisplayFade()
    {
        m_gameUiManager.DisplayFade();
    }

    public void HideFade()
    {
        m_gameUiManager.HideFade();
    }


    /// <summary>
    /// Shows an information popup with no callbacks, using the MUST_BUY_STICKS settings id.
    /// </summary>
    public void OnSelectionInvalid()
    {
        m_gameUiManager.TryDisplayInformationPopup(null, null, ICommonPanelsManager.InformationSettingsId.MUST_BUY_STICKS, false);
    }

    public bool TryDisplayPlayingLicensePurchasePopup(CharacterRuntimeData characterRuntimeData, Action<bool> onLicensePurchaseComplete)
    {
        return m_gameUiManager.TryDisplayPlayingLicensePurchasePopup(characterRuntimeData, onLicensePurchaseComplete);
    }

    public bool TryClosePlayingLicensesPurchasePopup()
    {
        return m_gameUiManager.TryClosePlayingLicensesPurchasePopup();
    }


    public bool TryDisplayStaminaRestorationPopup(CharacterRuntimeData characterRuntimeData, Action<bool> onLicensePurchaseComplete)
    {
        return m_gameUiManager.TryDisplayStaminaRestorationPopup(characterRuntimeData, onLicensePurchaseComplete);
    }

    public bool TryCloseStaminaRestorationPopup()
    {
        return m_gameUiManager.TryCloseStaminaRestorationPopup();
    }

    /// <summary>
    /// Runs before every faceoff. The tutorial check happens only the first time. The camera is
    /// then told the game started, with the ball as its target, the new state is broadcast, the
    /// camera enters faceoff mode, and video recording is started again.
    /// </summary>
    public void OnFaceoffPreparationStart()
    {
        if(m_isFirstFaceoff)
            CheckIfTutorialPanelMustBeDisplayed();

        m_isFirstFaceoff = false;

        m_gameActorsManager.OnFaceoffPreparationStarted();

        m_gameCamera.OnGameStarted(m_gameActorsManager.Ball.transform);


        OnGameSequenceChanged(GameSequencer.GetCurrentState());

        m_gameCamera.OnFaceoffStarted();

        StartVideoRecording();
    }

    public void OnFaceoffPreparationEnd()
    {
        m_gameSequencer.OnFaceoffPreparationEnd();
    }

    public void OnFaceoffStart()
    {
        OnGameSequenceChanged(GameSequencer.GetCurrentState());
        m_gameActorsManager.OnFaceoffStarted();
    }

    /// <summary>
    /// Polled while the faceoff runs. Once the actors report it finished, the sequencer moves on
    /// and the camera leaves faceoff mode.
    /// </summary>
    public void UpdateFaceoff()
    {
        bool faceoffEnded = m_gameActorsManager.UpdateFaceoff();

        if(faceoffEnded)
        {
            m_gameSequencer.OnFaceoffEnd();
            m_gameCamera.OnFaceoffFinished();
        }
    }

    /// <summary>
    /// Goals count only in the gameplay state, so the ball crossing a line during other sequences
    /// is ignored. After that the order is: the actors resolve the scorer, the goal data is filled,
    /// the score is refreshed, and the UI and camera react. Hat tricks are then checked, the
    /// sequencer switches, and statistics record the goal.
    /// </summary>
    void OnGoalScored(int goalId)
    {
        if(!m_gameSequencer.IsInGameState())
            return;

        
        Character scorer = m_gameActorsManager.OnGoalScored(goalId);
        // Runs before RefreshScore because RefreshScore receives m_lastGoalData.
        UpdateGoalData(scorer);


        // The goal id is mapped to the team credited with the goal, which is then used as the
        // index into Score.
        int scorerTeamMatchId = m_gameActorsManager.GetScoringTeamMatchId(goalId);
        m_gameMatchConfig.RefreshScore(scorerTeamMatchId, m_lastGoalData);
        
        int scoreTeamA = GetScore(0);
        int scoreTeamB = GetScore(1);


        m_gameUiManager.OnGoalScored(scoreTeamA, scoreTeamB, m_lastGoalData);

    
        if(scorer != null)
            m_gameCamera.SetTarget(scorer.transform);

        CheckHatTricks(scorer);

        m_gameSequencer.OnGoalScored();
        m_gameCamera.OnGoalScored();

        StatisticsManager statisticsManager = Singleton<IStatisticsManager>.Instance as StatisticsManager;

        // The first flag is true when the scoring team is not AI-run; the second tells whether the
        // scorer was player-controlled.
        statisticsManager.OnGoalScored(!m_gameMatchConfig.GetSelectedTeamConfigFromTeamMatchId(scorerTeamMatchId).IsAiTeam,
            scorer.IsControlledByPlayer, Singleton<GlobalManager>.Instance.GameModesManager, m_lastGoalData);
    }

    /// <summary>
    /// Stores the scorer's runtime data and the ball's last shot speed. The elapsed time is -1 when
    /// the period has no limit, and otherwise the UI's displayed total for the current period.
    /// </summary>
    void UpdateGoalData(Character scorer) 
    {
        m_lastGoalData.OnNewGoal(scorer.CharacterRuntimeData, m_gameActorsManager.Ball.LastShootSpeed);

        if (m_gameMatchCoundown.IsPeriodInfinite())
            m_lastGoalData.GoalTotalElapsedTime = -1;
        else
            m_lastGoalData.GoalTotalElapsedTime = m_gameUiManager.GetTotalElapsedDisplayedTime(CurrentPeriodIdx);
    }

    /// <summary>
    /// The equality fires only on the goal that brings the scorer to exactly 3, so a fourth goal
    /// does not trigger another hat trick.
    /// </summary>
    void CheckHatTricks(Character scorer)
    {
        CharacterGameStats scorerStats = m_gameActorsManager.GetStats(scorer.CharacterId);

        if(scorerStats.GoalsScored == 3 && m_gameSpecialEventsManager != null)
            m_gameSpecialEventsManager.OnHatTrickPerformed(scorer);
    }

    public void OnGoalSequenceStarted()
    {
        OnGameSequenceChanged(GameSequencer.GetCurrentState());
        m_gameActorsManager.OnGoalStart();
    }

    /// <summary>
    /// The sequencer leaves the goal state before the actors reset and the goal popup is hidden.
    /// </summary>
    public void OnGoalEnd()
    {
        m_gameSequencer.OnGoalEnd();

        m_gameActorsManager.OnGoalEnd();
        m_gameUiManager.HideGoalInfoPopup();

        if(m_gameSpecialEventsManager != null)
            m_gameSpecialEventsManager.OnGoalScoredEnd();
    }

    public void OnGoalScoredUpdate()
    {
        m_gameActorsManager.OnGoalScoredUpdate();
    }

    public void OnGoalScoredFixedUpdate()
    {
        m_gameActorsManager.OnGoalScoredFixedUpdate();
    }

    /// <summary>
    /// Returns whether the sequencer accepted cutting the goal sequence short.
    /// </summary>
    public bool OnGoalPrematuredEndRequested()
    {
        return m_gameSequencer.OnGoalPrematuredEndRequested();
    }

    public void OnGameIntroSequenceStarted()
    {
        OnGameSequenceChanged(GameSequencer.GetCurrentState());

        m_gameActorsManager.OnGameIntroStarted();

        if(m_gameIntroductionManager != null)
            m_gameIntroductionManager.StartGameIntro(m_gameMatchConfig);
    }

    public void UpdateGameIntro()
    {
        if(m_gameIntroductionManager != null)
            m_gameIntroductionManager.UpdateGameIntro();
    }

    public bool OnGameIntroPrematuredEndRequested()
    {
        return m_gameSequencer.OnGameIntroPrematuredEndRequested();
    }

    /// <summary>
    /// Order: the intro presentation ends, then the actors, then the sequencer state, and finally
    /// the UI.
    /// </summary>
    public void OnGameIntroEnd()
    {
        if(m_gameIntroductionManager != null)
            m_gameIntroductionManager.EndGameIntro();

        m_gameActorsManager.OnGameIntroEnd();


        m_gameSequencer.OnGameIntroEnd();

        m_gameUiManager.OnGameIntroEnd();
    }

    /// <summary>
    /// The game pauses only if the UI actually showed the pause panel.
    /// </summary>
    public bool TryDisplayPausePanel()
    {
        bool canDisplayPausePanel = m_gameUiManager.TryDisplayPausePanel();

        if(canDisplayPausePanel)
        {
            PauseGame();

            return true;
        }

        return false;
    }

    public bool TryHidePausePanel()
    {
        return m_gameUiManager.TryHidePauseCanvas();
    }

    /// <summary>
    /// Resumes only when the UI reports that no panel still blocks play.
    /// </summary>
    public void OnPausePanelHidden()
    {
        if(m_gameUiManager.CanResumeGame())
            ResumeGame();
    }
    
    /// <summary>
    /// A zero timeScale makes Time.deltaTime 0, which freezes the countdown and the physics steps;
    /// recording is paused alongside.
    /// </summary>
    void PauseGame()
    {
        Time.timeScale = 0.0f;
        PauseVideoRecording();
    }

    void ResumeGame()
    {
        Time.timeScale = 1.0f;
        StartOrResumeVideoRecording();
    }

    /// <summary>
    /// Returns false if the confirmation could not be shown. On confirm, OnMatchStopped runs;
    /// declining does nothing.
    /// </summary>
    public bool RequestMatchStop()
    {
        return m_gameUiManager.TryDisplayMenuSceneLoadingConfirmation(OnMatchStopped, null);
    }

    private void OnMatchStopped()
    {
        Singleton<GlobalManager>.Instance.GameModesManager.OnMatchStopped();
        OnMenuSceneLoadingValidated();
    }

    /// <summary>
    /// Recording is stopped and the loader unloads before any scene change.
    /// </summary>
    void OnBeforeChangeScene()
    {
        StopVideoRecording();
        m_gameLoader.OnGameSceneUnloaded();
    }

    void OnMenuSceneLoadingValidated()
    {
        OnBeforeChangeScene();
        Singleton<GlobalManager>.Instance.LoadMenuScene();
    }


    /// <summary>
    /// Runs after a period ends. If the next period is not extra time, play goes on. If it is extra
    /// time, play goes on only for a draw with extra time enabled, and otherwise the match ends.
    /// For example, regular periods over at 2-2 with extra time enabled means
    /// OnNextPeriodRequested(true); at 1-0, LoadMenuOnMatchEnd runs.
    /// </summary>
    public void TryContinueToPlay()
    {
        bool nextPeriodExtratime = m_gameMatchConfig.IsNextPeriodExtratime();

        if(!nextPeriodExtratime)
        {
            OnNextPeriodRequested();
        }
        else
        {
            if(m_gameMatchConfig.IsDraw() && m_gameMatchConfig.UseExtratimeIfDraw)
            {
                OnNextPeriodRequested(true);
            }
            else
            {
                LoadMenuOnMatchEnd();
            }
        }
    }
    
    public void OnGamePeriodEndSequenceStarted()
    {
        OnGameSequenceChanged(GameSequencer.GetCurrentState());
        m_gameActorsManager.OnGamePeriodEndStarted(CurrentPeriodIdx, m_gameMatchConfig);
    }

    public void UpdateGamePeriodEnd()
    {
        m_gameActorsManager.OnGamePeriodEndUpdate();
    }

    public void OnGamePeriodEndFixedUpdate()
    {
        m_gameActorsManager.OnGamePeriodEndFixedUpdate();
    }

    /// <summary>
    /// The sequencer switches first, then the game modes receive the period's stats.
    /// </summary>
    void OnGamePeriodEnd()
    {
        m_gameSequencer.OnGamePeriodEnd();

        GlobalManager globalManager = Singleton<GlobalManager>.Instance;
        globalManager.GameModesManager.OnGamePeriodEnd(m_gameActorsManager.StatsContainer);
    }

    /// <summary>
    /// Substitutions are applied before the sequencer moves on, then the end-period canvas is
    /// hidden. Extra-time setup follows only when isExtraTime is true.
    /// </summary>
    void OnNextPeriodRequested(bool isExtraTime = false)
    {
        CheckSubstitutions();

        m_gameSequencer.OnNextPeriodRequested();

        m_gameUiManager.HideCurrentEndPeriodCanvas();


        if(isExtraTime)
            OnExtraTimeStart();
    }

    public void OnGameReadyForNextPeriod()
    {
        m_gameSequencer.OnGameReadyForNextPeriod();
    }

    public bool TryDisplayPeriodEndCanvas()
    {
        return m_gameUiManager.TryDisplayPeriodEndCanvas();
    }

    public bool TryDisplayGameStats()
    {
        return m_gameUiManager.TryDisplayGameStatsCanvas(this);
    }

    public bool OnGameStatsPanelBack()
    {
        return m_gameUiManager.OnPanelBack(false);
    }
    
    /// <summary>
    /// Only the infinite case needs setup here: the countdown's next period is marked infinite.
    /// </summary>
    void OnExtraTimeStart()
    {
        GameMatchSettings matchSettings = m_gameMatchConfig.MatchSettings;

        if(matchSettings.IsExtraTimeInfinite)
        {
             m_gameMatchCoundown.SetNextPeriodInfinite();
        }
    }

    /// <summary>
    /// True only during an extra-time period whose settings use the golden ball.
    /// </summary>
    public bool IsGoldenGoal()
    {
        GameMatchSettings matchSettings = m_gameMatchConfig.MatchSettings;

        if(matchSettings.IsExtraTime(CurrentPeriodIdx))
            return m_gameMatchConfig.MatchSettings.UseGoldenBallForExtraTime;

        return false;
    }

    /// <summary>
    /// Returns the 1-based extra-time number. With PeriodsCnt 3 and CurrentPeriodIdx 3, this gives
    /// 4 - 3 = 1. During regular periods it is 0 or less; for example, index 1 gives -1.
    /// </summary>
    public int GetStartedExtraTime()
    {
        return (CurrentPeriodIdx + 1) - m_gameMatchConfig.MatchSettings.PeriodsCnt;
    }

    public void OnGameMatchEndSequenceStarted()
    {
        OnGameSequenceChanged(GameSequencer.GetCurrentState());
        m_gameActorsManager.OnGameMatchEndStarted(CurrentPeriodIdx, m_gameMatchConfig);
    }

    public bool TryDisplayGameEndPanel()
    {
        return m_gameUiManager.TryDisplayGameEndCanvas(this);
    }

    /// <summary>
    /// Uses the same actor updates as the period-end sequence.
    /// </summary>
    public void UpdateGameMatchEnd()
    {
        m_gameActorsManager.OnGamePeriodEndUpdate();
    }

    public void OnGameMatchEndFixedUpdate()
    {
        m_gameActorsManager.OnGamePeriodEndFixedUpdate();
    }

    /// <summary>
    /// Tells the game modes whether the quit happened during extra time, then saves money, stats
    /// and achievements.
    /// </summary>
    void OnGameMatchQuit()
    {
        GlobalManager globalManager = Singleton<GlobalManager>.Instance;
        GameModesManager gameModesManager = globalManager.GameModesManager;

        gameModesManager.OnMatchQuit(m_gameMatchConfig.MatchSettings.IsExtraTime(CurrentPeriodIdx));

        SaveAchievementsData();
    }

    /// <summary>
    /// Decides whether to offer a match replay. With a saved match object, it passes the series
    /// data and match id; without one, it passes null and -1. The result comes from the selected
    /// team's point of view and is cast to int. If the popup is shown, OnMatchEndConfirmed runs as
    /// its callback; otherwise it runs at once.
    /// </summary>
    void LoadMenuOnMatchEnd()
    {
        GlobalManager globalManager = Singleton<GlobalManager>.Instance;
        GameModesManager gameModesManager = globalManager.GameModesManager;
        IGameModeSettings gameModeSettings = gameModesManager.GetLastMatchGameModeSettings();

        bool canDisplayMatchReplayPopup = false;

        int selectedTeamId = (Singleton<IGameSavesManager>.Instance as GameSavesManager).GetSelectedTeamId();
        
        if(m_gameMatchConfig.MatchDataSaveobject != null)
            canDisplayMatchReplayPopup = gameModeSettings.IsMatchReplayable(gameModesManager.LastMatchSeriesData,
                m_gameMatchConfig.MatchDataSaveobject.MatchId,
                (int)m_gameMatchConfig.GetMatchResult(selectedTeamId));
        else
            canDisplayMatchReplayPopup = gameModeSettings.IsMatchReplayable(null, -1, (int)m_gameMatchConfig.GetMatchResult(selectedTeamId));


        if(canDisplayMatchReplayPopup)
            m_gameUiManager.TryDisplayMatchReplayPopup(null, -1, OnMatchEndConfirmed);
        else
            OnMatchEndConfirmed();
    }

    /// <summary>
    /// Game modes are matched by reference against the championship and daily cup settings. The
    /// championship path does not call LoadMenuScene itself, unlike the other two paths.
    /// </summary>
    void OnMatchEndConfirmed()
    {
        if(m_wasMatchQuit)
            return;

        m_wasMatchQuit = true;

        OnGameMatchQuit();

        GlobalManager globalManager = Singleton<GlobalManager>.Instance;
        GameModesManager gameModesManager = globalManager.GameModesManager;
        IGameModeSettings gameModeSettings = gameModesManager.GetLastMatchGameModeSettings();

        if(gameModeSettings == gameModesManager.GetChampionshipModeSettings())
            OnChampionshipMatchEnd(gameModesManager);
        else if(gameModeSettings == gameModesManager.GetDailycupModeSettings())
            OnDailycupMatchEnd(gameModesManager);
        else
            OnMenuSceneLoadingValidated();
    }

    void OnChampionshipMatchEnd(GameModesManager gameModesManager)
    {
        GlobalManager globalManager = Singleton<GlobalManager>.Instance;

        globalManager.DisplayChampionshipPanelOnMenuLoaded();
        globalManager.OnChampionshipMatchEnd();

        OnBeforeChangeScene();
    }

    void OnDailycupMatchEnd(GameModesManager gameModesManager)
    {
        GlobalManager globalManager = Singleton<GlobalManager>.Instance;

        globalManager.DisplayDailycupPanelOnMenuLoaded();

        OnMenuSceneLoadingValidated();
    }

    /// <summary>
    /// Starting an interlude moves the actors into the new period's setup and notifies special
    /// events if present.
    /// </summary>
    public void OnGamePeriodInterludeSequenceStarted()
    {
        OnGameSequenceChanged(GameSequencer.GetCurrentState());
        m_gameActorsManager.OnGamePeriodStarted();

        if(m_gameSpecialEventsManager != null)
            m_gameSpecialEventsManager.OnGamePeriodInterludeStart();
    }

    public void OnGamePeriodInterludeEnd()
    {
        m_gameSequencer.OnGamePerioInterludeEnd();

        if(m_gameSpecialEventsManager != null)
            m_gameSpecialEventsManager.OnGamePeriodInterludeEnd();
    }

    /// <summary>
    /// Returns whether the sequencer accepted ending the interlude early.
    /// </summary>
    bool OnGamePeriodInterludePrematuredEndRequested()
    {
        return m_gameSequencer.OnGamePeriodInterludePrematuredEndRequested();
    }


    void CheckSubstitutions()
    {
        m_gameLoader.CheckSubstitution(m_gameActorsManager.TeamsData, m_gameMatchConfig);
    }

    public void ChangeCamera()
    {
        m_gameCamera.ChangeCameraConfig();
    }
    
    void StartVideoRecording()
    {
        if (m_videoSharingManager != null)
        { 
            m_videoSharingManager.StartRecording();
        }
    }

    void StopVideoRecording()
    {
        if (m_videoSharingManager != null)
            m_videoSharingManager.StopRecording();
    }

    void PauseVideoRecording()
    {
        if (m_videoSharingManager != null)
            m_videoSharingManager.PauseRecording();
    }

    void ResumeVideoRecording()
    {
        if (m_videoSharingManager != null)
            m_videoSharingManager.ResumeRecording();
    }

    void StartOrResumeVideoRecording()
    {
        if (m_videoSharingManager != null)
            m_videoSharingManager.StartOrResumeRecording();
    }
    


    /// <summary>
    /// There are three outcomes. With sharing enabled, it asks to share, pauses if the share
    /// started, and returns true even when sharing was refused. With sharing off but recording
    /// supported, it offers activation through a confirmation popup and returns false. In every
    /// other case it returns false.
    /// </summary>
    public bool TryShareVideo()
    {
        if (m_videoSharingManager != null)
        {
            if (m_videoSharingManager.UseVideoSharing)
            {
                bool canShareVideo = m_videoSharingManager.Share(OnVideoShareStarted, OnVideoShareCompleted, GetVideoMetadata());

                if (canShareVideo)
                    PauseGame();

                return true;
            }
            else if (m_videoSharingManager.IsRecordingSupported())
            {
                m_gameUiManager.TryDisplayConfirmationPopup(ActivateVideoSharingDuringGame, null, ICommonPanelsManager.ConfirmationSettingsId.ACTIVATE_VIDEO_SHARING, false);
                return false;
            }
        }


        return false;
    }

    /// <summary>
    /// Only reached from the confirmation offered in TryShareVideo, after m_videoSharingManager was
    /// checked. Activation is stored in the saves and recording begins at once.
    /// </summary>
    void ActivateVideoSharingDuringGame()
    {
        Singleton<IGameSavesManager>.Instance.ActivateVideoSharing();
        m_videoSharingManager.StartRecording();
    }

    /// <summary>
    /// The metadata holds localised team names as "selected team vs opponent", the last match's
    /// mode name, and the user name of the last loaded game.
    /// </summary>
    Dictionary<string, object> GetVideoMetadata()
    {
        Dictionary<string, object> metadata = new Dictionary<string, object>();

        GameSavesManager gameSavesManager = Singleton<IGameSavesManager>.Instance as GameSavesManager;
        int selectedTeamId = gameSavesManager.GetSelectedTeamId();

        LocalizationManager localizationManager = Singleton<LocalizationManager>.Instance;
        string matchTeams = localizationManager.GetString(m_gameMatchConfig.GetTeamFromId(selectedTeamId).TeamConfig.TeamNameId) +
            " vs " + localizationManager.GetString(m_gameMatchConfig.GetOpponentTeamFromId(selectedTeamId).TeamConfig.TeamNameId);
        metadata.Add("match_teams", matchTeams);

        GameModesManager gameModesManager = Singleton<GlobalManager>.Instance.GameModesManager;
        metadata.Add("game_mode", gameModesManager.GetLastMatchGameModeSettings().GlobalModeName);
        metadata.Add("username", gameSavesManager.LastLoadedGame.UserName);

        return metadata;
    }

    /// <summary>
    /// The success flag is ignored; the game resumes whenever the UI allows it.
    /// </summary>
    void OnVideoShareStarted(bool success)
    {
        if(m_gameUiManager.CanResumeGame())
            ResumeGame();
    }

    /// <summary>
    /// Only successful shares are counted in statistics and analytics.
    /// </summary>
    void OnVideoShareCompleted(bool success)
    {
        if (success)
        {
            StatisticsManager statisticsManager = Singleton<IStatisticsManager>.Instance as StatisticsManager;
            statisticsManager.OnReplayShared();

            SportsAnalyticsManager.OnVideoShared((Singleton<IGameSavesManager>.Instance as GameSavesManager).GetSelectedTeamId(),
                statisticsManager.GetPlayedMatches());
        }
    }


    public bool DisplayVideoShareSettings()
    {
        if (m_videoSharingManager != null)
        {
            m_videoSharingManager.DisplayVideoShareSettings();
            return true;
        }


        return false;
    }


    /// <summary>
    /// Saves money, then statistics, then achievements; called at each new period and when the
    /// match is quit.
    /// </summary>
    void SaveAchievementsData()
    {
        GameSavesManager gameSaveManager = (Singleton<IGameSavesManager>.Instance as GameSavesManager);
        gameSaveManager.SaveMoney();

        IStatisticsManager statisticsManager = Singleton<IStatisticsManager>.Instance;
        statisticsManager.SaveAllStats();

        IAchievementsManager achievementsManager = Singleton<IAchievementsManager>.Instance;
        achievementsManager.SaveAllAchievements();
    }

    /// <summary>
    /// The tutorial is shown only before the very first played game, and only after the intro
    /// actually played.
    /// </summary>
    void CheckIfTutorialPanelMustBeDisplayed()
    {
        GameSavesManager gameSavesManager = (Singleton<IGameSavesManager>.Instance as GameSavesManager);

        if(gameSavesManager.GetUserDataSaveObject().TotalPlayedGamesCnt == 0 && m_gameIntroductionManager.WasIntroPlayed())
            Singleton<GlobalManager>.Instance.TryDisplayTutorial();
    }

    /// <summary>
    /// Freezes time only if the panel was shown. Unlike PauseGame, it leaves video recording
    /// running.
    /// </summary>
    public bool TryDisplayTutorial()
    {
        if(m_gameUiManager.TryDisplayTutorialPanel())
        {
            Time.timeScale = 0;

            return true;
        }

        return false;
    }


    public GameActorsManager GameActorsManager
    {
        get { return m_gameActorsManager; }
    }

    public GameCamera GameCamera
    {
        get { return m_gameCamera; }
    }

    public PathfindingManager PathfindingManager
    {
        get { return m_pathfindingManager; }
    }

    public GameSequencer GameSequencer
    {
        get { return m_gameSequencer; }
    }

    public GameMatchCountdown GameMatchCoundown
    {
        get { return m_gameMatchCoundown; }
    }

    /// <summary>
    /// Writes through to the config, so the period index is kept wherever the config is, which is
    /// what ContinueOngoingMatch reads back.
    /// </summary>
    public int CurrentPeriodIdx
    {
        get { return m_gameMatchConfig.CurrentPeriodIdx; }
        set { m_gameMatchConfig.CurrentPeriodIdx = value; }
    }

    public GameMatchConfiguration GameMatchConfig
    {
        get { return m_gameMatchConfig; }
    }


    public IGameSpecialEventsManager GameSpecialEventsManager
    {
        get { return m_gameSpecialEventsManager; }
    }

    public IGameIntroductionManager GameIntroductionManager
    {
        get { return m_gameIntroductionManager; }
    }
}
}
