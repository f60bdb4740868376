// Stand-in for UnityEngine.UI.Selectable (the engine's base of interactive UI elements): the
// interactable flag and target graphic are held; a CanvasGroup above it that is not interactable
// makes it not interactable too.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public partial class Selectable : UIBehaviour
	{
		[SerializeField] private bool m_Interactable = true;
		[SerializeField] private Graphic m_TargetGraphic;

		protected Selectable() { }

		public bool interactable
		{
			get { return m_Interactable; }
			set { m_Interactable = value; }
		}

		/// <summary>Interactable itself and not blocked by a CanvasGroup on its object or above.</summary>
		public virtual bool IsInteractable()
		{
			if (!m_Interactable) return false;
			for (Transform t = transform; t != null; t = t.parent)
			{
				CanvasGroup group = t.gameObject.GetComponent<CanvasGroup>();
				if (group != null && group.enabled && !group.interactable) return false;
			}
			return true;
		}
	}
}
