// Stand-in for Behavior Designer's Parallel composite and Repeater decorator (the built-in tasks a
// tree's data uses to run branches side by side and to run a branch again): plain semantics, as the
// stand-in's Sequence and Selector.
using System;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
	/// <summary>Runs all its children on each tick: Failure as soon as one fails (the others end),
	/// Success once every child has succeeded; a child that succeeded is not run again.</summary>
	[Serializable]
	public class Parallel : Composite
	{
		[NonSerialized] private TaskStatus[] m_childrenStatus;

		public override void OnStart()
		{
			base.OnStart();
			m_childrenStatus = new TaskStatus[m_children.Count];
		}

		public override TaskStatus OnUpdate()
		{
			bool running = false;
			for (int i = 0; i < m_children.Count; i++)
			{
				if (m_childrenStatus[i] == TaskStatus.Success) continue;
				TaskStatus status = m_children[i].Tick();
				m_childrenStatus[i] = status;
				if (status == TaskStatus.Failure)
				{
					AbortChildren();
					return TaskStatus.Failure;
				}
				if (status == TaskStatus.Running) running = true;
			}
			return running ? TaskStatus.Running : TaskStatus.Success;
		}

		internal override void Abort()
		{
			if (!m_isRunning) return;
			AbortChildren();
			m_isRunning = false;
			OnEnd();
		}

		private void AbortChildren()
		{
			foreach (Task child in m_children)
				child.Abort();
		}
	}

	/// <summary>Runs its child again each time the child ends (from the next tick): m_count times, or
	/// forever; with m_endOnFailure a failed run ends it with Failure.</summary>
	[Serializable]
	public class Repeater : Decorator
	{
		[SerializeField] private int m_count = 1;
		[SerializeField] private bool m_repeatForever = false;
		[SerializeField] private bool m_endOnFailure = false;

		[NonSerialized] private int m_executions;

		public override void OnStart()
		{
			base.OnStart();
			m_executions = 0;
		}

		public override TaskStatus OnUpdate()
		{
			if (m_children.Count == 0) return TaskStatus.Failure;
			TaskStatus status = m_children[0].Tick();
			if (status == TaskStatus.Running) return TaskStatus.Running;
			if (status == TaskStatus.Failure && m_endOnFailure) return TaskStatus.Failure;
			m_executions++;
			if (!m_repeatForever && m_executions >= m_count) return status;
			return TaskStatus.Running;
		}
	}
}
