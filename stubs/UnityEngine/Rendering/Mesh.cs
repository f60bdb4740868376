// Stand-in for UnityEngine.Mesh (the engine's geometry asset): holds its uvs. Nothing is drawn; a
// blank mesh is empty.
namespace UnityEngine
{
	public sealed partial class Mesh : Object
	{
		private Vector2[] m_uv = new Vector2[0];

		public Mesh() { }

		public Vector2[] uv
		{
			get { return (Vector2[])m_uv.Clone(); }
			set { m_uv = value != null ? (Vector2[])value.Clone() : new Vector2[0]; }
		}
	}
}
