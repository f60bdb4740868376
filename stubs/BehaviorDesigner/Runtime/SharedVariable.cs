// Stand-in for Behavior Designer's shared variables (BehaviorDesigner.Runtime.SharedVariable and
// SharedVariable<T>): a value that tasks of one tree read and write. A variable with a name is the
// tree's variable of that name (every task field carrying that name shares one instance); an
// unnamed one belongs to its task alone. Only what src/ and the stand-in's BehaviorTree use.
using System;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
	[Serializable]
	public class SharedVariable
	{
		/// <summary>The tree variable this field stands for; empty for a value of the task's own.</summary>
		[SerializeField]
		private string m_name = string.Empty;

		public string Name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		public virtual void SetValue(object value) { }

		/// <summary>A copy holding the same value (the tree gives every task and variable its own).</summary>
		internal SharedVariable Copy() { return (SharedVariable)MemberwiseClone(); }
	}

	[Serializable]
	public abstract class SharedVariable<T> : SharedVariable
	{
		[SerializeField]
		protected T mValue;

		public T Value
		{
			get { return mValue; }
			set { mValue = value; }
		}

		public override void SetValue(object value) { mValue = value == null ? default(T) : (T)value; }

		public override string ToString() { return mValue == null ? "null" : mValue.ToString(); }
	}
}
