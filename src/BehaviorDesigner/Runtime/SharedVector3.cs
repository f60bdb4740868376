/*
 * Shares a Vector3 between tree tasks, read and written straight through the inherited mValue.
 */
using System;
using UnityEngine;
namespace BehaviorDesigner.Runtime {
	[Serializable]
	public class SharedVector3 : SharedVariable<Vector3>
	{
		public Vector3 NoBoxingValue { 
			get { 
				return mValue;
			} 
			set { 
				mValue = value; 
			} 
		}

		/// <summary>
		/// Allocates a new instance per conversion and stores a copy of the struct.
		/// </summary>
		public static implicit operator SharedVector3(Vector3 value) { return new SharedVector3 { mValue = value }; }
	}
}
