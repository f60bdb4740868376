/*
 * Popup canvas shown when an achievement step is unlocked. It fills its item widget from the given
 * achievement and step, then plays the unlock sound. Its overrides mark it as a popup that stays
 * visible when other panels open, is not added to navigation, and is not closed by the back
 * action. By default it survives scene loads.
 */
using UnityCustom.MetaGame.Achievements;
using UnityCustom.Sounds.UISounds;
using UnityCustom.CustomUI;
using UnityCustom.CustomUI.AchievementsUI;
using UnityEngine;

namespace LanvaNix.UI.Common.AchievementsUI
{
    public class AchievementUnlockedPopup : BaseCanvas
    {
        /// <summary>
        /// Pairs the unlocked achievement with the index of the step that was just validated, which
        /// is passed to the widget's Refresh.
        /// </summary>
        public struct UnlockedAchievementData
        {
            AchievementItem m_achievementItem;
            int m_validatedStep;

            public UnlockedAchievementData(AchievementItem achievementItem, int validatedStep)
            {
                m_achievementItem = achievementItem;
                m_validatedStep = validatedStep;
            }

            public AchievementItem AchievementItem
            {
                get { return m_achievementItem; }
            }

            public int ValidatedStep
            {
                get { return m_validatedStep; }
            }
        }

        [SerializeField, Header("Achievement Popup")]
        BaseAchievementItemPart m_itemPart;

        [SerializeField]
        bool m_dontDestroyOnLoad = true;

        private void Awake()
        {
            // Keeps the popup alive across scene changes, so an unlock can still be shown during
            // or after a load.
            if(m_dontDestroyOnLoad)
            {
                DontDestroyOnLoad(this.gameObject);
            }
        }

        public void PrepareToDisplay(UnlockedAchievementData unlockedAchievementData)
        {
            // Init must run before Refresh so the widget knows which achievement's steps to read.
            // The refresh is forced.
            m_itemPart.Init(unlockedAchievementData.AchievementItem);
            m_itemPart.Refresh(unlockedAchievementData.ValidatedStep, Singleton<IAchievementsManager>.Instance, true);

            // The sound plays even if the widget's Refresh returned false.
            UISoundPlayer.PlayAchievementSound((int)UISoundPlayer.AchievementSounds.UNLOCK);
        }

        public override bool HideOnNewPanelDisplayed()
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

        public override bool CanHideOnBack()
        {
            return false;
        }
    }
}
