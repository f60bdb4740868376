// Stand-in for the engine's persistent call of a UnityEvent (a listener set up in the inspector and
// saved with the scene or prefab): the target object, the name of its public method and, for a
// method that takes one value the event does not give, that value. In a prefab's JSON:
//   "m_OnClick": { "m_PersistentCalls": [ { "m_Target": "Panel", "m_MethodName": "OnBackClicked" } ] }
// A target that is a GameObject (a prefab path resolves to one) stands for the first of its
// components that has the method.
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
	[Serializable]
	public partial class PersistentCall
	{
		[SerializeField] private Object m_Target;
		[SerializeField] private string m_MethodName;
		// The fixed argument, for a method of one parameter that does not take the event's values.
		[SerializeField] private Object m_ObjectArgument;
		[SerializeField] private int m_IntArgument;
		[SerializeField] private float m_FloatArgument;
		[SerializeField] private string m_StringArgument;
		[SerializeField] private bool m_BoolArgument;

		public PersistentCall() { }

		/// <summary>Calls the method on the target (a destroyed or missing target is skipped, as the engine does).</summary>
		internal void Invoke(object[] eventArgs)
		{
			if (m_Target == null || string.IsNullOrEmpty(m_MethodName)) return;
			MethodInfo method = null;
			object[] args = null;
			object target = m_Target;
			bool bound = Bind(target, eventArgs, out method, out args);
			GameObject go = m_Target as GameObject;
			if (!bound && go != null)
				foreach (Component c in go.m_components.ToArray())
					if (!c.m_destroyed && Bind(c, eventArgs, out method, out args))
					{
						target = c;
						bound = true;
						break;
					}
			if (!bound)
			{
				Debug.LogWarning("No method " + m_MethodName + " on " + m_Target.GetType().Name + " for a persistent call.");
				return;
			}
			try
			{
				method.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}

		private bool Bind(object target, object[] eventArgs, out MethodInfo found, out object[] args)
		{
			found = null;
			args = null;
			MethodInfo[] methods = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public);
			// The event's own values first (a dynamic call), then no value, then the fixed one.
			foreach (MethodInfo m in methods)
				if (m.Name == m_MethodName && Accepts(m.GetParameters(), eventArgs))
				{
					found = m;
					args = eventArgs;
					return true;
				}
			foreach (MethodInfo m in methods)
			{
				if (m.Name != m_MethodName) continue;
				ParameterInfo[] parameters = m.GetParameters();
				if (parameters.Length == 0)
				{
					found = m;
					args = new object[0];
					return true;
				}
				if (parameters.Length == 1)
				{
					object value;
					if (TryFixedArgument(parameters[0].ParameterType, out value))
					{
						found = m;
						args = new[] { value };
						return true;
					}
				}
			}
			return false;
		}

		private static bool Accepts(ParameterInfo[] parameters, object[] values)
		{
			if (values.Length == 0 || parameters.Length != values.Length) return false;
			for (int i = 0; i < values.Length; i++)
			{
				Type type = parameters[i].ParameterType;
				if (values[i] == null ? type.IsValueType : !type.IsInstanceOfType(values[i])) return false;
			}
			return true;
		}

		private bool TryFixedArgument(Type type, out object value)
		{
			value = null;
			if (type == typeof(int)) value = m_IntArgument;
			else if (type == typeof(float)) value = m_FloatArgument;
			else if (type == typeof(string)) value = m_StringArgument;
			else if (type == typeof(bool)) value = m_BoolArgument;
			else if (typeof(Object).IsAssignableFrom(type)) value = m_ObjectArgument;
			else if (type.IsEnum) value = Enum.ToObject(type, m_IntArgument);
			else return false;
			return true;
		}
	}
}
