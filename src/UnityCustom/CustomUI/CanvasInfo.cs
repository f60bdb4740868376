using System;
using UnityEngine;

namespace UnityCustom.CustomUI
{
	/// <summary>
	/// Serialized reference to a panel of type T (superseded by BasePanelInfo).
	/// </summary>
	[Serializable]
	public class CanvasInfo<T> where T : BaseCanvas
	{
		[SerializeField] private T m_canvas = null;

		public T Canvas
		{
			get { return m_canvas; }
		}
	}
}
