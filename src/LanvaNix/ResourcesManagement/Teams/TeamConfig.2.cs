/*
 * Per-team settings asset holding a localized name id, jersey, stadium, crowd and flag material
 * ids, a logo sprite, home and visitor colors, a roster of character ids, crowd sound settings, a
 * championship flag and a backend character type string. Lookups over the roster scan it from the
 * last entry down. The color getters pick home or visitor values from a match-side index, where 0
 * selects the main colors. The GenerateTeammatesFromDatabase flag is read by
 * CanUseLockedCharacters and by TeamConfigsContainer when mapping a character back to its team.
 */
using UnityCustom.Localization;
using UnityCustom.Sounds;
using UnityEngine;
using UnityEngine.Serialization;

namespace LanvaNix.ResourcesManagement.Teams
{
    [CreateAssetMenu(fileName = "TeamConfig", menuName = "LanvaNix/Resources/Teams/Team Config")]
    public class TeamConfig :
        ScriptableObject
    {
        #region Serialized fields

        [SerializeField]
        [StringID]
        [Header("General")]
        private int         m_teamNameId;

        [SerializeField]
        private int         m_teamId;

        /// <summary>
        /// FormerlySerializedAs loads values saved under the old field name into this field, so the
        /// old name must stay listed while older assets exist.
        /// </summary>
        [FormerlySerializedAs("m_editorTeamName")]
        [SerializeField]
        private string      m_globalTeamName;

        [SerializeField]
        [Header("Resources")]
        private int[]       m_teamJerseyBodyMaterialsIds;

        [SerializeField]
        private int         m_teamJerseyPropsMaterialId;

        [Header("Stadium")]
        [SerializeField]
        private int         m_stadiumMaterialId;

        [SerializeField]
        private int         m_wallMaterialId;

        [SerializeField]
        private int         m_projectorsMaterialId;

        [Header("Supporters")]
        [SerializeField]
        private int         m_crowdMaterialId;

        [SerializeField]
        private int         m_flagMaterialId;

        [SerializeField]
        [Header("Flag bearer")]
        private int         m_flagBearerCharacId;

        [SerializeField]
        [Header("UI")]
        private int         m_logoSpriteId;

        [FormerlySerializedAs("m_teamColor")]
        [SerializeField]
        private Color       m_mainTeamColor;

        [SerializeField]
        private Color       m_visitorTeamColor;

        [SerializeField]
        private Color       m_mainTeamTextColor     = Color.white;

        /// <summary>
        /// Defaults to an opaque mid grey with each color channel at 0.37.
        /// </summary>
        [SerializeField]
        private Color       m_visitorTeamTextColor  = new Color(0.370f, 0.37f, 0.37f, 1.0f);

        [FormerlySerializedAs("m_teamMatesIds")]
        [SerializeField]
        private int[]       m_teamRoster;

        [SerializeField]
        [Header("Team mates")]
        private bool                                    m_generateTeammatesFromDatabase     = true;

        [SerializeField]
        [Header("Team sounds")]
        private RandomSoundsSettingsContainer[]         m_teamCrowdSoundsSettings;

        [SerializeField]
        [Header("Team availability")]
        private bool                                    m_isInChampionship                  = true;

        [SerializeField]
        [Header("Backend services")]
        private string                                  m_playfabCharacterType;

        #endregion

        #region Public methods

        /// <summary>
        /// Returns the roster position of characterId, or -1 if it is absent. Scanning from the end
        /// means a duplicated id reports its highest index: roster {7, 3, 7} with id 7 gives 2.
        /// </summary>
        public int GetCharacterRosterIdx(int characterId)
        {
            for(int j = m_teamRoster.Length - 1; j > -1; --j)
            {
                if(m_teamRoster[j] == characterId)
                {
                   return j;
                }
            }

            return -1;
        }
        #endregion

        #region Public properties

        public int[] TeamJerseyBodyMaterialsIds
        {
            get
            {
                return m_teamJerseyBodyMaterialsIds;
            }
        }

        public int TeamId
        {
            get
            {
                return m_teamId;
            }
        }

        public string GlobalTeamName
        {
            get
            {
                return m_globalTeamName;
            }
        }

        public int StadiumMaterialId
        {
            get
            {
                return m_stadiumMaterialId;
            }
        }

        public int WallMaterialId
        {
            get
            {
                return m_wallMaterialId;
            }
        }

        public int CrowdMaterialId
        {
            get
            {
                return m_crowdMaterialId;
            }
        }

        public int FlagMaterialId
        {
            get
            {
                return m_flagMaterialId;
            }
        }

        public int LogoSpriteId
        {
            get
            {
                return m_logoSpriteId;
            }
        }

        public int[] TeamRoster
        {
            get
            {
                // Returns the serialized array itself, so writes by callers change this asset's
                // roster in memory.
                return m_teamRoster;
            }
        }

        public int TeamNameId
        {
            get
            {
                return m_teamNameId;
            }
        }

        public class TeamSoundSettings
        {
            #region Non-serialized fields

            private int                 m_soundId;
            private AudioSourceSettings m_audioSourceSettings;

            #endregion
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Only 0 selects the main color; any other index, such as 1 or -1, returns the visitor
        /// color.
        /// </summary>
        public Color GetTeamColor(int teamMatchId)
        {
            if (teamMatchId == 0)
            {
                return m_mainTeamColor;
            }
            else
            {
                return m_visitorTeamColor;
            }
        }

        public Color MainTeamColor
        {
            get
            {
                return m_mainTeamColor;
            }
        }

        public Color VisitorTeamColor
        {
            get
            {
                return m_visitorTeamColor;
            }
        }

        /// <summary>
        /// Follows the same rule as GetTeamColor: 0 gives the main text color, which defaults to
        /// white, and any other index gives the visitor text color.
        /// </summary>
        public Color GetTeamTextColor(int teamMatchId)
        {
            if (teamMatchId == 0)
            {
                return m_mainTeamTextColor;
            }
            else
            {
                return m_visitorTeamTextColor;
            }
        }

        public int TeamJerseyPropsMaterialId
        {
            get
            {
                return m_teamJerseyPropsMaterialId;
            }
        }

        public bool IsInChampionship
        {
            get
            {
                return m_isInChampionship;
            }
        }

        public int ProjectorsMaterialId
        {
            get
            {
                return m_projectorsMaterialId;
            }
        }

        public RandomSoundsSettingsContainer[] TeamCrowdSoundsSettings
        {
            get
            {
                return m_teamCrowdSoundsSettings;
            }
        }

        public int FlagBearerCharacId
        {
            get
            {
                return m_flagBearerCharacId;
            }
        }
        
        public bool GenerateTeammatesFromDatabase
        {
            get
            {
                return m_generateTeammatesFromDatabase;
            }
        }

        public string PlayfabCharacterType
        {
            get
            {
                return m_playfabCharacterType;
            }
        }

        public string PlayfabTeamGroupId
        {
            get
            {
                return m_playfabCharacterType;
            }
        }
        #endregion

        #region Public methods

        public int GetRosterSize()
        {
            // Counts every entry, duplicates included.
            return m_teamRoster.Length;
        }

        public bool CanUseLockedCharacters()
        {
            // Inverse of GenerateTeammatesFromDatabase, so a team with the database flag on cannot
            // use locked characters.
            return !m_generateTeammatesFromDatabase;
        }

        public bool ContainsCharacter(int characterId)
        {
            // Scans backward like GetCharacterRosterIdx and stops at the first match; an empty
            // roster returns false.
            for(int i = m_teamRoster.Length - 1; i > -1; --i)
            {
                if(m_teamRoster[i] == characterId)
                {
                    return true;
                }
            }

            return false;
        }
        #endregion
    }
}
