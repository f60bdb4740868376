/*
 * Shows one progress bar for whichever of a linked character's shoot or charge actions is under
 * way, polled through UpdateActionBars no more often than m_updateFreq allows. Init must run
 * first: it links the character, stores reciprocal max times in the first two settings entries and
 * hides the bar. While idle, each poll looks for a new action in the character's commands. Once
 * one starts, Display sets the sprite and tint from the matching settings entry, and later polls
 * fill the slider as elapsed time over max time until the command stops, when Hide returns the bar
 * to idle.
 */
using UnityEngine;
using UnityEngine.UI;
using LanvaNix.Gameplay.Characters;
using System;
using UnityCustom;
namespace LanvaNix.UI.InGame.InGameCanvas
{
    public class CharacterActionBar : MonoBehaviour
    {
        /// <summary>
        /// The non-negative values double as indices into m_characterActionsSettings, so SHOOT
        /// reads entry 0 and CHARGE entry 1, the same order Init fills them in; NO_ACTION (-1)
        /// marks the idle state.
        /// </summary>
        public enum BaseActions : int
        {
            NO_ACTION = -1,
            SHOOT,
            CHARGE,
        }

        [SerializeField]
        private CanvasGroup m_canvasGroup = null;

        [Header("UI")]
        [SerializeField]
        private Image m_actionImage = null;
        [SerializeField]
        private Image[] m_tintedImages = null;
        [SerializeField]
        private Slider m_slider = null;

        [Header("Character actions")]
        [SerializeField]
        private CharacterActionSettings[] m_characterActionsSettings = null;

        [SerializeField]
        [Header("General")]
        private float m_updateFreq = 0.1f;

        [NonSerialized]
        private float m_lastUpdateTime = 0f;
        [NonSerialized]
        private Character m_linkedCharacter = null;
        [NonSerialized]
        private int m_onGoingActionIDx = -1;

        #region Init / uninit
        public void Init(Character character)
        {
            m_linkedCharacter = character;
            // Storing the reciprocal lets each update multiply instead of divide: a MaxShootTime
            // of 2 stores 0.5, so a ShootTime of 1 sets the slider to 0.5. The settings array
            // needs at least two entries.
            m_characterActionsSettings[0].InverseMaxTime = 1f / m_linkedCharacter.MaxShootTime;
            m_characterActionsSettings[1].InverseMaxTime = 1f / m_linkedCharacter.MaxChargeTime;

            m_onGoingActionIDx = -1;
            Hide();
        }
        #endregion

        public void UpdateActionBars()
        {
            // With m_updateFreq at 0.1, a call made 0.05 s after the last poll does nothing; a
            // call made 0.15 s after it polls.
            if (m_updateFreq < 0f || Time.time - m_lastUpdateTime > m_updateFreq)
            {
                switch (m_onGoingActionIDx)
                {
                    case (int)BaseActions.NO_ACTION:
                        {
                            CheckNewAction();
                            break;
                        }

                    case (int)BaseActions.SHOOT:
                        {
                            UpdateShoot();
                            break;
                        }

                    case (int)BaseActions.CHARGE:
                        {
                            UpdateCharge();
                            break;
                        }
                }
                // The timestamp is refreshed even when an idle poll found no new action, so the
                // next check waits a full interval.
                m_lastUpdateTime = Time.time;
            }
        }

        public void Hide()
        {
            m_canvasGroup.alpha = 0f;
            // Resetting the index sends the next poll to CheckNewAction.
            m_onGoingActionIDx = -1;
        }

        private void Display(int actionIdx)
        {
            m_canvasGroup.alpha = 1f;
            m_onGoingActionIDx = actionIdx;
            // The index must be set before it is used to read the sprite and color from the
            // settings array.
            m_actionImage.sprite = m_characterActionsSettings[m_onGoingActionIDx].ActionSprite;

            Color actionColor = m_characterActionsSettings[m_onGoingActionIDx].ActionColor;
            // Every tinted image takes the action's color.
            for (int i = m_tintedImages.Length - 1; i > -1; --i)
            {
                m_tintedImages[i].color = actionColor;
            }
        }

        private void CheckNewAction()
        {
            LanvaNix.Gameplay.Characters.CharacterControllers.CharacterCommands commands = m_linkedCharacter.CharacterCommands;
            // Shoot is tested first, so if both commands are set, the shoot bar is shown. Each
            // branch updates right away so the slider shows the current progress instead of its
            // previous value.
            if (commands.WantsToShoot)
            {
                Display((int)BaseActions.SHOOT);
                UpdateShoot();
            }
            else if (commands.WantsToCharge)
            {
                Display((int)BaseActions.CHARGE);
                UpdateCharge();
            }
        }

        private void UpdateShoot()
        {
            LanvaNix.Gameplay.Characters.CharacterControllers.CharacterCommands commands = m_linkedCharacter.CharacterCommands;
            if (commands.WantsToShoot)
            {
                // Elapsed shoot time times the stored reciprocal gives the fraction of the max
                // shoot time, e.g. 1.5 s of a 3 s max gives 0.5.
                m_slider.value = commands.ShootTime * m_characterActionsSettings[m_onGoingActionIDx].InverseMaxTime;
            }
            else
            {
                // Once the shoot command stops, the bar hides and the next poll looks for a new
                // action.
                Hide();
            }
        }

        private void UpdateCharge()
        {
            LanvaNix.Gameplay.Characters.CharacterControllers.CharacterCommands commands = m_linkedCharacter.CharacterCommands;
            if (commands.WantsToCharge)
            {
                // Same fraction as for shooting, using the charge time and the charge entry's
                // reciprocal.
                m_slider.value = commands.ChargeTime * m_characterActionsSettings[m_onGoingActionIDx].InverseMaxTime;
            }
            else
            {
                Hide();
            }
        }

        /// <summary>
        /// Sprite and color come from the inspector. The reciprocal max time is not serialized, so
        /// it stays 0 until Init sets it.
        /// </summary>
        [Serializable]
        public class CharacterActionSettings
        {
            [SerializeField]
            private Sprite m_actionSprite = null;
            [SerializeField]
            private Color m_actionColor;

            [NonSerialized]
            private float m_inverseMaxTime;

            public Sprite ActionSprite
            {
                get
                {
                    return m_actionSprite;
                }
            }

            public Color ActionColor
            {
                get
                {
                    return m_actionColor;
                }
            }

            public float InverseMaxTime
            {
                get
                {
                    return m_inverseMaxTime;
                }

                set
                {
                    m_inverseMaxTime = value;
                }
            }
        }
    }
}
