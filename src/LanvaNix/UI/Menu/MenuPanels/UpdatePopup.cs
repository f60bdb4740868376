/*
 * Shows a popup about an update. Each display sends an analytics event. On the first display only,
 * it waits one frame and turns literal "\n" sequences in the localized description into real line
 * breaks.
 */
using Coroutine = System.Collections.IEnumerator;
using LanvaNix.GameManagement;
using LanvaNix.MenuManagement;
using UnityCustom.CustomAnalytics;
using UnityCustom.CustomUI;
using UnityCustom.Localization;
using UnityCustom.Saves;
using UnityCustom.Sounds.UISounds;
using Callback = System.Action;
using System.Collections.Generic;
using UnityEngine;

namespace LanvaNix.UI.Menu.MenuPanels
{
    public class UpdatePopup : BaseCanvas
    {
        [SerializeField] [Header("Update")] LocalizedUIText m_updateDescText = null;

        /// <summary>
        /// Set on the first display, so the text replacement runs once per instance.
        /// </summary>
        bool m_wasDiplayed = false;

        protected override void OnDisplay(int displayType)
        {
            base.OnDisplay(displayType);
            AnalyticsManager.SendEvent("Update Popup");

            if (!m_wasDiplayed)
            {
                m_wasDiplayed = true;
                StartCoroutine(RefreshTextDelayed());
            }
        }

        Coroutine RefreshTextDelayed()
        {
            // Waits one frame, so the replacement runs after OnDisplay returns rather than inside
            // it.
            yield return null;
            // Replaces the two-character sequence of backslash and n with a newline. Text without
            // that sequence is left unchanged.
            m_updateDescText.Text.text = m_updateDescText.Text.text.Replace("\\n", "\n");
        }

        public override bool CanHideOnBack()
        {
            return true;
        }
        public override bool MustAddToNavigationList()
        {
            return true;
        }
        public override bool IsPopup()
        {
            return true;
        }

        /// <summary>
        /// The popup stays visible when another panel is displayed over it.
        /// </summary>
        public override bool HideOnNewPanelDisplayed()
        {
            return false;
        }

        public void OnBackClicked()
        {
            MenuSceneManager menuSceneManager = Singleton<MenuSceneManager>.Instance;

            if (menuSceneManager.OnPanelBack())
            {
                UISoundPlayer.PlayClickSoundOk();
            }
            else
            {
                UISoundPlayer.PlayClickSoundError();
            }
        }
    }
}
