// Stand-in for UnityEngine.CanvasRenderer (the engine's renderer of a UI graphic): the culled flag
// is held; nothing is drawn.
namespace UnityEngine
{
	public sealed partial class CanvasRenderer : Component
	{
		private bool m_Cull;

		public bool cull { get { return m_Cull; } set { m_Cull = value; } }
	}
}
