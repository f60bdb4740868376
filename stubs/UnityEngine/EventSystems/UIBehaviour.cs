// Stand-in for UnityEngine.EventSystems.UIBehaviour (the engine's base of UI components): the
// lifecycle messages as protected virtual methods that UI scripts override.
namespace UnityEngine.EventSystems
{
	public abstract partial class UIBehaviour : MonoBehaviour
	{
		protected UIBehaviour() { }

		protected virtual void Awake() { }

		protected virtual void OnEnable() { }

		protected virtual void Start() { }

		protected virtual void OnDisable() { }

		protected virtual void OnDestroy() { }

		/// <summary>True while the component is enabled on an active object.</summary>
		public virtual bool IsActive() { return isActiveAndEnabled; }
	}
}
