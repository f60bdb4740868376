/*
 * Poolable menu entry component with inspector-assigned localized title and subtitle texts and a
 * main icon.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityCustom.Localization;

namespace UnityCustom.CustomUI
{
	public class MenuUiItem : PoolableMonobehaviour
	{
		[UnityEngine.Header ("UI")]
		[SerializeField]
		private LocalizedUIText m_titleText;
		[SerializeField]
		private LocalizedUIText m_subtitleText;
		[SerializeField]
		private Image m_mainIcon;

		/// <summary>
		/// Empty override, so a reset leaves the texts and icon as they were.
		/// </summary>
		public override void ResetObject ()
		{
			
		}
	}
}
