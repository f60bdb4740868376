// The stand-in's Instantiate (part of the player loop): clones an object with its children and
// components, copying the serialized fields and pointing references inside the clone at the clone.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Engine
	{
		internal static Object Clone(Object original)
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			Component component = original as Component;
			GameObject go = component != null ? component.m_gameObject : original as GameObject;
			if (go == null)
			{
				Object copy = (Object)SerializedFields.NewInstance(original.GetType());
				SerializedFields.CopyFields(original, copy, new Dictionary<Object, Object>());
				copy.name = original.name + "(Clone)";
				return copy;
			}

			Dictionary<Object, Object> remap = new Dictionary<Object, Object>();
			GameObject clone = CloneHierarchy(go, remap);
			clone.name = go.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in new List<KeyValuePair<Object, Object>>(remap))
				if (pair.Key is Component)
					SerializedFields.CopyFields(pair.Key, pair.Value, remap);

			List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
			CollectBehaviours(clone, behaviours);
			s_behaviours.AddRange(behaviours);
			foreach (MonoBehaviour mb in behaviours)
				Refresh(mb);
			return component != null ? remap[component] : clone;
		}

		private static GameObject CloneHierarchy(GameObject source, Dictionary<Object, Object> remap)
		{
			GameObject clone = new GameObject(source.name);
			clone.m_activeSelf = source.m_activeSelf;
			clone.layer = source.layer;
			if (source.m_transform is RectTransform)
				clone.AddComponent(typeof(RectTransform));
			remap[source] = clone;
			remap[source.m_transform] = clone.m_transform;
			for (int i = 1; i < source.m_components.Count; i++)
			{
				Component c = source.m_components[i];
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.m_gameObject = clone;
				if (c is Behaviour)
					((Behaviour)copy).m_enabled = ((Behaviour)c).m_enabled;
				clone.m_components.Add(copy);
				remap[c] = copy;
			}
			foreach (Transform child in source.m_transform.m_children)
			{
				GameObject childClone = CloneHierarchy(child.m_gameObject, remap);
				childClone.m_transform.m_parent = clone.m_transform;
				clone.m_transform.m_children.Add(childClone.m_transform);
			}
			return clone;
		}
	}
}
