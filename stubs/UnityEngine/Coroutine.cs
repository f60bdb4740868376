// Stand-in for UnityEngine.Coroutine and the engine's yield instructions: a coroutine is run by
// the stand-in's Engine frame loop, honouring null, WaitForSeconds, WaitForSecondsRealtime,
// WaitForEndOfFrame, nested IEnumerators, other coroutines and AsyncOperations.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class CustomYieldInstruction : IEnumerator
	{
		public virtual bool keepWaiting { get { return false; } }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}

	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		private readonly float m_until;
		public WaitForSecondsRealtime(float time) { m_until = Time.unscaledTime + time; }
		public override bool keepWaiting { get { return Time.unscaledTime < m_until; } }
	}

	public sealed partial class Coroutine : YieldInstruction
	{
		private enum Wait { NextFrame = 1, Seconds = 2, EndOfFrame = 3, Other = 4 }

		private readonly MonoBehaviour m_owner;
		private readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		private Wait m_wait;
		private int m_frame;
		private float m_until;
		private object m_waitedOn;

		internal bool m_finished;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			m_owner = owner;
			m_stack.Push(routine);
		}

		internal void Stop()
		{
			m_finished = true;
			m_stack.Clear();
		}

		/// <summary>True when the coroutine may go on in this phase of the frame.</summary>
		internal bool IsReady(bool endOfFrame)
		{
			if (m_finished) return false;
			switch (m_wait)
			{
				case Wait.NextFrame: return !endOfFrame && Time.frameCount > m_frame;
				case Wait.Seconds: return !endOfFrame && Time.time >= m_until;
				// A wait begun in an earlier frame also resumes in the next Update pass here,
				// whereas Unity resumes WaitForEndOfFrame only at the end of a frame.
				case Wait.EndOfFrame: return endOfFrame || Time.frameCount > m_frame;
				case Wait.Other:
					Coroutine other = m_waitedOn as Coroutine;
					if (other != null) return other.m_finished;
					AsyncOperation operation = m_waitedOn as AsyncOperation;
					return operation == null || operation.isDone;
				default: return true;
			}
		}

		/// <summary>Runs the coroutine up to its next yield.</summary>
		internal void MoveNext()
		{
			while (!m_finished && m_stack.Count > 0)
			{
				IEnumerator top = m_stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (System.Exception e)
				{
					Debug.LogException(e, m_owner);
					Finish();
					return;
				}
				if (!more)
				{
					m_stack.Pop();
					continue;
				}
				object current = top.Current;
				m_frame = Time.frameCount;
				if (current == null)
					m_wait = Wait.NextFrame;
				else if (current is WaitForSeconds)
				{
					m_wait = Wait.Seconds;
					m_until = Time.time + ((WaitForSeconds)current).m_seconds;
				}
				else if (current is WaitForEndOfFrame)
					m_wait = Wait.EndOfFrame;
				else if (current is IEnumerator)
				{
					m_stack.Push((IEnumerator)current);
					continue;
				}
				else if (current is Coroutine || current is AsyncOperation)
				{
					m_wait = Wait.Other;
					m_waitedOn = current;
					if (IsReady(false))
						continue;
				}
				else
					m_wait = Wait.NextFrame;
				return;
			}
			Finish();
		}

		private void Finish()
		{
			m_finished = true;
			m_owner.m_coroutines.Remove(this);
		}
	}
}
