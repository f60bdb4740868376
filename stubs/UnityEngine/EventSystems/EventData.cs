// Stand-in for UnityEngine.EventSystems.BaseEventData and PointerEventData (the data the engine
// passes to UI handlers): plain settable values; a null event system is allowed, so a test or the
// host can build one to call a handler directly.
namespace UnityEngine.EventSystems
{
	public partial class BaseEventData
	{
		private readonly EventSystem m_EventSystem;

		public BaseEventData(EventSystem eventSystem) { m_EventSystem = eventSystem; }
	}

	public partial class PointerEventData : BaseEventData
	{
		public enum InputButton
		{
			Left = 0,
			Right = 1,
			Middle = 2
		}

		public PointerEventData(EventSystem eventSystem) : base(eventSystem)
		{
			button = InputButton.Left;
			clickCount = 0;
		}

		public int pointerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 pressPosition { get; set; }
		public Vector2 delta { get; set; }
		public InputButton button { get; set; }
		public int clickCount { get; set; }
		public float clickTime { get; set; }
		public bool dragging { get; set; }
		public GameObject pointerEnter { get; set; }
		public GameObject pointerPress { get; set; }

		public override string ToString()
		{
			return "PointerEventData(id " + pointerId + ", position " + position + ", button " + button + ")";
		}
	}
}
