// Stand-in for UnityEngine.EventSystems.EventSystem (the engine's dispatcher of input to the UI):
// the current one. Nothing is dispatched: a tap is done by calling the
// handler of a component (OnPointerClick...) with a PointerEventData.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public partial class EventSystem : UIBehaviour
	{
		private static readonly List<EventSystem> s_systems = new List<EventSystem>();

		/// <summary>The first enabled event system (null when none is).</summary>
		public static EventSystem current
		{
			get { return s_systems.Count > 0 ? s_systems[0] : null; }
			set
			{
				s_systems.Remove(value);
				if (value != null) s_systems.Insert(0, value);
			}
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			if (!s_systems.Contains(this)) s_systems.Add(this);
		}

		protected override void OnDisable()
		{
			s_systems.Remove(this);
			base.OnDisable();
		}
	}
}
