/*
 * Builds a match's actors (the ball, the stadium rendering and both teams' starters and
 * substitutes) from the selected team configurations, then hands them to the actors manager
 * through OnActorsLoaded. Team match id 0 is used as the local side and 1 as the visitor side.
 * After loading, CheckSubstitution compares each slot with the current selection order and
 * reconfigures the existing characters in place instead of creating new ones. A field material is
 * loaded by id during creation and released by the same id in OnGameSceneUnloaded, so the two
 * calls form a pair.
 */
using LanvaNix.ResourcesManagement;
using LanvaNix.ResourcesManagement.Teams;
using UnityEngine;
using LanvaNix.Gameplay.GameFields;
using LanvaNix.Gameplay.Characters;
using LanvaNix.GameConfiguration;
using LanvaNix.DatabaseManagement;



namespace LanvaNix.Gameplay
{
    /// <summary>
    /// Should manage flow of events/callbacks during game launching
    /// </summary>
    public class GameLoader : MonoBehaviour
    {
        #region local packs
        [SerializeField]
        private GameObject m_ballPrefab;
        /// <summary>
        /// Caps how many bench characters are built per team. Fewer are built when the ordered
        /// character list has fewer spare entries.
        /// </summary>
        [SerializeField]
        private int m_maxDisplayedSubstitutesPerTeam = 3;
        #endregion
        /// <summary>
        /// Resource id of a field material that CreateGameActors loads and OnGameSceneUnloaded
        /// unloads. Both calls read this field, so it must not change between them.
        /// </summary>
        [SerializeField]
        private int m_dummyTextureToLoad = 12020;

        #region resource creation

        /// <summary>
        /// Steps run in a fixed order: ball, forced material load, stadium rendering, then both
        /// teams. Only then is gameActorsManager notified, so OnActorsLoaded receives a two-element
        /// TeamData array with both slots filled.
        /// </summary>
        public void CreateGameActors(GameActorsManager gameActorsManager, GameMatchConfiguration matchConfig)
        {
            ResourcesManager resourcesManager = Singleton<ResourcesManager>.Instance;
            TeamsDatabaseManager teamDatabaseMgr = Singleton<GlobalManager>.Instance.TeamDatabaseManager;

            TeamConfig localTeam = teamDatabaseMgr.GetTeamConfig(matchConfig.GetSelectedTeamConfigFromTeamMatchId(0).TeamId);
            TeamConfig visitorTeam = teamDatabaseMgr.GetTeamConfig(matchConfig.GetSelectedTeamConfigFromTeamMatchId(1).TeamId);

            Ball ball = CreateBall(resourcesManager);
            
            //workaround gameObject could be instantiated with wrong textures if loaded after instantiate one of game objects
            var dummymat = resourcesManager.GameFieldFactoryCenter.GameFieldsMaterialsPackContainer.GetResource<Material>(m_dummyTextureToLoad);

            PrepareStadium(gameActorsManager, resourcesManager, localTeam, visitorTeam);
            
            // The array index equals the team match id. The two CreateTeam calls below fill slot 0
            // and slot 1.
            TeamData[] teamsData = new TeamData[2];

            CreateTeam(matchConfig.GetSelectedTeamConfigFromTeamMatchId(0), teamsData, resourcesManager, teamDatabaseMgr, 0);
            CreateTeam(matchConfig.GetSelectedTeamConfigFromTeamMatchId(1), teamsData, resourcesManager, teamDatabaseMgr, 1);

            gameActorsManager.OnActorsLoaded(ball, teamsData);
        }

        /// <summary>
        /// Asks the resources manager for ball number 0.
        /// </summary>
        Ball CreateBall(ResourcesManager resourcesManager)
        {
            Ball ball = resourcesManager.CreateBall(0);
            return ball;
        }

        /// <summary>
        /// Starters take the first PlayingCharactersCnt entries of OrderedCharactersIdx, and
        /// substitutes take the entries directly after them. teamId is both the TeamData's match id
        /// and its slot in teamsData.
        /// </summary>
        void CreateTeam(RuntimeTeamConfig selectedTeamConfig, TeamData[] teamsData, ResourcesManager resourcesManager, TeamsDatabaseManager teamDatabaseManager, int teamId)
        {
            int teamPlayersCnt = selectedTeamConfig.PlayingCharactersCnt;
            TeamConfig teamConfig = selectedTeamConfig.TeamConfig;
            // create team
            TeamData teamData = new TeamData(teamPlayersCnt, teamId, selectedTeamConfig);
            teamsData[teamId] = teamData;

            // create team mates
            for (int i = 0; i < teamPlayersCnt; ++i)
            {
                
                Character character = CreateCharacter(resourcesManager, teamDatabaseManager, teamData, teamConfig, selectedTeamConfig.OrderedCharactersIdx[i], i, selectedTeamConfig.PlayersIds[i]);
            }

            // Example: with a cap of 3, 14 ordered characters and 11 playing, this is min(3, 3) =
            // 3. With 12 ordered characters it is min(3, 1) = 1.
            int substitutesCnt = Mathf.Min(m_maxDisplayedSubstitutesPerTeam, (selectedTeamConfig.OrderedCharactersIdx.Count - teamPlayersCnt));

            // With no substitutes the method returns before InitSubstitutes and before the
            // IsAiTeam assignment at its end.
            if (substitutesCnt == 0)
            { return; }


            teamData.InitSubstitutes(substitutesCnt);

            // create team substitutes
            for (int i = 0; i < substitutesCnt; ++i)
            {
                // Substitutes pass -1 for the slot and the player id. CreateCharacter skips both
                // values when isSubstitute is true, so the character is stored in Substitutes here
                // instead.
                Character character = CreateCharacter(resourcesManager, teamDatabaseManager, teamData, teamConfig, selectedTeamConfig.OrderedCharactersIdx[i + teamPlayersCnt], -1, -1, true);

                teamData.Substitutes[i] = character;
            }

            // Set once the substitutes exist: the flag is copied to every starter and substitute.
            teamData.IsAiTeam = selectedTeamConfig.IsAiTeam;
        }

        /// <summary>
        /// characterIdxInTeam indexes TeamRoster, and the roster entry resolves runtime data whose
        /// ConfigId picks what ResourcesManager instantiates. Starters are stored in
        /// TeamMates[teamMateIdx]. A non-negative playerId also registers a player on that slot
        /// through OnPlayerAdded.
        /// </summary>
        Character CreateCharacter(ResourcesManager resourcesManager, TeamsDatabaseManager teamDatabaseManager, TeamData teamData, TeamConfig teamConfig, int characterIdxInTeam, int teamMateIdx, int playerId, bool isSubstitute = false)
        {
            CharacterRuntimeData characterRuntimeData = teamDatabaseManager.GetCharacterRuntimeData(teamConfig.TeamRoster[characterIdxInTeam]);
            Character character = resourcesManager.CreateCharacter(characterRuntimeData.CharacterData.ConfigId, isSubstitute);

            if (!isSubstitute)
            {
                teamData.TeamMates[teamMateIdx] = character;
                if (playerId >= 0)
                { teamData.OnPlayerAdded(teamMateIdx, playerId); }
            }

            // Any team not flagged as local wears the visitor jersey.
            var useVisitorJersey = !teamData.IsLocalTeam;
            ChangeCharacterConfig(character, characterRuntimeData, resourcesManager, teamData, teamConfig, characterIdxInTeam, isSubstitute, useVisitorJersey);
            return character;
        }

        /// <summary>
        /// Callers pass the roster index, not the slot, as teamMateIdx. TeamMatchId is written to
        /// the runtime data before it is attached, so the character never holds data without its
        /// team tag.
        /// </summary>
        void ChangeCharacterConfig(Character character, CharacterRuntimeData characterRuntimeData, ResourcesManager resourcesManager, TeamData teamData, TeamConfig teamConfig, int teamMateIdx, bool isSubstitute = false, bool useVisitorJersey = false)
        {
            characterRuntimeData.TeamMatchId = teamData.TeamMatchId;
            character.CharacterRuntimeData = characterRuntimeData;
            character.ChangeConfig(teamConfig, teamMateIdx, isSubstitute, useVisitorJersey, resourcesManager.CharactersFactoryCenter);
        }

        void PrepareStadium(GameActorsManager gameActorsManager, ResourcesManager resourcesManager, TeamConfig localTeam, TeamConfig visitorTeam)
        {
            gameActorsManager.GameField.ChangeGameFieldRendering(localTeam, visitorTeam, resourcesManager);
        }
        #endregion
        #region in game management

        /// <summary>
        /// CheckSubstitution needs the TeamMates and Substitutes that CreateGameActors filled. A
        /// slot is reconfigured only when its CharacterId differs from the character at the same
        /// selection position, so unchanged slots keep their current setup.
        /// </summary>
        public void CheckSubstitution(TeamData[] teamsData, GameMatchConfiguration gameMatchConfig)
        {
            // The starter count is read from team 0 and used for both teams.
            var teamMatesCnt = teamsData[0].TeamMates.Length;
            TeamsDatabaseManager teamDatabaseManager = Singleton<GlobalManager>.Instance.TeamDatabaseManager;
            ResourcesManager resourcesManager = Singleton<ResourcesManager>.Instance;

            for (var j = 0; j < 2; ++j)
            {
                TeamData teamData = teamsData[j];
                RuntimeTeamConfig matchSelection = gameMatchConfig.GetSelectedTeamConfigFromTeamMatchId(j);
                var useVisitorJersey = !teamData.IsLocalTeam;

                // Team Mates
                for (var i = 0; i < teamMatesCnt; i++)
                {
                    int currentCharacterId = matchSelection.GetCharacterIdFromSelectionOrder(i);

                    if (teamData.TeamMates[i].CharacterId != currentCharacterId)
                    {
                        var teamMateCharacterRuntimeData = teamDatabaseManager.GetCharacterRuntimeData(currentCharacterId);
                        ChangeCharacterConfig(teamData.TeamMates[i], teamMateCharacterRuntimeData, resourcesManager, teamData, matchSelection.TeamConfig, matchSelection.OrderedCharactersIdx[i], false, useVisitorJersey);
                    }
                }

                // Substitutes
                var subtitutesCnt = teamData.Substitutes.Length;
                for (var i = 0; i < subtitutesCnt; i++)
                {
                    // Bench slot i maps to selection position i + teamMatesCnt. For example, with
                    // 11 starters, bench slot 0 is position 11.
                    int currentCharacterId = matchSelection.GetCharacterIdFromSelectionOrder(i + teamMatesCnt);

                    if (teamData.Substitutes[i].CharacterId != currentCharacterId)
                    {
                        var teamMateCharacterRuntimeData = teamDatabaseManager.GetCharacterRuntimeData(currentCharacterId);
                        ChangeCharacterConfig(teamData.Substitutes[i], teamMateCharacterRuntimeData, resourcesManager, teamData, matchSelection.TeamConfig, matchSelection.OrderedCharactersIdx[i + teamMatesCnt], true, useVisitorJersey);
                    }
                }
            }

        }

        /// <summary>
        /// Releases the material that CreateGameActors loaded under the same id.
        /// </summary>
        public void OnGameSceneUnloaded()
        {
            ResourcesManager resourcesManager = Singleton<ResourcesManager>.Instance;
            resourcesManager.GameFieldFactoryCenter.GameFieldsMaterialsPackContainer.UnloadResource(m_dummyTextureToLoad);
        }

        #endregion
    }
}
