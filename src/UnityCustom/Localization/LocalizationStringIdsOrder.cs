/*
 * Asset holding the ordered list of string ids; LocalizationManager maps each id to its position
 * here, and that position indexes every container's string array.
 */
using System;
using UnityEngine;

namespace UnityCustom.Localization
{
	[CreateAssetMenu(fileName = "LocalizationStringIdsOrder", menuName = "Localization/String ids order")]
	public class LocalizationStringIdsOrder : ScriptableObject
	{
		#region Attributes & Properties

		[SerializeField]
		private int[] m_idsOrder;

		public int[] IdsOrder
		{
			get { return m_idsOrder; }
		}

		#endregion
	}
}
