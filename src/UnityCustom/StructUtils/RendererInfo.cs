/*
 * Pairs a renderer with its mesh filter and can strip materials or mesh.
 */
using UnityEngine;

namespace UnityCustom.StructUtils
{
	[System.Serializable]
	public struct RendererInfo
	{
		public Renderer m_renderer;
		public MeshFilter m_meshFilter;
		
		public RendererInfo(Renderer renderer, MeshFilter meshFilter)
		{
			m_renderer = renderer;
			m_meshFilter = meshFilter;
		}

		public void RemoveMaterials()
		{
			if(m_renderer != null)
			{
				// Keeps the slot count but nulls every slot, so three materials become three null
				// entries.
				m_renderer.sharedMaterials = new Material[m_renderer.sharedMaterials.Length];
			}
		}

		public void RemoveMesh()
		{
			// The mesh is cleared only when a renderer is also set.
			if(m_renderer != null && m_meshFilter != null)
			{
				m_meshFilter.sharedMesh = null;
			}
		}
	}
}
