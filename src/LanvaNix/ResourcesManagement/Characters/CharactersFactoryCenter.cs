/*
 * Factory center for characters. Init runs the base setup, picks the characters factory and four
 * resource pack containers out of the base lists by serialized index, and initializes that
 * factory. The public methods forward to the factory, passing this center as the source of
 * containers and offsets, plus the team database from the GlobalManager singleton. It also
 * instantiates prefabs such as the player UI, and remaps a mesh's UVs onto one cell of a
 * shirt-number atlas. The containers and factory are only set after Init, so other members called
 * earlier throw or return null.
 */
using System;
using LanvaNix.Gameplay.Characters;
using LanvaNix.ResourcesManagement.Teams;
using UnityCustom;
using UnityCustom.ResourcesManagement.Factories;
using UnityEngine;
using UnityEngine.Serialization;

namespace LanvaNix.ResourcesManagement.Characters
{
    [CreateAssetMenu(fileName = "charactersFactoryCenter", menuName = "LanvaNix/Resources/Characters/Characters Factory Center")]
    public class CharactersFactoryCenter : FactoryCenter
    {
        #region VARS
        /// <summary>
        /// Index into the base m_factoriesInfo list. The factory at that entry must be a
        /// CharactersFactory.
        /// </summary>
        [SerializeField, Header("Factories idx")]
        [Header("Characters Center", order = 0)]
        private int m_charactersFactoryIdx;


        /// <summary>
        /// Indices into the base m_resourcesPackContainers list, defaulting to 0 to 3 for prefabs,
        /// meshes, materials and sounds.
        /// </summary>
        [SerializeField, Header("Resource packs containers idx", order = 0)]
        private int m_prefabContainerIdx;
        [SerializeField]
        private int m_meshesContainerIdx = 1;
        [SerializeField]
        private int m_materialsContainerIdx = 2;
        [SerializeField]
        private int m_soundsContainerIdx = 3;


        /// <summary>
        /// Added to a regular player's config id when the character is not right-handed.
        /// </summary>
        [SerializeField]
        private int m_leftHandedConfigOffset = 1;


        /// <summary>
        /// Added to the config id for substitutes, both when instantiating and when restyling, so
        /// each base id needs a matching config at id plus 50.
        /// </summary>
        [SerializeField, Header("Substitutes")]
        private int m_substituteConfigIdOffset = 50;
                

        [SerializeField, Header("Player UI")]
        private int m_playerUiPrefabId = 1000;


        /// <summary>
        /// Material id used for every shirt-number slot. The mesh UVs, not the material, select
        /// which number shows.
        /// </summary>
        [SerializeField, Header("Character numbers")]
        private int m_characterNumbersMatId;
        /// <summary>
        /// Atlas grid given as columns (x) by rows (y). The integer cast of x is used as a divisor,
        /// so x must be at least 1.
        /// </summary>
        [SerializeField]
        private Vector2 m_atlasSlicing;
        /// <summary>
        /// Number strings listed in atlas cell order, row by row. A number missing from the list
        /// falls back to cell 0.
        /// </summary>
        [SerializeField]
        private string[] m_numbersInAtlas;


        /// <summary>
        /// Not serialized; Init sets these from the indices whenever it finds the factory missing.
        /// </summary>
        [NonSerialized]
        private CharactersFactory m_charactersFactory;
        [NonSerialized]
        private ResourcePackContainer m_charactersPrefabsPackContainer;
        [NonSerialized]
        private ResourcePackContainer m_charactersMeshesPackContainer;
        [NonSerialized]
        private ResourcePackContainer m_charactersMaterialsPackContainer;
        [NonSerialized]
        private ResourcePackContainer m_charactersSoundsPackContainer;
        #endregion



        public override void Init(MonoBehaviour coroutineStarter)
        {
            base.Init(coroutineStarter);
            // Only this part is guarded, so base.Init still runs on every call.
            if(m_charactersFactory == null)
            {
                m_charactersFactory = m_factoriesInfo[m_charactersFactoryIdx].factory as CharactersFactory;
                m_charactersFactory.Init();

                m_charactersPrefabsPackContainer = m_resourcesPackContainers[m_prefabContainerIdx];
                m_charactersMeshesPackContainer = m_resourcesPackContainers[m_meshesContainerIdx];
                m_charactersMaterialsPackContainer = m_resourcesPackContainers[m_materialsContainerIdx];
                m_charactersSoundsPackContainer = m_resourcesPackContainers[m_soundsContainerIdx];
            }
        }


        #region GETTERS
        /// <summary>
        /// Applies the substitute offset here, so CharactersFactory receives the final config id.
        /// </summary>
        public Character GetCharacterInstance(int configId, bool isSubstitute)
        {
            return m_charactersFactory.GetCharacterInstance(configId + (isSubstitute ? m_substituteConfigIdOffset : 0), this);
        }
        #endregion

        #region CONFIGS
        public void ChangeCharacterConfig(Character character, TeamConfig teamConfig, int teamMateIdx, bool isSubstitute, bool useVisitorJersey)
        {
            m_charactersFactory.ChangeConfig(character, teamConfig, teamMateIdx, isSubstitute, useVisitorJersey, this, Singleton<GlobalManager>.Instance.TeamDatabaseManager);
        }

        public void ChangeFlagBearerCharacterConfig(Character character, TeamConfig teamConfig)
        {
            m_charactersFactory.ChangeFlagBearerCharacterConfig(character, teamConfig, this, Singleton<GlobalManager>.Instance.TeamDatabaseManager);
        }

        public void ChangeCheerleaderCharacterConfig(Character character, int cheerleaderVariation, TeamConfig teamConfig)
        {
            m_charactersFactory.ChangeCheerleaderConfig(character, cheerleaderVariation, teamConfig, this, Singleton<GlobalManager>.Instance.TeamDatabaseManager);
        }
        #endregion


        public Character GetCheerleaderInstance(int cheerleaderVariation)
        {
            return m_charactersFactory.GetCheerleaderInstance(cheerleaderVariation, this);
        }

        /// <summary>
        /// Returns the CharacterPlayerUi component of a new instance, which is null if the prefab
        /// lacks that component.
        /// </summary>
        public CharacterPlayerUi GetPlayerUiInstance()
        {
            GameObject characterPlayerUiPrefab = m_charactersPrefabsPackContainer.GetResource<GameObject>(m_playerUiPrefabId);
            GameObject characterPlayerUi = Instantiate(characterPlayerUiPrefab);
            return characterPlayerUi.GetComponent<CharacterPlayerUi>();
        }

        public GameObject GetPrefabInstance(int prefabId)
        {
            GameObject characterPlayerUiPrefab = m_charactersPrefabsPackContainer.GetResource<GameObject>(prefabId);
            GameObject characterPlayerUi = Instantiate(characterPlayerUiPrefab);
            return characterPlayerUi;
        }

        /// <summary>
        /// Finds the cell as row = index / columns and column = index % columns, then divides each
        /// UV by the grid size and adds the cell's corner. With a 4 by 3 atlas and index 6, the
        /// cell is row 1, column 2, the offset is (0.5, 0.333), and UV (1, 1) becomes (0.75,
        /// 0.667).
        /// </summary>
        public Mesh ModifyMeshForNumber(string number, MeshFilter meshFilter)
        {
            int numberIdx = GetNumberIdx(number);
            int yIdx = numberIdx / (int)m_atlasSlicing.x;
            int xIdx = numberIdx % (int)m_atlasSlicing.x;
            Vector2 offset = new Vector2(xIdx / m_atlasSlicing.x, yIdx / m_atlasSlicing.y);

            // Works on a copy of the shared mesh, so other characters that use the same mesh keep
            // their original UVs.
            Mesh modifiedMesh = Instantiate(meshFilter.sharedMesh);
            Vector2[] uvs = modifiedMesh.uv;
            int uvLength = uvs.Length;
            for (int i = uvLength - 1; i > -1; i--)
            {
                uvs[i].x = uvs[i].x / m_atlasSlicing.x + offset.x;
                uvs[i].y = uvs[i].y / m_atlasSlicing.y + offset.y;
            }
            // The uv getter returns an array copy, so the edited array must be assigned back for
            // the changes to apply.
            modifiedMesh.uv = uvs;

            return modifiedMesh;
        }

        /// <summary>
        /// Searches from the end, so with duplicate entries the highest matching index wins. An
        /// unmatched number gives 0.
        /// </summary>
        private int GetNumberIdx(string number)
        {
            for(int i = m_numbersInAtlas.Length - 1; i > -1; i--)
            {
                if(m_numbersInAtlas[i] == number)
                {
                    return i;
                }
            }

            return 0;
        }

        #region ACCESSORS
        public ResourcePackContainer CharactersPrefabsPackContainer
        {
            get { return m_charactersPrefabsPackContainer; }
        }

        public ResourcePackContainer CharactersMeshesPackContainer
        {
            get { return m_charactersMeshesPackContainer; }
        }

        public ResourcePackContainer CharactersMaterialsPackContainer
        {
            get { return m_charactersMaterialsPackContainer; }
        }

        public int CharacterNumbersMatId
        {
            get { return m_characterNumbersMatId; }
        }

        public ResourcePackContainer CharactersSoundsPackContainer
        {
            get { return m_charactersSoundsPackContainer; }
        }

        public int SubstituteConfigIdOffset
        {
            get { return m_substituteConfigIdOffset; }
        }

        public int LeftHandedConfigOffset
        {
            get { return m_leftHandedConfigOffset; }
        }
        #endregion
    }
}
