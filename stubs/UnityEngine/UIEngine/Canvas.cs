// Stand-in for UnityEngine.Canvas (the engine's root of a drawn UI): enabling and its camera are
// held; nothing is drawn.
namespace UnityEngine
{
	public sealed partial class Canvas : Behaviour
	{
		private Camera m_WorldCamera;

		public Camera worldCamera { get { return m_WorldCamera; } set { m_WorldCamera = value; } }
	}
}
