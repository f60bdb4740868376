// Stand-in for UnityEngine.EventSystems.BaseEventData and PointerEventData (the data the engine
// passes to UI handlers): plain settable values; a null event system is allowed, so a test or the
// host can build one to call a handler directly.
namespace UnityEngine.EventSystems
{
	public partial class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) { }
	}

	public partial class PointerEventData : BaseEventData
	{
		public enum InputButton
		{
			Left = 0
		}

		public PointerEventData(EventSystem eventSystem) : base(eventSystem)
		{
			button = InputButton.Left;
			clickCount = 0;
		}

		public int pointerId { get; set; }
		public Vector2 position { get; set; }
		public InputButton button { get; set; }
		public int clickCount { get; set; }

		public override string ToString()
		{
			return "PointerEventData(id " + pointerId + ", position " + position + ", button " + button + ")";
		}
	}
}
