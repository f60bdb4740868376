/*
 * Serializable text set for the confirmation popup, identified by SettingsId, and an asset holding
 * a list of these sets that code looks up by id.
 */
using System;

using UnityEngine;

using UnityCustom.Localization;

namespace UnityCustom.CustomUI.GenericCanvas.Confirmation
{
	[Serializable]
	public class ConfirmationCanvasSettings
	{
		[Header("General")]
		[SerializeField] private int	m_settingsId	= 0;

		/// <summary>
		/// ConfirmationCanvas passes each of these ids to LocalizedUIText.ForceRefreshText.
		/// </summary>
		[Header("Texts")]
		[StringID]
		[SerializeField] private int	m_titleId		= 0;
		[StringID]
		[SerializeField] private int	m_mainTextId	= 0;
		[StringID]
		[SerializeField] private int	m_validateTextId= 0;
		[StringID]
		[SerializeField] private int	m_cancelTextId	= 0;

		public int	TitleId			{ get { return m_titleId; } }
		public int	MainTextId		{ get { return m_mainTextId; } }
		public int	ValidateTextId	{ get { return m_validateTextId; } }
		public int	CancelTextId	{ get { return m_cancelTextId; } }
		public int	SettingsId		{ get { return m_settingsId; } }
	}

	[CreateAssetMenu(fileName = "ConfirmationCanvasSettingsContainer", menuName = "UnityCustom/UI/Confirmation canvas settings container")]
	public class ConfirmationCanvasSettingsContainer : ScriptableObject
	{
		[SerializeField] private ConfirmationCanvasSettings[]	m_confirmationSettings = null;

		/// <summary>
		/// Scans from the end, so with a repeated SettingsId the last entry wins. Returns null when
		/// none matches, which ConfirmationCanvas.PrepareToDisplay treats as keeping its current
		/// texts.
		/// </summary>
		public ConfirmationCanvasSettings GetConfirmationCanvasSettings(int settingsId)
		{
			for(int i = m_confirmationSettings.Length - 1; i > -1; i--)
			{
				if(m_confirmationSettings[i].SettingsId == settingsId)
					return m_confirmationSettings[i];
			}

			return null;
		}
	}
}
