// Stand-in for UnityEngine.GameObject (the engine's scene object): a transform, components and
// an active state; the lifecycle messages are run by the stand-in's Engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed partial class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal Transform m_transform;
		internal bool m_activeSelf = true;
		internal bool m_dontDestroyOnLoad;
		/// <summary>True for an asset (a prefab loaded from Resources): it lives outside the scene.</summary>
		internal bool m_isAsset;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, false) { }

		internal GameObject(string name, bool isAsset)
		{
			this.name = name;
			m_isAsset = isAsset;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			if (!isAsset)
				Engine.Register(this);
		}

		public Transform transform { get { return m_transform; } }

		public GameObject gameObject { get { return this; } }

		/// <summary>
		/// Any value is stored, unlike Unity, which rejects layers outside 0 to 31 with an error.
		/// </summary>
		public int layer { get; set; }

		public bool activeSelf { get { return m_activeSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				if (!m_activeSelf) return false;
				Transform parent = m_transform.parent;
				return parent == null || parent.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			bool wasActive = activeInHierarchy;
			m_activeSelf = value;
			Engine.OnActiveChanged(this, wasActive);
		}

		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(RectTransform))
			{
				if (!(m_transform is RectTransform))
				{
					RectTransform rect = new RectTransform();
					rect.m_gameObject = this;
					rect.TakeHierarchyOf(m_transform);
					m_components[0] = rect;
					m_transform = rect;
				}
				return m_transform;
			}
			// Unlike Unity, RequireComponent attributes are ignored here, so required components
			// are not added first.
			Component c = (Component)Activator.CreateInstance(componentType, true);
			SerializedFields.FillNulls(c);
			c.m_gameObject = this;
			m_components.Add(c);
			Engine.OnComponentAdded(c);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
				if (!c.m_destroyed && type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		/// <summary>
		/// Unlike Unity's default, which skips inactive GameObjects, this walk checks inactive ones
		/// too.
		/// </summary>
		public T GetComponentInParent<T>()
		{
			for (Transform t = m_transform; t != null; t = t.parent)
			{
				Component c = t.gameObject.GetComponent(typeof(T));
				if (c != null) return (T)(object)c;
			}
			return default(T);
		}
	}
}
