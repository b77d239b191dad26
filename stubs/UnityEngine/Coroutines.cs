// Stand-in for Unity's coroutine and yield types (Coroutine, YieldInstruction, WaitForSeconds,
// WaitForEndOfFrame, WaitForSecondsRealtime, CustomYieldInstruction, AsyncOperation), run by the
// stand-in's frame loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current { get { return null; } }

		public bool MoveNext() { return keepWaiting; }

		public virtual void Reset() { }
	}

	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		readonly float until;

		public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }

		public override bool keepWaiting { get { return Time.realtimeSinceStartup < until; } }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation = true;
		public int priority;
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		object waitFor;
		float resumeAt;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}

		internal bool Holds(IEnumerator routine)
		{
			return routine != null && stack.Contains(routine);
		}

		// Whether the routine may go on at this point of the frame.
		internal bool Ready(bool endOfFrame)
		{
			// Only a destroyed owner ends the routine here; Unity also stops a coroutine when its
			// owner's GameObject is deactivated.
			if (Object.IsNull(owner))
			{
				done = true;
				return false;
			}
			if (waitFor is WaitForEndOfFrame)
			{
				return endOfFrame;
			}
			if (endOfFrame)
			{
				return false;
			}
			if (waitFor == null)
			{
				return true;
			}
			if (waitFor is WaitForSeconds)
			{
				return Time.time >= resumeAt;
			}
			if (waitFor is AsyncOperation)
			{
				return ((AsyncOperation)waitFor).isDone;
			}
			if (waitFor is Coroutine)
			{
				return ((Coroutine)waitFor).done;
			}
			if (waitFor is CustomYieldInstruction)
			{
				return !((CustomYieldInstruction)waitFor).keepWaiting;
			}
			return true;
		}

		internal void Run()
		{
			while (stack.Count > 0)
			{
				IEnumerator top = stack.Peek();
				if (!top.MoveNext())
				{
					stack.Pop();
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator && !(current is CustomYieldInstruction))
				{
					stack.Push((IEnumerator)current);
					continue;
				}
				waitFor = current;
				if (current is WaitForSeconds)
				{
					resumeAt = Time.time + ((WaitForSeconds)current).seconds;
				}
				return;
			}
			done = true;
		}
	}
}
