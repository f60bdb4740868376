/*
 * One character's row on the game stats screen. Init fills in the name, portrait, flag, position
 * label and role icon, and records the character id and goalkeeper flag from the player-type
 * settings. Every other method forwards to the CharacterLineStatUi at the given index, so callers
 * address stat columns by their position in m_characterLineStats. CharaterId and IsGoalKeeper let
 * callers find a row by character and tell keepers apart.
 */
using LanvaNix.DatabaseManagement;
using LanvaNix.Gameplay;
using LanvaNix.Gameplay.Characters;
using LanvaNix.Gameplay.Settings;
using LanvaNix.ResourcesManagement;
using LanvaNix.ResourcesManagement.Teams;
using LanvaNix.UI.Common.CharacterDataUI;
using System.Text;
using UnityCustom;
using UnityCustom.CustomUI;
using UnityCustom.Localization;
using UnityEngine;
using UnityEngine.UI;

namespace LanvaNix.UI.InGame.InGameCanvas.GameStats
{
    public class CharacterStatsPart : MonoBehaviour
    {

        #region Serialize Fields
        [SerializeField]
        [Header("General", order = 1)]
        [Header("UI", order = 0)]
        private Image m_characterImage;
        [SerializeField]
        private Image m_nationalityFlag;
        [SerializeField]
        private NationalityFlagsContainer m_nationalityFlagsContainer;
        [SerializeField]
        private LocalizedUIText m_characterPosition;
        [SerializeField]
        private Text m_characterName;
        [SerializeField]
        private CustomToggleImage m_characterRoleIcon;

        [Header("Stats")]
        [SerializeField]
        private CharacterLineStatUi[] m_characterLineStats;
        #endregion
        #region Non serialized fields
        private int m_charaterId;
        private bool m_isGoalKeeper;
        #endregion

        public void Init(CharacterRuntimeData characterRuntimeData)
        {
            CharacterData characterData = characterRuntimeData.CharacterData;
            m_charaterId = characterData.CharacterId;

            // The pooled builder is borrowed only to build the name and is returned right after.
            StringBuilder tmpStringBuilder = StringBuilderPool.GetStringBuilder();
            m_characterName.text = characterData.GetShortFullName(tmpStringBuilder);
            StringBuilderPool.ReleaseStringBuilder(tmpStringBuilder);

            // The portrait sprite is looked up by the character's SpriteId through the UI factory.
            m_characterImage.sprite = Singleton<ResourcesManager>.Instance.UiFactoryCenter.GetPlayerPortrait(characterRuntimeData.CharacterData.SpriteId);
            InitPlayerType(characterData.PlayerType);
            m_nationalityFlag.sprite = m_nationalityFlagsContainer.GetNationalitySprite(characterData.Nationality);
        }
        private void InitPlayerType(int playerType)
        {
            // The goalkeeper flag, the short position name and the icon state all come from the
            // same player-type settings entry.
            CharacterPlayerTypesSettings.PlayerTypeSettings playerTypeSettings = Singleton<GlobalManager>.Instance.CharactersPlayerTypesSettings.GetPlayerTypeSettings(playerType);
            m_isGoalKeeper = playerTypeSettings.IsGoalKeeper;
            m_characterPosition.ForceRefreshText(playerTypeSettings.ShortNameId);
            m_characterRoleIcon.ChangeState(playerTypeSettings.IconId);
        }

        public void RefreshSimpleStats(int statValue, int statIdx, Color newColor)
        {
            m_characterLineStats[statIdx].RefreshSimpleValue(statValue, newColor);
        }
        public void RefreshStatsRatio(int statValue1, int statsValue2, int statIdx, Color newColor, bool addPercent)
        {
            // Whether the cell stays visible is decided by the line itself when the total is 0.
            m_characterLineStats[statIdx].RefreshRatioValue(statValue1, statsValue2, newColor);
        }

        public void ChangeSimpleValueColor(int statIdx, Color newColor)
        {
            m_characterLineStats[statIdx].ChangeSimpleValueColor(newColor);
        }
        public void ChangePercentColor(int statIdx, Color newColor)
        {
            m_characterLineStats[statIdx].ChangePercentColor(newColor);
        }
        /// <summary>
        /// firstPart true colours the value before the slash and false the total after it; this
        /// must follow a ratio refresh, since it edits the text already written.
        /// </summary>
        public void ChangeRatioColor(int statIdx, bool firstPart, Color newColor)
        {
            m_characterLineStats[statIdx].ChangeRatioPartColor(firstPart, newColor);
        }
        public void HideStat(int statIdx)
        {
            // The cell stays hidden until a later refresh or ChangeSimpleValueColor unhides it.
            m_characterLineStats[statIdx].Hide(true);
        }


        public int CharaterId
        {
            get { return m_charaterId; }
        }
        public bool IsGoalKeeper
        {
            get { return m_isGoalKeeper; }
        }
        public CharacterLineStatUi[] CharacterLineStats
        {
            get { return m_characterLineStats; }
        }
    } 
}
