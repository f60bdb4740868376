// Stand-in for UnityEngine.StateMachineBehaviour (a script on an animator state): the callbacks the
// engine's state machine calls; the stand-in's Animator runs no state machine, so nothing calls them
// but the host and the tests.
namespace UnityEngine
{
	public abstract partial class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }

		public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }

		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}
}
