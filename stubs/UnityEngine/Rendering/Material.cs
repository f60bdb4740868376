// Stand-in for UnityEngine.Material (the engine's shader settings asset): its shader, render queue
// and named properties (colors, textures) are held, nothing drawn; texture offsets are not kept.
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Material : Object
	{
		private Shader m_shader;
		private int m_renderQueue = -1;
		// Kept in a list of plain entries so that Instantiate copies them as the engine does.
		private List<Property> m_properties = new List<Property>();

		private enum Kind { Color, Texture = 2 }

		private struct Property
		{
			public int id;
			public Kind kind;
			public Color color;
			public Texture texture;
		}

		private static readonly int s_color = Shader.PropertyToID("_Color");
		private static readonly int s_mainTex = Shader.PropertyToID("_MainTex");

		/// <summary>Used by the stand-in's loader and by Instantiate.</summary>
		internal Material() { }

		public Material(Shader shader) { m_shader = shader; }

		public Material(Material source)
		{
			if (source == null) return;
			name = source.name;
			CopyPropertiesFromMaterial(source);
		}

		/// <summary>The queue the material is drawn in; -1 means its shader's (Geometry, 2000).</summary>
		public int renderQueue
		{
			get { return m_renderQueue < 0 ? 2000 : m_renderQueue; }
			set { m_renderQueue = value; }
		}

		public Color color { get { return GetColor(s_color); } set { SetColor(s_color, value); } }

		public Texture mainTexture { get { return GetTexture(s_mainTex); } set { SetTexture(s_mainTex, value); } }

		private void CopyPropertiesFromMaterial(Material source)
		{
			m_shader = source.m_shader;
			m_renderQueue = source.m_renderQueue;
			m_properties = new List<Property>(source.m_properties);
		}

		private int Find(int id, Kind kind) { return m_properties.FindIndex(p => p.id == id && p.kind == kind); }

		private bool TryGet(int id, Kind kind, out Property property)
		{
			int index = Find(id, kind);
			property = index >= 0 ? m_properties[index] : default(Property);
			return index >= 0;
		}

		private void Set(Property property)
		{
			int index = Find(property.id, property.kind);
			if (index >= 0) m_properties[index] = property;
			else m_properties.Add(property);
		}

		// ---- Colors ------------------------------------------------------------------------------
		public void SetColor(int nameID, Color value) { Set(new Property { id = nameID, kind = Kind.Color, color = value }); }

		public Color GetColor(int nameID)
		{
			Property p;
			return TryGet(nameID, Kind.Color, out p) ? p.color : new Color(1f, 1f, 1f, 1f);
		}

		// ---- Textures ----------------------------------------------------------------------------
		public void SetTexture(string name, Texture value) { SetTexture(Shader.PropertyToID(name), value); }
		public void SetTexture(int nameID, Texture value) { Set(new Property { id = nameID, kind = Kind.Texture, texture = value }); }

		public Texture GetTexture(int nameID)
		{
			Property p;
			return TryGet(nameID, Kind.Texture, out p) ? p.texture : null;
		}

		public void SetTextureOffset(string name, Vector2 value) { SetTextureOffset(Shader.PropertyToID(name), value); }
		public void SetTextureOffset(int nameID, Vector2 value) { }
	}
}
