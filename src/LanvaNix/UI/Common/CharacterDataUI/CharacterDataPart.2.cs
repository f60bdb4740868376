/*
 * Fills one character card from a CharacterRuntimeData: portrait, position, team colors, flag,
 * characteristics, stamina bar, playing licences, purchase and substitution parts. Init must run
 * first, since most other methods read the runtime data it stores; it then chooses the unlocked or
 * locked display and draws the characteristics average. The stamina bar and licence parts are
 * redrawn through UpdateStaminaBar and UpdatePlayingLicenses, which Init does not call itself.
 * Button callbacks open popups through GlobalManager and redraw the affected parts when their
 * completion callback reports success, and buying the character switches the card to the unlocked
 * display in place.
 */
using System;
using System.Text;
using UnityCustom;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using UnityCustom.CustomUI;
using UnityCustom.Localization;
using UnityCustom.ObjectComputer;
using UnityInject;
using UnityStateController;
using LanvaNix.DatabaseManagement;
using LanvaNix.Gameplay.Characters;
using LanvaNix.Gameplay.Characters.Characteristics;
using LanvaNix.Gameplay.Characters.Stamina;
using LanvaNix.Gameplay.Settings;
using LanvaNix.GameManagement.PlayingLicences;
using LanvaNix.Gameplay.CharacterSets;
using LanvaNix.ResourcesManagement;
using LanvaNix.ResourcesManagement.Teams;
using LanvaNix.Saves;
using UnityCustom.Core.Colors;
using UnityCustom.Saves;
using UnityCustom.Sounds.UISounds;

namespace LanvaNix.UI.Common.CharacterDataUI
{
    public class CharacterDataPart : MonoBehaviour
    {
        #region delegates

        /// <summary>
        /// Called with the clicked card by OnReplacePlayerClicked, which ignores the bool it
        /// returns.
        /// </summary>
        public delegate bool OnReplaceButtonClickedDelegate(CharacterDataPart characterDataPart);

        #endregion

        #region serialized fields

        [Header("UI", order = 0)]
        [Header("General UI", order = 1)]
        [SerializeField] private CanvasGroup m_canvasGroup;
        /// <summary>
        /// Colors, color intervals and localized text ids read by the display methods below.
        /// </summary>
        [SerializeField] private CharacterDataPartUiSettings m_uiSettings;
        [SerializeField] private NationalityFlagsContainer m_nationalityFlagsContainer;
        /// <summary>
        /// Toggled by Hide so that a hidden card is left out of its parent layout.
        /// </summary>
        [SerializeField] private LayoutElement m_layoutElement;

        [SerializeField, Header("Character portrait part")]
        private Image m_characterImageBackground;
        [SerializeField] private Image m_characterImage;
        [SerializeField] private Image m_nationalityFlag;
        [SerializeField] private LocalizedUIText m_characterPosition;
        [SerializeField] private CustomToggleImage m_characterRoleIcon;
        [SerializeField] private Image m_characterNameBackground;
        [SerializeField] private Text m_characterName;
        [SerializeField] private Text m_characterWeight;
        [SerializeField] private Text m_characterHeight;
        [SerializeField] private Text m_characterAge;

        [SerializeField, Header("Characteristics")] 
        private CharacterCharacteristicPart[] m_characteristicParts;

        [SerializeField] private Image m_characteristicsAverageBackground;
        [SerializeField] private Text m_characteristicsAverageText;

        [SerializeField, Header("Stamina bar"), FormerlySerializedAs("m_staminaBar")]
        private StaminaBarPart m_staminaBarPart;

        [SerializeField, Header("Playing licences"), FormerlySerializedAs("m_playingLiencesPart")]
        private PlayingLicensePart m_playingLicencesPart;

        [SerializeField, Header("Player purchase")]
        private GameObject m_purchasePlayerPart;
        [SerializeField] private Text m_playerPriceText;
        [SerializeField] private Image m_lockedPlayerIcon;

        [SerializeField, Header("Substitution"), FormerlySerializedAs("m_replacementPart")]
        private GameObject m_substitutionPart;

        #endregion

        #region fields

        /// <summary>
        /// Set by Init and read by most other methods, so Init has to run before any of them.
        /// </summary>
        [NonSerialized] private CharacterRuntimeData m_characterRuntimeData;
        /// <summary>
        /// Null until SetOnReplaceButtonClickedDelegate is called; replace clicks do nothing while
        /// it is null.
        /// </summary>
        [NonSerialized] private OnReplaceButtonClickedDelegate m_onReplaceButtonClicked;
        /// <summary>
        /// Set by Init from the caller, then set to true once the character is bought from this
        /// card.
        /// </summary>
        [NonSerialized] private bool m_isUnlocked;
        /// <summary>
        /// Passed to the stamina computer when the average is computed; Init stores -1 unless the
        /// caller gives a value, and OnPlayerTypeChanged replaces it.
        /// </summary>
        [NonSerialized] private int m_playerTypeLocation;

        #endregion

        #region properties

        public CharacterRuntimeData CharacterRuntimeData
        {
            get { return m_characterRuntimeData; }
        }

        public bool IsUnlocked
        {
            get { return m_isUnlocked; }
        }

        #endregion

        #region methods

        public void Init(CharacterRuntimeData characterRuntimeData, ICharacterStaminaComputer staminaComputer,
            CharacterCharacteristicsSettings characterCharacteristicsSettings, bool isUnlocked,
            TeamConfig teamConfig, int teamMatchId, int playerTypeLocation = -1, bool canBePurchased = true)
        {
            // Stored first because RefreshCharacteristics and the other helpers called below read
            // it.
            m_characterRuntimeData = characterRuntimeData;

            var characterData = characterRuntimeData.CharacterData;
            m_characterImage.sprite = Singleton<ResourcesManager>.Instance.UiFactoryCenter.GetPlayerPortrait(characterData.SpriteId);

            RefreshCharacteristics(staminaComputer, characterCharacteristicsSettings);
           
            // Init position
            InitPlayerType(characterData.PlayerType);

            // Stamina bar
            InitStaminaBarPart();

            // Playing licenses
            InitPlayingLicensePart();
            
            m_isUnlocked = isUnlocked;

            // Init color
            if (m_characterNameBackground != null)
            {
                // Only the name background is null-checked, so when it is missing neither team
                // color is applied and the name text keeps its current color.
                m_characterNameBackground.color = teamConfig.GetTeamColor(teamMatchId);
                m_characterName.color = teamConfig.GetTeamTextColor(teamMatchId);
            }
           
            m_nationalityFlag.sprite = m_nationalityFlagsContainer.GetNationalitySprite(characterData.Nationality);
            
            // The locked display hides the stamina and licence parts and may offer the purchase,
            // while the unlocked one hides the purchase part.
            if (m_isUnlocked)
            {
                DisplayUnlockedCharacter(characterData);
            }
            else
            {
                DisplayLockedCharacter(characterData, canBePurchased);
            }

            // Must be set before TryDisplayCharacteristicsAverage, which passes it to the stamina
            // computer.
            m_playerTypeLocation = playerTypeLocation;

            // Goalkeepers and AI team members get no substitution part.
            DisplayReplacementPart(MustDisplayReplacementPart());
            TryDisplayCharacteristicsAverage();
        }

        private void DisplayUnlockedCharacter(CharacterData characterData)
        {
            // A pooled builder is lent to GetShortFullName and returned to the pool once all texts
            // are built.
            var sb = StringBuilderPool.GetStringBuilder();
            m_characterName.text = characterData.GetShortFullName(sb);
            
            var localizationManager = Singleton<LocalizationManager>.Instance;
            if (m_characterWeight != null)
            {
                m_characterWeight.text = characterData.Weight + " " + localizationManager.GetString(m_uiSettings.WeightUnitTextId);
            }
            
            if (m_characterHeight != null)
            {
                // The height is split into whole hundreds, the unit text, then the remainder
                // padded to two digits; with an integer Size of 185 this gives 1, the unit, then
                // 85, and 105 gives 1, the unit, then 05.
                m_characterHeight.text = (characterData.Size / 100) + localizationManager.GetString(m_uiSettings.SizeUnitTextId) +  (characterData.Size % 100).ToString("00");
            }

            if(m_characterAge != null)
            {
                m_characterAge.text = characterData.GetAge() + " " + localizationManager.GetString(m_uiSettings.YearsTextId);
            }
               
            StringBuilderPool.ReleaseStringBuilder(sb);
            
            // Restores the default tints, replacing the locked ones that DisplayLockedCharacter
            // may have set on the portrait and flag.
            m_characterImageBackground.color = m_uiSettings.PortaitBackgroundDefaultColor;
            m_characterImage.color = m_uiSettings.PortraitImagesDefaultColor;

            if (m_nationalityFlag != null)
            {
                m_nationalityFlag.color = m_uiSettings.PortraitImagesDefaultColor;
            }

            if(m_purchasePlayerPart != null)
            {
                m_purchasePlayerPart.SetActive(false);
            }

            // The locked icon is used without a null check here and in DisplayLockedCharacter, so
            // the card needs it assigned.
            m_lockedPlayerIcon.enabled = false;
        }

        private void DisplayLockedCharacter(CharacterData characterData, bool canBePurchased = true)
        {
            // Placeholders stand in for every detail until the character is unlocked.
            m_characterName.text = "???";

            if (m_characterWeight != null)
            {
                m_characterWeight.text = "??? kg";
            }
            
            if (m_characterHeight != null)
            {
                m_characterHeight.text = "?? m ??";
            }
            
            if(m_characterAge != null)
            {
                m_characterAge.text = "?? ans";
            }

            m_characterImageBackground.color = m_uiSettings.PortraitBackgroundLockedColor;
            m_characterImage.color = m_uiSettings.PortraitImagesLockedColor;
            
            if (m_nationalityFlag != null)
            {
                m_nationalityFlag.color = m_uiSettings.PortraitImagesLockedColor;
            }

            if (m_playingLicencesPart != null)
            {
                m_playingLicencesPart.Hide();
            }
            
            if (m_staminaBarPart != null)
            {
                m_staminaBarPart.Hide();
            }

            // With canBePurchased false the purchase part is hidden and the price text is left
            // unchanged.
            if (m_purchasePlayerPart != null)
            {
                if (canBePurchased)
                {
                    DisplayPurchasePlayerPart(true);
                    m_playerPriceText.text = characterData.UnlockPrice.ToString();
                }
                else
                {
                    DisplayPurchasePlayerPart(false);
                }
            }

            m_lockedPlayerIcon.enabled = true;
        }
        
        /// <summary>
        /// Switches an already shown card to the unlocked state after a purchase; unlike Init it
        /// also redraws the stamina bar and licences, which DisplayLockedCharacter had hidden.
        /// </summary>
        private void OnCharacterUnlocked()
        {
            DisplayUnlockedCharacter(m_characterRuntimeData.CharacterData);
            UpdateStaminaBar();
            UpdatePlayingLicenses();
            m_isUnlocked = true;
        }

        private void InitPlayerType(int playerType)
        {
            // The player type settings supply both the localized short position name and the role
            // icon state.
            var playerTypeSettings = Singleton<GlobalManager>.Instance.CharactersPlayerTypesSettings.GetPlayerTypeSettings(playerType);
            
            m_characterPosition.ForceRefreshText(playerTypeSettings.ShortNameId);
            m_characterRoleIcon.ChangeState(playerTypeSettings.IconId);
        }

        /// <summary>
        /// Walks the characteristic parts from last to first: a part whose characteristic the
        /// settings do not show for this player type is hidden, and the others get their value, the
        /// value color intervals and the negated stamina modifier. The modifier depends only on the
        /// character, so every shown part receives the same one.
        /// </summary>
        public void RefreshCharacteristics(ICharacterStaminaComputer staminaComputer, CharacterCharacteristicsSettings characterCharacteristicsSettings)
        {
            var playerType = m_characterRuntimeData.CharacterData.PlayerType;
            var characteristicValues = m_characterRuntimeData.CharacterData.CharacteristicValues;
            
            for (int i = m_characteristicParts.Length - 1; i > -1; i--)
            {
                var characteristicId = m_characteristicParts[i].CharacteristicId;

                if (!characterCharacteristicsSettings.DisplayCharacteristic(characteristicId, playerType))
                {
                    m_characteristicParts[i].Hide();
                }
                else
                {
                    var characteristicValue = characterCharacteristicsSettings.GetCharacteristicValue(characteristicId, characteristicValues);
                    m_characteristicParts[i].Display(characteristicValue, m_uiSettings.CharacteristicsValuesColorIntervals,
                        -staminaComputer.GetCharacModifier(m_characterRuntimeData));
                }
            }
        }
        
        /// <summary>
        /// Only the runtime data is handed to the bar here; the stamina value itself is drawn by
        /// UpdateStaminaBar.
        /// </summary>
        private void InitStaminaBarPart()
        {
            if (m_staminaBarPart != null)
            {
                m_staminaBarPart.Init(m_characterRuntimeData);
            }
        }

        private void InitPlayingLicensePart()
        {
        }

        /// <summary>
        /// Hides the card without deactivating it: it turns transparent, stops taking input and
        /// leaves the layout, and passing false restores all four settings.
        /// </summary>
        public void Hide(bool hide)
        {
            m_canvasGroup.alpha = hide ? 0.0f : 1.0f;
            m_canvasGroup.blocksRaycasts = !hide;
            m_canvasGroup.interactable = !hide;
            m_layoutElement.ignoreLayout = hide;
        }

        /// <summary>
        /// Only the average depends on the location, so the characteristic values are not refreshed
        /// here.
        /// </summary>
        public void OnPlayerTypeChanged(int playerTypeLocation)
        {
            m_playerTypeLocation = playerTypeLocation;
            TryDisplayCharacteristicsAverage();
        }

        public void TryDisplayCharacteristicsAverage()
        {
            // Cards without an average text skip the whole computation, background color included.
            if (m_characteristicsAverageText != null)
            {
                var globalManager = Singleton<GlobalManager>.Instance;
                
                var characteristicsSettings = globalManager.CharacteristicsSettings;
                var characterStaminaComputer = globalManager.StaminaComputer;
                
                var average = characterStaminaComputer.GetCurrentAverage(m_characterRuntimeData, characteristicsSettings, m_playerTypeLocation);
                
                // One decimal place, so an average of 7.24 shows as 7.2; the background color is
                // picked from the average intervals for the same value.
                m_characteristicsAverageText.text = average.ToString("F1");

                m_characteristicsAverageBackground.color = m_uiSettings.CharacteristicsAverageColorIntervals.GetColor(average);
            }
        }

        /// <summary>
        /// Goalkeepers get no stamina bar.
        /// </summary>
        private bool MustDisplayStaminaBar()
        {
            if (m_characterRuntimeData.IsGoalKeeper)
            {
                return false;
            }

            return true;
        }

        public void UpdateStaminaBar()
        {
            if (m_staminaBarPart == null)
            {
                return;
            }

            if (MustDisplayStaminaBar())
            {
                // Characters outside the AI team are passed as true when asking whether their
                // stamina can be restored.
                var isChief = !m_characterRuntimeData.IsPartOfAiTeam;
                m_staminaBarPart.Display(m_characterRuntimeData.CurrentStamina, m_characterRuntimeData.CanRestoreStamina(isChief));
            
                // While stamina is below full, every characteristic part shows its modifier in a
                // color picked from the current stamina; at full stamina the modifiers are hidden.
                // The goalkeeper branch leaves the modifiers as they were.
                var suboptimal = !m_characterRuntimeData.IsStaminaFull();
                if (suboptimal)
                {
                    var warningColorStaminaValue = m_uiSettings.CharacteristicsModifierColorIntervals.GetColor(m_characterRuntimeData.CurrentStamina);
                    for(int i= m_characteristicParts.Length - 1; i > -1 ; i--)
                    {
                        m_characteristicParts[i].UpdateCharacteristicModifier(warningColorStaminaValue);
                    }
                }
                else
                {
                    for (int i = m_characteristicParts.Length - 1; i > -1; i--)
                    {
                        m_characteristicParts[i].HideCharacteristicModifier();
                    }
                }
            }
            else
            {
                m_staminaBarPart.Hide();
            }
        }

        /// <summary>
        /// Licences are shown only for characters outside the AI team.
        /// </summary>
        private bool MustDisplayPlayingLicensesPart()
        {
            if (m_characterRuntimeData.IsPartOfAiTeam)
            {
                return false;
            }

            return true;
        }

        public void UpdatePlayingLicenses()
        {
            if (m_playingLicencesPart == null)
            {
                return;
            }

            if (MustDisplayPlayingLicensesPart())
            {
                var playingLicensesManager = Singleton<GlobalManager>.Instance.LicensesManager;
                
                // A purchase is offered below the stock cap and flagged mandatory below the
                // playing minimum; with a cap of 5 and a minimum of 1, 0 licences is mandatory, 3
                // is optional and 5 offers no purchase.
                var displayPlayingLicensePurchase = m_characterRuntimeData.CurrentPlayingLicenses < playingLicensesManager.MaxStockedLicenses;
                var isPurchaseMandatory = m_characterRuntimeData.CurrentPlayingLicenses < playingLicensesManager.MinLicensesToPlay;
                
                m_playingLicencesPart.Display(m_characterRuntimeData.CurrentPlayingLicenses,
                    m_characterRuntimeData.CurrentLicenseUse, displayPlayingLicensePurchase, isPurchaseMandatory);

            }
            else
            {
                m_playingLicencesPart.Hide();
            }
        }

        private bool MustDisplayReplacementPart()
        {
            if (m_characterRuntimeData.IsGoalKeeper || m_characterRuntimeData.IsPartOfAiTeam)
            {
                return false;
            }

            return true;
        }

        public void DisplayReplacementPart(bool display)
        {
            if (m_substitutionPart != null)
            {
                m_substitutionPart.SetActive(display);
            }
        }

        public void SetOnReplaceButtonClickedDelegate(OnReplaceButtonClickedDelegate onReplaceButtonClickedDelegate)
        {
            m_onReplaceButtonClicked = onReplaceButtonClickedDelegate;
        }

        /// <summary>
        /// The purchase part is not null-checked here; DisplayLockedCharacter calls this only after
        /// its own check.
        /// </summary>
        public void DisplayPurchasePlayerPart(bool display)
        {
            m_purchasePlayerPart.SetActive(display);
        }

        #region UiCallbacks

        public void OnReplacePlayerClicked()
        {
            if (m_onReplaceButtonClicked != null)
            {
                m_onReplaceButtonClicked(this);
            }
        }

        /// <summary>
        /// The ok sound plays when GlobalManager shows the popup and the error sound when it does
        /// not; licences are redrawn later through OnLicensePurchaseComplete.
        /// </summary>
        public void OnBuyPlayingLicensesClicked()
        {
            if(Singleton<GlobalManager>.Instance.TryDisplayLicensePurchasePopup(m_characterRuntimeData, OnLicensePurchaseComplete))
            {
                UISoundPlayer.PlayClickSoundOk();
            }
            else
            {
                UISoundPlayer.PlayClickSoundError();
            }
        }

        /// <summary>
        /// A false result leaves the licence display unchanged.
        /// </summary>
        private void OnLicensePurchaseComplete(bool success)
        {
            if (success)
            {
                UpdatePlayingLicenses();
            }
        }


        //ui callback
        public void OnRestoreStaminaClicked()
        {
            if(Singleton<GlobalManager>.Instance.TryDisplayStaminaRestorationPopup(m_characterRuntimeData, OnStaminaRestorationComplete))
            {
                UISoundPlayer.PlayClickSoundOk();
            }
            else
            {
                UISoundPlayer.PlayClickSoundError();
            }
        }

        /// <summary>
        /// The bar, the average and the characteristic modifiers all depend on the new stamina, so
        /// all three are redrawn, using the settings and stamina computer held by GlobalManager.
        /// </summary>
        private void OnStaminaRestorationComplete(bool success)
        {
            if (success)
            {
                UpdateStaminaBar();
                TryDisplayCharacteristicsAverage();
                
                var characteristicsSettings = Singleton<GlobalManager>.Instance.CharacteristicsSettings;
                var characterStaminaComputer = Singleton<GlobalManager>.Instance.StaminaComputer;
                
                RefreshCharacteristics(characterStaminaComputer, characteristicsSettings);
            }
        }

        /// <summary>
        /// CanBuyCharacter decides; on success the save manager records the purchase before the
        /// card switches to the unlocked display.
        /// </summary>
        public void OnPlayerPurchaseClicked()
        {
            var saveManager = Singleton<IGameSavesManager>.Instance as GameSavesManager;

            if (saveManager.CanBuyCharacter(m_characterRuntimeData.CharacterData))
            {
                saveManager.BuyCharacter(m_characterRuntimeData);
                OnCharacterUnlocked();
                UISoundPlayer.PlayClickSoundOk();
            }
            else
            {
                UISoundPlayer.PlayClickSoundError();
            }
        }

        #endregion
        #endregion
    }
}
