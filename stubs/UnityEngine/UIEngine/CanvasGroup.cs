// Stand-in for UnityEngine.CanvasGroup (the engine's alpha and input switch for a UI subtree): the
// values are held; interactable is read by the Selectables below it.
namespace UnityEngine
{
	public sealed partial class CanvasGroup : Behaviour
	{
		private float m_Alpha = 1f;
		private bool m_Interactable = true;
		private bool m_BlocksRaycasts = true;

		public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }

		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }

		public bool blocksRaycasts { get { return m_BlocksRaycasts; } set { m_BlocksRaycasts = value; } }
	}
}
