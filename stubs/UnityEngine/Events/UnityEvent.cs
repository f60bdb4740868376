// Stand-in for UnityEngine.Events.UnityEvent (the engine's serializable event): runtime listeners
// (AddListener, not copied by Instantiate) and the calls set up in the inspector
// (persistent calls, loaded with the prefab: a target object and the name of its method), run in
// that order by Invoke.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	[Serializable]
	public abstract partial class UnityEventBase
	{
		[SerializeField] private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
		[NonSerialized] private List<Delegate> m_Calls = new List<Delegate>();

		private List<Delegate> Calls
		{
			get
			{
				if (m_Calls == null) m_Calls = new List<Delegate>();
				return m_Calls;
			}
		}

		protected void AddCall(Delegate call)
		{
			if (call != null) Calls.Add(call);
		}

		/// <summary>Runs the persistent calls, then the runtime listeners (those added now run next time).</summary>
		protected void InvokeCalls(object[] args, Action<Delegate> invokeListener)
		{
			if (m_PersistentCalls != null)
				foreach (PersistentCall call in m_PersistentCalls.ToArray())
					if (call != null)
						call.Invoke(args);
			foreach (Delegate listener in Calls.ToArray())
				invokeListener(listener);
		}
	}

	[Serializable]
	public partial class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { AddCall(call); }
		public void Invoke() { InvokeCalls(new object[0], d => ((UnityAction)d)()); }
	}

	[Serializable]
	public partial class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { AddCall(call); }
		public void Invoke(T0 arg0) { InvokeCalls(new object[] { arg0 }, d => ((UnityAction<T0>)d)(arg0)); }
	}

	[Serializable]
	public partial class UnityEvent<T0, T1> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1> call) { AddCall(call); }
		public void Invoke(T0 arg0, T1 arg1) { InvokeCalls(new object[] { arg0, arg1 }, d => ((UnityAction<T0, T1>)d)(arg0, arg1)); }
	}
}
