/*
 * ScriptableObject asset, creatable from the asset menu, that exposes read-only settings for money
 * displays: three text colors for weak, strong and lost money, and two integer icon states for a
 * toggle image.
 */
using UnityEngine;

namespace LanvaNix.UI.Common.MoneyUI
{
	[CreateAssetMenu (fileName = "moneyUISettings", menuName = "LanvaNix/UI/Common/Money UI Settings")]
	public class MoneyUISettings : ScriptableObject
	{
		[SerializeField]
		[Header ("Money text colors")]
		private Color m_weakMoneyTextColor;
		[SerializeField]
		private Color m_strongMoneyTextColor;
		[SerializeField]
		private Color m_lostMoneyTextColor;

		[SerializeField]
		[Header ("Toggle image states")]
		private int m_defaultIconState;
		/// <summary>
		/// The lost-money state defaults to 1 while the default state defaults to 0, so the two
		/// differ unless the asset sets them otherwise.
		/// </summary>
		[SerializeField]
		private int m_lostMoneyIconState = 1;

		public Color WeakMoneyTextColor
		{
			get
			{
				return m_weakMoneyTextColor;
			}
		}

		public Color StrongMoneyTextColor
		{
			get
			{
				return m_strongMoneyTextColor;
			}
		}

		public Color LostMoneyTextColor
		{
			get
			{
				return m_lostMoneyTextColor;
			}
		}

		public int DefaultIconState
		{
			get
			{
				return m_defaultIconState;
			}
		}

		public int LostMoneyIconState
		{
			get
			{
				return m_lostMoneyIconState;
			}
		}
	}
}
