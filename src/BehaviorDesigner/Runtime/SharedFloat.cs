/*
 * Shares a float between behaviour-tree tasks, bypassing boxing on reads and writes.
 */
using System;
namespace BehaviorDesigner.Runtime {
	[Serializable]
	public class SharedFloat : SharedVariable<float>
	{
		public float NoBoxingValue { 
			get { 
				return mValue;
			} 
			set { 
				mValue = value;
			} 
		}

		/// <summary>
		/// Assigns through Value, whereas the vector conversions write mValue directly.
		/// </summary>
		public static implicit operator SharedFloat(float value) { return new SharedFloat { Value = value }; }
	}
}
