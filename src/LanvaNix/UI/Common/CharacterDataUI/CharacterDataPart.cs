/*
 * Fills one player card from a character's runtime data and keeps it current as that player's
 * state changes. Init must run first, because it stores the runtime data that every later method
 * reads. Init then draws the portrait, flag, role and ratings, picks the unlocked or locked
 * layout, sets the substitution toggle and shows the rating average. After that, stamina, licences
 * and ratings are redrawn through the public Update and Refresh methods. The click handlers for
 * restoring stamina, buying licences and buying the player call those methods again once the popup
 * or purchase reports success.
 */
using System;
using UnityCustom;
using UnityCustom.CustomUI;
using UnityCustom.Localization;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

using SETeams = LanvaNix.ResourcesManagement.Teams;
using LanvaNix.Gameplay.Characters;
using LanvaNix.ResourcesManagement;
using LanvaNix.Gameplay.Settings;
using LanvaNix.GameManagement.PlayingLicences;
using LanvaNix.Gameplay.Characters.Characteristics;

namespace LanvaNix.UI.Common.CharacterDataUI {
    public class CharacterDataPart : MonoBehaviour {
        [Header("UI", order = 0)]
        [Header("General UI", order = 1)]
        [SerializeField]
        private CanvasGroup m_canvasGroup;
        [SerializeField]
        private CharacterDataPartUiSettings m_uiSettings;
        [SerializeField]
        private NationalityFlagsContainer m_nationalityFlagsContainer;
        [SerializeField]
        private LayoutElement m_layoutElement;

        [Header("Character portrait part")]
        [SerializeField]
        private Image m_characterImageBackground;
        [SerializeField]
        private Image m_characterImage;

        [SerializeField]
        private Image m_nationalityFlag;
        [SerializeField]
        private LocalizedUIText m_characterPosition;
        [SerializeField]
        private CustomToggleImage m_characterRoleIcon;
        [SerializeField]
        private Image m_characterNameBackground;
        [SerializeField]
        private Text m_characterName;
        [SerializeField]
        private Text m_characterWeight;
        [SerializeField]
        private Text m_characterHeight;
        [SerializeField]
        private Text m_characterAge;

        [Header("Characteristics")]
        [SerializeField]
        private CharacterCharacteristicPart[] m_characteristicParts;
        [SerializeField]
        private Image m_characteristicsAverageBackground;
        [SerializeField]
        private Text m_characteristicsAverageText;

        [Header("Stamina bar")]
        [FormerlySerializedAs("m_staminaBar")]
        [SerializeField]
        private StaminaBarPart m_staminaBarPart;

        [FormerlySerializedAs("m_playingLiencesPart")]
        [Header("Playing licences")]
        [SerializeField]
        private PlayingLicensePart m_playingLicencesPart;

        [Header("Player purchase")]
        [SerializeField]
        private GameObject m_purchasePlayerPart;
        [SerializeField]
        private Text m_playerPriceText;
        [SerializeField]
        private Image m_lockedPlayerIcon;

        [Header("Substitution")]
        [FormerlySerializedAs("m_replacementPart")]
        [SerializeField]
        private GameObject m_substitutionPart;

        /// <summary>
        /// Assigned only in Init and read by almost every other method, so no public refresh or
        /// click handler may run before Init.
        /// </summary>
        [NonSerialized]
        private DatabaseManagement.CharacterRuntimeData m_characterRuntimeData;

        /// <summary>
        /// Set through SetOnReplaceButtonClickedDelegate; while it is null, a click on the replace
        /// button does nothing.
        /// </summary>
        [NonSerialized]
        private OnReplaceButtonClickedDelegate m_onReplaceButtonClicked;

        /// <summary>
        /// Starts as the value passed to Init and becomes true only through OnCharacterUnlocked
        /// after a successful purchase.
        /// </summary>
        [NonSerialized]
        private bool m_isUnlocked;

        /// <summary>
        /// Defaults to -1 from Init, is changed by OnPlayerTypeChanged, and is only ever forwarded
        /// to GetCurrentAverage.
        /// </summary>
        [NonSerialized]
        private int m_playerTypeLocation;

        /// <summary>
        /// The returned bool is ignored by OnReplacePlayerClicked, so the card does nothing else
        /// whether the handler returns true or false.
        /// </summary>
        public delegate bool OnReplaceButtonClickedDelegate(CharacterDataPart characterDataPart);

        /// <summary>
        /// Init draws the ratings and the locked or unlocked layout, but it never calls
        /// UpdateStaminaBar or UpdatePlayingLicenses. For an unlocked player, those two parts are
        /// drawn only when the caller invokes them after Init.
        /// </summary>
        public void Init(DatabaseManagement.CharacterRuntimeData characterRuntimeData,
                         ICharacterStaminaComputer staminaComputer,
                         CharacterCharacteristicsSettings characterCharacteristicsSettings,
                         bool isUnlocked,
                         SETeams.TeamConfig teamConfig,
                         int teamMatchId = 0,
                         int playerTypeLocation = -1,
                         bool canBePurchased = true) {
            // Must be stored before anything else, because RefreshCharacteristics,
            // InitStaminaBarPart and the display helpers all read this field.
            m_characterRuntimeData = characterRuntimeData;

            SETeams.CharacterData characterData = characterRuntimeData.CharacterData;

            m_characterImage.sprite = ResourcesManager.Instance.UiFactoryCenter.GetPlayerPortrait(characterData.SpriteId);

            // Ratings are drawn whether or not the player is unlocked.
            RefreshCharacteristics(staminaComputer, characterCharacteristicsSettings);

            InitPlayerType(characterData.PlayerType);
            InitStaminaBarPart();
            InitPlayingLicensePart();

            m_isUnlocked = isUnlocked;

            //Init player name color
            if (m_characterNameBackground != null) {
                // The name background and text take the team colours for this match id, but only
                // on cards that have a name background assigned.
                m_characterNameBackground.color = teamConfig.GetTeamColor(teamMatchId);
                m_characterName.color = teamConfig.GetTeamTextColor(teamMatchId);
            }

            // GetNationalitySprite returns null for an unknown nationality, which leaves the flag
            // image without a sprite.
            m_nationalityFlag.sprite = m_nationalityFlagsContainer.GetNationalitySprite(characterData.Nationality);

            if (m_isUnlocked)
                DisplayUnlockedCharacter(characterData);
            else
                DisplayLockedCharacter(characterData, canBePurchased);

            // Stored before TryDisplayCharacteristicsAverage runs, because the average is computed
            // for this location.
            m_playerTypeLocation = playerTypeLocation;

            // The substitution part depends only on goalkeeper and AI-team status, not on whether
            // the player is locked.
            DisplayReplacementPart(MustDisplayReplacementPart());

            TryDisplayCharacteristicsAverage();
        }

        /// <summary>
        /// Writes the real name, weight, height and age, and resets the portrait colours. The
        /// colour reset is needed because OnCharacterUnlocked reuses this on a card that was tinted
        /// with the locked colours. The height splits Size with whole-number division: a Size of
        /// 185 gives "1", then the size unit string, then "85". A Size of 205 gives "05" after the
        /// unit, because the "00" format pads to two digits.
        /// </summary>
        private void DisplayUnlockedCharacter(SETeams.CharacterData characterData) {
            System.Text.StringBuilder textBuilder = StringBuilderPool.GetStringBuilder();

            m_characterName.text = characterData.GetShortFullName(textBuilder);

            LocalizationManager localizationManager = LocalizationManager.Instance;

            if (m_characterWeight != null)
                m_characterWeight.text = characterData.Weight + " " + localizationManager.GetString(m_uiSettings.WeightUnitTextId);
            if (m_characterHeight != null)
                m_characterHeight.text = characterData.Size / 100 + localizationManager.GetString(m_uiSettings.SizeUnitTextId) + (characterData.Size % 100).ToString("00");
            if (m_characterAge != null)
                m_characterAge.text = characterData.GetAge() + " " + localizationManager.GetString(m_uiSettings.YearsTextId);

            // The builder goes back to the pool once the name is built, so any early return added
            // above must also release it.
            StringBuilderPool.ReleaseStringBuilder(textBuilder);

            m_characterImageBackground.color = m_uiSettings.PortaitBackgroundDefaultColor;
            m_characterImage.color = m_uiSettings.PortraitImagesDefaultColor;
            if (m_nationalityFlag != null)
                m_nationalityFlag.color = m_uiSettings.PortraitImagesDefaultColor;

            if (m_purchasePlayerPart != null)
                m_purchasePlayerPart.SetActive(false);

            // The locked icon has no null check, so this card always needs one assigned.
            m_lockedPlayerIcon.enabled = false;
        }

        /// <summary>
        /// Shows fixed placeholder texts and the locked tints, and hides the stamina and licence
        /// parts. The purchase part, with its price, appears only when canBePurchased is true;
        /// otherwise it is deactivated.
        /// </summary>
        private void DisplayLockedCharacter(SETeams.CharacterData characterData, bool canBePurchased = true) {
            m_characterName.text = "???";
            if (m_characterWeight != null)
                m_characterWeight.text = "??? kg";
            if (m_characterHeight != null)
                m_characterHeight.text = "?? m ??";
            if (m_characterAge != null)
                m_characterAge.text = "?? ans";

            m_characterImageBackground.color = m_uiSettings.PortraitBackgroundLockedColor;
            m_characterImage.color = m_uiSettings.PortraitImagesLockedColor;
            if (m_nationalityFlag != null)
                m_nationalityFlag.color = m_uiSettings.PortraitImagesLockedColor;

            if (m_playingLicencesPart != null)
                m_playingLicencesPart.Hide();
            if (m_staminaBarPart != null)
                m_staminaBarPart.Hide();
            if (m_purchasePlayerPart != null) {
                if (canBePurchased) {
                    // DisplayPurchasePlayerPart has no null check of its own, so it is reached
                    // only inside the null test above.
                    DisplayPurchasePlayerPart(true);
                    m_playerPriceText.text = characterData.UnlockPrice.ToString();
                }
                else {
                    DisplayPurchasePlayerPart(false);
                }
            }
            m_lockedPlayerIcon.enabled = true;
        }

        /// <summary>
        /// Runs after a successful purchase. It swaps the placeholders for real data and brings
        /// back the stamina bar and licence parts that DisplayLockedCharacter hid. The purchase
        /// part disappears because DisplayUnlockedCharacter deactivates it.
        /// </summary>
        private void OnCharacterUnlocked() {
            DisplayUnlockedCharacter(m_characterRuntimeData.CharacterData);

            UpdateStaminaBar();

            UpdatePlayingLicenses();

            m_isUnlocked = true;
        }

        private void InitPlayerType(int playerType) {
            CharacterPlayerTypesSettings.PlayerTypeSettings playerTypeInfo = GlobalManager.Instance.CharactersPlayerTypesSettings.GetPlayerTypeSettings(playerType);

            // Both the position label and the role icon come from the settings entry for this
            // player type.
            m_characterPosition.ForceRefreshText(playerTypeInfo.ShortNameId);
            m_characterRoleIcon.ChangeState(playerTypeInfo.IconId);
        }

        /// <summary>
        /// For each rating part, the part's own characteristic id decides whether it shows for this
        /// player type; a part that does not show is hidden. The stamina modifier is negated before
        /// it is passed on: if GetCharacModifier returns 3, Display receives -3. The loop runs
        /// backwards, but each part is handled on its own, so the order has no effect.
        /// </summary>
        public void RefreshCharacteristics(ICharacterStaminaComputer staminaComputer, CharacterCharacteristicsSettings characterCharacteristicsSettings) {
            int playerType = m_characterRuntimeData.CharacterData.PlayerType;
            CharacterCharacteristicsValues characterCharacteristicsValues = m_characterRuntimeData.CharacterData.CharacteristicValues;
            for (int i = m_characteristicParts.Length - 1; i > -1; --i) {
                int characteristicId = m_characteristicParts[i].CharacteristicId;

                //Test if must display
                if (!characterCharacteristicsSettings.DisplayCharacteristic(characteristicId, playerType)) {
                    m_characteristicParts[i].Hide();
                    continue;
                }

                CharacterCharacteristicsValues.CharacteristicValue characteristicValue = characterCharacteristicsSettings.GetCharacteristicValue(characteristicId, characterCharacteristicsValues);

                m_characteristicParts[i].Display(characteristicValue, m_uiSettings.CharacteristicsValuesColorIntervals, -staminaComputer.GetCharacModifier(m_characterRuntimeData));
            }
        }

        private void InitStaminaBarPart() {
            if (m_staminaBarPart != null)
                m_staminaBarPart.Init(m_characterRuntimeData);
        }

        //No stamina bar for goalkeepers
        private bool MustDisplayStaminaBar() {
            if (m_characterRuntimeData.IsGoalKeeper)
                return false;

            return true;
        }

        /// <summary>
        /// Does nothing when no stamina part is assigned, and hides the bar for goalkeepers. The
        /// restore option is asked for with true for human-team players and false for AI-team
        /// players. While stamina is not full, one tint is chosen from the current stamina and
        /// applied to the modifier of every rating part. Once stamina is full, every modifier is
        /// hidden instead.
        /// </summary>
        public void UpdateStaminaBar() {
            if (m_staminaBarPart == null)
                return;

            if (MustDisplayStaminaBar() == true) {
                m_staminaBarPart.Display(m_characterRuntimeData.CurrentStamina, m_characterRuntimeData.CanRestoreStamina(!m_characterRuntimeData.IsPartOfAiTeam));

                //Update char modifiers
                bool displayCharModifier = !m_characterRuntimeData.IsStaminaFull();
                if (displayCharModifier == true) {
                    Color color = m_uiSettings.CharacteristicsModifierColorIntervals.GetColor(m_characterRuntimeData.CurrentStamina);
                    for (int i = m_characteristicParts.Length - 1; i > -1; --i) {
                        m_characteristicParts[i].UpdateCharacteristicModifier(color);
                    }
                }
                else {
                    for (int i = m_characteristicParts.Length - 1; i > -1; --i) {
                        m_characteristicParts[i].HideCharacteristicModifier();
                    }
                }
            }
            else {
                m_staminaBarPart.Hide();
            }
        }


        //No playing licenses for the AI team
        private bool MustDisplayPlayingLicensesPart() {
            if (m_characterRuntimeData.IsPartOfAiTeam)
                return false;

            return true;
        }

        /// <summary>
        /// Purchase is offered while the count is below MaxStockedLicenses, and it is marked as
        /// required while the count is below MinLicensesToPlay. With a maximum of 5 and a minimum
        /// of 1: 0 licences gives required purchase, 3 gives optional purchase, and 5 shows no
        /// purchase. AI-team players get the part hidden.
        /// </summary>
        public void UpdatePlayingLicenses() {
            if (m_playingLicencesPart == null)
                return;

            if (MustDisplayPlayingLicensesPart() == true) {
                PlayingLicensesManager licensesManager = GlobalManager.Instance.LicensesManager;
                bool displayCharModifier = m_characterRuntimeData.CurrentPlayingLicenses < licensesManager.MaxStockedLicenses;
                bool displayRequired = m_characterRuntimeData.CurrentPlayingLicenses < licensesManager.MinLicensesToPlay;
                m_playingLicencesPart.Display(m_characterRuntimeData.CurrentPlayingLicenses, m_characterRuntimeData.CurrentLicenseUse, displayCharModifier, displayRequired);

            }
            else {
                m_playingLicencesPart.Hide();
            }
        }

        /// <summary>
        /// Goalkeepers and AI-team players never get the substitution part.
        /// </summary>
        private bool MustDisplayReplacementPart() {
            if (m_characterRuntimeData.IsGoalKeeper || m_characterRuntimeData.IsPartOfAiTeam)
                return false;

            return true;
        }

        public void DisplayReplacementPart(bool display) {
            if (m_substitutionPart != null)
                m_substitutionPart.SetActive(display);
        }

        private void InitPlayingLicensePart() {

        }

        /// <summary>
        /// Makes the card invisible and blocks its clicks while leaving the GameObject active.
        /// ignoreLayout also lets a parent layout group close the gap the card leaves.
        /// </summary>
        public void Hide(bool hide) {
            m_canvasGroup.alpha = hide ? 0f : 1f;
            m_canvasGroup.blocksRaycasts = !hide;
            m_canvasGroup.interactable = !hide;
            m_layoutElement.ignoreLayout = hide;
        }

        /// <summary>
        /// Only the average depends on the location, so the ratings themselves are not redrawn
        /// here.
        /// </summary>
        public void OnPlayerTypeChanged(int playerTypeLocation) {
            m_playerTypeLocation = playerTypeLocation;

            TryDisplayCharacteristicsAverage();
        }

        /// <summary>
        /// Runs only when an average text is assigned, and the background must then be assigned
        /// too. It uses the global stamina computer and settings, not the ones passed to Init. The
        /// "F1" format shows one decimal, so an average of 7.46 appears as "7.5". The background
        /// colour is picked from the same value.
        /// </summary>
        public void TryDisplayCharacteristicsAverage() {
            if (m_characteristicsAverageText != null) {
                GlobalManager globalManager = GlobalManager.Instance;
                CharacterCharacteristicsSettings characteristicsSettings = globalManager.CharacteristicsSettings;
                ICharacterStaminaComputer staminaComputer = globalManager.StaminaComputer;
                float characteristicsAverage = staminaComputer.GetCurrentAverage(m_characterRuntimeData, characteristicsSettings, m_playerTypeLocation);
                m_characteristicsAverageText.text = characteristicsAverage.ToString("F1");
                m_characteristicsAverageBackground.color = m_uiSettings.CharacteristicsAverageColorIntervals.GetColor(characteristicsAverage);
            }
        }

        public void SetOnReplaceButtonClickedDelegate(OnReplaceButtonClickedDelegate onReplaceButtonClickedDelegate) {
            m_onReplaceButtonClicked = onReplaceButtonClickedDelegate;
        }

        /// <summary>
        /// No null check here; callers must make sure the purchase part exists.
        /// </summary>
        public void DisplayPurchasePlayerPart(bool display) {
            m_purchasePlayerPart.SetActive(display);
        }

        public void OnReplacePlayerClicked() {
            if (m_onReplaceButtonClicked != null && m_onReplaceButtonClicked(this)) {
            }
        }

        /// <summary>
        /// Plays the OK sound when the popup opens and the error sound otherwise. The licence
        /// display is redrawn later, only if the popup reports success.
        /// </summary>
        public void OnBuyPlayingLicensesClicked() {
            if (GlobalManager.Instance.TryDisplayLicensePurchasePopup(m_characterRuntimeData, OnLicensePurchaseComplete))
                UnityCustom.Sounds.UISounds.UISoundPlayer.PlayClickSoundOk(0);
            else
                UnityCustom.Sounds.UISounds.UISoundPlayer.PlayClickSoundError(0);
        }

        private void OnLicensePurchaseComplete(bool success) {
            if (success)
                UpdatePlayingLicenses();
        }

        public void OnRestoreStaminaClicked() {
            if (GlobalManager.Instance.TryDisplayStaminaRestorationPopup(m_characterRuntimeData, OnStaminaRestorationComplete))
                UnityCustom.Sounds.UISounds.UISoundPlayer.PlayClickSoundOk(0);
            else
                UnityCustom.Sounds.UISounds.UISoundPlayer.PlayClickSoundError(0);
        }

        /// <summary>
        /// The stamina bar and average are refreshed first, then the ratings. The ratings are
        /// redrawn because their shown modifier comes from the stamina computer, which depends on
        /// the restored stamina.
        /// </summary>
        private void OnStaminaRestorationComplete(bool success) {
            if (success) {
                UpdateStaminaBar();
                TryDisplayCharacteristicsAverage();

                CharacterCharacteristicsSettings characteristicsSettings = GlobalManager.Instance.CharacteristicsSettings;
                ICharacterStaminaComputer staminaComputer = GlobalManager.Instance.StaminaComputer;
                RefreshCharacteristics(staminaComputer, characteristicsSettings);
            }
        }

        /// <summary>
        /// CanBuyCharacter is checked before BuyCharacter, and the card switches to the unlocked
        /// layout only after the purchase call. On refusal, nothing changes except the error sound.
        /// </summary>
        public void OnPlayerPurchaseClicked() {
            Saves.GameSavesManager gameSavesManager = Singleton<UnityCustom.Saves.IGameSavesManager>.Instance as Saves.GameSavesManager;
            if (gameSavesManager.CanBuyCharacter(m_characterRuntimeData.CharacterData)) {
                gameSavesManager.BuyCharacter(m_characterRuntimeData);

                OnCharacterUnlocked();

                UnityCustom.Sounds.UISounds.UISoundPlayer.PlayClickSoundOk(0);
            }
            else {
                UnityCustom.Sounds.UISounds.UISoundPlayer.PlayClickSoundError(0);
            }
        }


        public DatabaseManagement.CharacterRuntimeData CharacterRuntimeData { get { return m_characterRuntimeData; } }
        public bool IsUnlocked { get { return m_isUnlocked; } }
    }
}
