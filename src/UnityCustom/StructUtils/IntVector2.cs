/*
 * Serializable pair of integer coordinates with private serialized fields behind read-write X and
 * Y properties.
 */
using UnityEngine;

namespace UnityCustom.StructUtils
{
	[System.Serializable]
	public struct IntVector2
	{
		[SerializeField]
		private int m_x;
		
		[SerializeField]
		private int m_y;

		public IntVector2(int x, int y)
		{
			m_x = x;
			m_y = y;
		}
		
		public int X 
		{
			get { return m_x; }
			set{ m_x = value; }
		}

		public int Y 
		{
			get { return m_y; }
			set{ m_y = value; }
		}
	}
}
