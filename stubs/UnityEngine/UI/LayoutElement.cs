// Stand-in for UnityEngine.UI.LayoutElement (the engine's per-element layout settings): held only;
// no layout is run.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public partial class LayoutElement : UIBehaviour
	{
		[SerializeField] private bool m_IgnoreLayout;

		protected LayoutElement() { }

		/// <summary>True when the layout groups above leave this element out.</summary>
		public virtual bool ignoreLayout { get { return m_IgnoreLayout; } set { m_IgnoreLayout = value; } }
	}
}
