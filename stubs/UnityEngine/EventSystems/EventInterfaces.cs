// Stand-in for the handler interfaces of UnityEngine.EventSystems (what a UI component implements
// to receive pointer and drag events): markers only, as the stand-in sends no such events and
// nothing calls the handlers through them.
namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }

	public interface IPointerEnterHandler : IEventSystemHandler { }

	public interface IPointerExitHandler : IEventSystemHandler { }

	public interface IPointerDownHandler : IEventSystemHandler { }

	public interface IPointerUpHandler : IEventSystemHandler { }

	public interface IPointerClickHandler : IEventSystemHandler { }

	public interface IBeginDragHandler : IEventSystemHandler { }

	public interface IDragHandler : IEventSystemHandler { }

	public interface IEndDragHandler : IEventSystemHandler { }
}
