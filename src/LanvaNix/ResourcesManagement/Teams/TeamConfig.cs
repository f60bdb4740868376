/*
 * Holds one team's setup as a ScriptableObject: a localized name id, material ids for jerseys,
 * stadium, crowd and flag, home and visitor UI colours, a roster of character ids, flags for
 * championship entry and roster generation, crowd sound settings and a backend type string. Roster
 * lookups scan from the end, so when an id appears twice they report its last position. The colour
 * getters pick by match slot: 0 is the main team and any other value is the visitor.
 */
using UnityEngine;

using UnityCustom.Localization;
using UnityCustom.Sounds;

using LanvaNix.Gameplay;

namespace LanvaNix.ResourcesManagement.Teams
{
    [CreateAssetMenu(fileName = "TeamConfig", menuName = "LanvaNix/Resources/Teams/Team Config")]
    public class TeamConfig : ScriptableObject
    {
        [Header("General")]
        [SerializeField]
        [StringID]
        private int m_teamNameId;
        [SerializeField]
        private int m_teamId;
        /// <summary>
        /// FormerlySerializedAs lets Unity load data saved under the older field name into this
        /// field.
        /// </summary>
        [SerializeField]
        [UnityEngine.Serialization.FormerlySerializedAs("m_editorTeamName")]
        private string m_globalTeamName;

        [Header("Resources")]
        [SerializeField]
        private int[] m_teamJerseyBodyMaterialsIds;
        [SerializeField]
        private int m_teamJerseyPropsMaterialId;
        [Header("Stadium")]
        [SerializeField]
        private int m_stadiumMaterialId;
        [SerializeField]
        private int m_wallMaterialId;
        [SerializeField]
        private int m_projectorsMaterialId;
        [SerializeField]
        [Header("Supporters")]
        private int m_crowdMaterialId;
        [SerializeField]
        private int m_flagMaterialId;
        [Header("Flag bearer")]
        [SerializeField]
        private int m_flagBearerCharacId;

        [Header("UI")]
        [SerializeField]
        private int m_logoSpriteId;
        [SerializeField]
        [UnityEngine.Serialization.FormerlySerializedAs("m_teamColor")]
        private Color m_mainTeamColor;
        [SerializeField]
        private Color m_visitorTeamColor;
        [SerializeField]
        private Color m_mainTeamTextColor = Color.white;
        /// <summary>
        /// The main text defaults to white. The visitor text defaults to an opaque grey with 0.37
        /// on each colour channel.
        /// </summary>
        [SerializeField]
        private Color m_visitorTeamTextColor = new Color(0.37f, 0.37f, 0.37f, 1f);
        /// <summary>
        /// Character ids. Their order sets the index that GetCharacterRosterIdx returns.
        /// </summary>
        [SerializeField]
        [UnityEngine.Serialization.FormerlySerializedAs("m_teamMatesIds")]       
        private int[] m_teamRoster;

        /// <summary>
        /// Defaults to true. CanUseLockedCharacters returns the opposite, and
        /// TeamConfigsContainer.GetCharacterTeamConfig searches only teams where this is true.
        /// </summary>
        [SerializeField]
        [Header("Team mates")]
        private bool m_generateTeammatesFromDatabase = true;

        [SerializeField]
        [Header("Team availability")]
        private bool m_isInChampionship = true;

        [SerializeField]
        [Header("Team sounds")]
        private RandomSoundsSettingsContainer[] m_teamCrowdSoundsSettings;

        [SerializeField]
        [Header("Backend services")]
        private string m_playfabCharacterType;

        /// <summary>
        /// Scans from the last entry down. With roster {7, 3, 7}, id 7 returns 2 and id 5 returns
        /// -1.
        /// </summary>
        public int GetCharacterRosterIdx(int characterId)
        {
            for (int a = m_teamRoster.Length - 1; a > -1; --a)
            {
                if (m_teamRoster[a] == characterId)
                {
                    return a;
                }
            }
            return -1;
        }

        public int[] TeamJerseyBodyMaterialsIds
        {
            get { return m_teamJerseyBodyMaterialsIds; }
        }

        public int TeamId
        {
            get { return m_teamId; }
        }

        public string GlobalTeamName
        {
            get { return m_globalTeamName; }
        }

        public int StadiumMaterialId
        {
            get { return m_stadiumMaterialId; }
        }

        public int WallMaterialId
        {
            get { return m_wallMaterialId; }
        }

        public int CrowdMaterialId
        {
            get { return m_crowdMaterialId; }
        }

        public int FlagMaterialId
        {
            get { return m_flagMaterialId; }
        }

        public int LogoSpriteId
        {
            get { return m_logoSpriteId; }
        }

        public int[] TeamRoster
        {
            get { return m_teamRoster; }
        }

        public int TeamNameId
        {
            get { return m_teamNameId; }
        }

        /// <summary>
        /// 0 selects the main colour. Any other value, such as 1 or -1, selects the visitor colour.
        /// </summary>
        public Color GetTeamColor(int teamMatchId)
        {
            if (teamMatchId == 0)
            {
                return m_mainTeamColor;
            }
            return m_visitorTeamColor;
        }

        public Color MainTeamColor
        {
            get { return m_mainTeamColor; }
        }

        public Color VisitorTeamColor
        {
            get { return m_visitorTeamColor; }
        }

        /// <summary>
        /// Uses the same slot rule as GetTeamColor: 0 gives the main text colour and anything else
        /// the visitor text colour.
        /// </summary>
        public Color GetTeamTextColor(int teamMatchId)
        {
            if (teamMatchId == 0)
            {
                return m_mainTeamTextColor;
            }
            return m_visitorTeamTextColor;
        }

        public int TeamJerseyPropsMaterialId { get { return m_teamJerseyPropsMaterialId; } }

        public int GetRosterSize()
        {
            return m_teamRoster.Length;
        }

        /// <summary>
        /// True only when the roster is not generated from the database.
        /// </summary>
        public bool CanUseLockedCharacters()
        {
            return !m_generateTeammatesFromDatabase;
        }

        public bool IsInChampionship
        {
            get { return m_isInChampionship; }
        }

        public int ProjectorsMaterialId { get { return m_projectorsMaterialId; } }

        /// <summary>
        /// Same backward scan as GetCharacterRosterIdx, but it reports only whether the id was
        /// found.
        /// </summary>
        public bool ContainsCharacter(int characterId)
        {
            for (int a = m_teamRoster.Length - 1; a > -1; --a)
            {
                if (m_teamRoster[a] == characterId)
                {
                    return true;
                }
            }
            return false;
        }

        public RandomSoundsSettingsContainer[] TeamCrowdSoundsSettings
        {
            get { return m_teamCrowdSoundsSettings; }
        }

        public int FlagBearerCharacId
        {
            get { return m_flagBearerCharacId; }
        }

        public bool GenerateTeammatesFromDatabase
        {
            get { return m_generateTeammatesFromDatabase; }
        }

        public string PlayfabCharacterType { get { return m_playfabCharacterType; } }
        public string PlayfabTeamGroupId { get { return m_playfabCharacterType; } }

        public class TeamSoundSettings
        {
            private int m_soundId;
            private AudioSourceSettings m_audioSourceSettings;
        }

    }

}
