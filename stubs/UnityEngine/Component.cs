// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour (the engine's script base
// classes): the owner object, enabling, coroutines; their messages are sent by the stand-in's Engine.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject { get { return m_gameObject; } }

		public Transform transform { get { return m_gameObject.m_transform; } }

		public override string name
		{
			get { return m_gameObject != null ? m_gameObject.name : base.name; }
			set { if (m_gameObject != null) m_gameObject.name = value; else base.name = value; }
		}

		public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }

		public T GetComponentInParent<T>() { return m_gameObject.GetComponentInParent<T>(); }
	}

	public partial class Behaviour : Component
	{
		internal bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				Engine.OnEnabledChanged(this);
			}
		}

		public bool isActiveAndEnabled { get { return m_enabled && m_gameObject != null && m_gameObject.activeInHierarchy; } }
	}

	public partial class MonoBehaviour : Behaviour
	{
		internal readonly List<Coroutine> m_coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine(this, routine);
			m_coroutines.Add(coroutine);
			// The engine runs a coroutine up to its first yield at once.
			coroutine.MoveNext();
			return coroutine;
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine == null) return;
			routine.Stop();
			m_coroutines.Remove(routine);
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in m_coroutines.ToArray())
				c.Stop();
			m_coroutines.Clear();
		}
	}
}
