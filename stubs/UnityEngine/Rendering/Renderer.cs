// Stand-in for UnityEngine.Renderer and its kinds (MeshRenderer, SkinnedMeshRenderer,
// SpriteRenderer, TrailRenderer): they hold their materials and settings; nothing is drawn.
// material gives this renderer's own copy, made on first use as in the engine.
namespace UnityEngine
{
	public partial class Renderer : Component
	{
		private bool m_enabled = true;
		private Material[] m_materials = new Material[0];
		[System.NonSerialized] private bool m_ownsMaterials;

		public bool enabled { get { return m_enabled; } set { m_enabled = value; } }

		public Material sharedMaterial
		{
			get { return m_materials.Length > 0 ? m_materials[0] : null; }
			set
			{
				if (m_materials.Length == 0) m_materials = new Material[1];
				else m_materials = (Material[])m_materials.Clone();
				m_materials[0] = value;
				m_ownsMaterials = false;
			}
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])m_materials.Clone(); }
			set { m_materials = value != null ? (Material[])value.Clone() : new Material[0]; m_ownsMaterials = false; }
		}

		public Material material
		{
			get { MakeOwnMaterials(); return m_materials.Length > 0 ? m_materials[0] : null; }
			set { sharedMaterial = value; }
		}

		private void MakeOwnMaterials()
		{
			if (m_ownsMaterials) return;
			m_ownsMaterials = true;
			Material[] own = new Material[m_materials.Length];
			for (int i = 0; i < own.Length; i++)
				if (m_materials[i] != null)
				{
					own[i] = new Material(m_materials[i]);
					own[i].name = m_materials[i].name + " (Instance)";
				}
			m_materials = own;
		}
	}

	public partial class MeshRenderer : Renderer { }

	public partial class SkinnedMeshRenderer : Renderer
	{
	}

	public partial class SpriteRenderer : Renderer
	{
		private Color m_color = new Color(1f, 1f, 1f, 1f);

		public Color color { get { return m_color; } set { m_color = value; } }
	}

	public partial class TrailRenderer : Renderer
	{
		/// <summary>Drops the trail's points (none are kept by the stand-in).</summary>
		public void Clear() { }
	}
}
