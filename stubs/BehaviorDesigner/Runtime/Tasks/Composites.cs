// Stand-in for Behavior Designer's composite and decorator tasks that a tree's data is built from
// (BehaviorDesigner.Runtime.Tasks.ParentTask, Composite, Sequence, Selector, Decorator,
// AbortType). Plain behaviour-tree semantics: a composite resumes its running child on the next
// tick; with a conditional abort it first re-checks the conditions it already ran (Self: its own
// earlier children; LowerPriority: the conditions of an earlier sibling composite, checked by the
// parent) and, when one now answers otherwise, ends the running branch and goes back there.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
	public enum AbortType
	{
		None,
		Self,
		LowerPriority,
		Both
	}

	[Serializable]
	public class ParentTask : Task
	{
		[SerializeField]
		protected List<Task> m_children = new List<Task>();

		/// <summary>Index of the child being run.</summary>
		[NonSerialized] protected int m_currentChild;

		public List<Task> Children { get { return m_children; } }

		public override void OnStart()
		{
			m_currentChild = 0;
			foreach (Task child in m_children)
				child.m_status = TaskStatus.Inactive;
		}

		internal override void Abort()
		{
			if (!m_isRunning) return;
			if (m_currentChild < m_children.Count)
				m_children[m_currentChild].Abort();
			base.Abort();
		}

		internal override void Awake()
		{
			base.Awake();
			foreach (Task child in m_children)
				child.Awake();
		}

		/// <summary>A condition, or a decorator over one: what a conditional abort checks again.</summary>
		protected static bool IsCondition(Task task)
		{
			if (task is Conditional) return true;
			Decorator decorator = task as Decorator;
			return decorator != null && decorator.Children.Count == 1 && IsCondition(decorator.Children[0]);
		}
	}

	[Serializable]
	public class Composite : ParentTask
	{
		[SerializeField]
		protected AbortType m_abortType = AbortType.None;

		/// <summary>The answer of the current child already known from a re-check (Inactive: none).</summary>
		[NonSerialized] private TaskStatus m_pendingStatus = TaskStatus.Inactive;

		public override void OnStart()
		{
			base.OnStart();
			m_pendingStatus = TaskStatus.Inactive;
		}

		/// <summary>Runs the current child for this tick (or takes the answer a re-check just gave).</summary>
		protected TaskStatus TickCurrent()
		{
			TaskStatus pending = m_pendingStatus;
			m_pendingStatus = TaskStatus.Inactive;
			if (pending != TaskStatus.Inactive)
				return pending;
			return m_children[m_currentChild].Tick();
		}

		/// <summary>Checks again the conditions among the first count children that ran in this
		/// pass; true with the first that now answers otherwise (index, answer).</summary>
		private bool ConditionChanged(int count, out int index, out TaskStatus status)
		{
			for (int i = 0; i < count && i < m_children.Count; i++)
			{
				Task child = m_children[i];
				if (!IsCondition(child) || child.m_status == TaskStatus.Inactive) continue;
				TaskStatus before = child.m_status;
				status = child.Tick();
				if (status != before)
				{
					index = i;
					return true;
				}
			}
			index = -1;
			status = TaskStatus.Inactive;
			return false;
		}

		/// <summary>Goes back to child index, whose answer is already known.</summary>
		private void ResumeAt(int index, TaskStatus status)
		{
			for (int i = index + 1; i < m_children.Count; i++)
				m_children[i].m_status = TaskStatus.Inactive;
			m_isRunning = true;
			m_currentChild = index;
			m_pendingStatus = status;
		}

		/// <summary>Before resuming the running child: the checks of the conditional aborts.</summary>
		protected void CheckAborts()
		{
			if (m_pendingStatus != TaskStatus.Inactive || m_currentChild >= m_children.Count
				|| m_children[m_currentChild].m_status != TaskStatus.Running)
				return;
			int index;
			TaskStatus status;
			if ((m_abortType == AbortType.Self || m_abortType == AbortType.Both) && ConditionChanged(m_currentChild, out index, out status))
			{
				m_children[m_currentChild].Abort();
				ResumeAt(index, status);
				return;
			}
			for (int i = 0; i < m_currentChild; i++)
			{
				Composite earlier = m_children[i] as Composite;
				if (earlier == null || earlier.m_status == TaskStatus.Inactive) continue;
				if (earlier.m_abortType != AbortType.LowerPriority && earlier.m_abortType != AbortType.Both) continue;
				if (earlier.ConditionChanged(earlier.m_children.Count, out index, out status))
				{
					m_children[m_currentChild].Abort();
					for (int j = i; j < m_children.Count; j++)
						m_children[j].m_status = TaskStatus.Inactive;
					m_currentChild = i;
					earlier.ResumeAt(index, status);
					return;
				}
			}
		}
	}

	/// <summary>Runs its children in order until one fails: Failure then, Success when all succeed.</summary>
	[Serializable]
	public class Sequence : Composite
	{
		public override TaskStatus OnUpdate()
		{
			CheckAborts();
			while (m_currentChild < m_children.Count)
			{
				TaskStatus status = TickCurrent();
				if (status == TaskStatus.Running) return TaskStatus.Running;
				if (status == TaskStatus.Failure) return TaskStatus.Failure;
				m_currentChild++;
			}
			return TaskStatus.Success;
		}
	}

	/// <summary>Runs its children in order until one succeeds: Success then, Failure when all fail.</summary>
	[Serializable]
	public class Selector : Composite
	{
		public override TaskStatus OnUpdate()
		{
			CheckAborts();
			while (m_currentChild < m_children.Count)
			{
				TaskStatus status = TickCurrent();
				if (status == TaskStatus.Running) return TaskStatus.Running;
				if (status == TaskStatus.Success) return TaskStatus.Success;
				m_currentChild++;
			}
			return TaskStatus.Failure;
		}
	}

	/// <summary>A parent of one child that changes what the child answers.</summary>
	[Serializable]
	public class Decorator : ParentTask
	{
	}
}
