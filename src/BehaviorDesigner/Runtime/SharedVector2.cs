/*
 * Shares a Vector2 between tree tasks, read and written straight through the inherited mValue.
 */
using System;
using UnityEngine;
namespace BehaviorDesigner.Runtime {
	[Serializable]
	public class SharedVector2 : SharedVariable<Vector2>
	{
		public Vector2 NoBoxingValue { 
			get { 
				return mValue;
			} 
			set { 
				mValue = value; 
			} 
		}

		/// <summary>
		/// Each conversion allocates a new instance.
		/// </summary>
		public static implicit operator SharedVector2(Vector2 value) { return new SharedVector2 { mValue = value }; }
	}
}
