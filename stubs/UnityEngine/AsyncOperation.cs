// Stand-in for UnityEngine.AsyncOperation and ResourceRequest (the engine's background loads):
// the work is done by the stand-in's Engine at the start of a later frame.
namespace UnityEngine
{
	public partial class AsyncOperation : YieldInstruction
	{
		private bool m_allowSceneActivation = true;
		internal System.Action m_work;
		internal bool m_done;

		public bool isDone { get { return m_done; } }

		public float progress { get { return m_done ? 1f : (m_allowSceneActivation ? 0f : 0.9f); } }

		public bool allowSceneActivation
		{
			get { return m_allowSceneActivation; }
			set { m_allowSceneActivation = value; }
		}

		internal AsyncOperation(System.Action work)
		{
			m_work = work;
			Engine.Schedule(this);
		}

		/// <summary>Runs the load once the operation may complete.</summary>
		internal bool TryComplete()
		{
			if (m_done || !m_allowSceneActivation) return m_done;
			m_done = true;
			if (m_work != null) m_work();
			return true;
		}
	}

	public partial class ResourceRequest : AsyncOperation
	{
		internal Object m_asset;

		internal ResourceRequest(System.Func<Object> load) : base(null)
		{
			m_work = () => m_asset = load();
		}

		public Object asset { get { return m_asset; } }
	}
}
