// Stand-in for Unity's coroutine types (engine not available here): YieldInstruction, WaitForSeconds (scaled time),
// WaitForEndOfFrame, AsyncOperation (done at once: nothing loads in the background here) and Coroutine, which
// steps its IEnumerator when what it yielded is over. A yielded IEnumerator or Coroutine is waited for.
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

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public class AsyncOperation : YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal enum Wait
		{
			Frame,
			Time,
			EndOfFrame,
			Routine
		}

		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal bool done;
		Wait wait;
		float resumeAt;
		int yieldFrame;
		Coroutine waitingOn;
		readonly List<Coroutine> waiters = new List<Coroutine>();

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}

		// Runs the routine to its next yield and notes what that waits for; an exception ends it (logged).
		internal void Step()
		{
			while (!done)
			{
				bool more;
				try
				{
					more = routine.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogError(e);
					more = false;
				}
				if (done)
					return;
				if (!more)
				{
					Finish();
					return;
				}
				object y = routine.Current;
				yieldFrame = PlayerLoop.frameCount;
				wait = Wait.Frame;
				waitingOn = null;
				if (y is WaitForSeconds)
				{
					wait = Wait.Time;
					resumeAt = Time.time + ((WaitForSeconds)y).seconds;
				}
				else if (y is WaitForEndOfFrame)
					wait = Wait.EndOfFrame;
				else if (y is IEnumerator)
					y = PlayerLoop.StartCoroutine(owner, (IEnumerator)y);
				if (y is Coroutine)
				{
					Coroutine child = (Coroutine)y;
					if (child.done)
						continue;
					wait = Wait.Routine;
					waitingOn = child;
					child.waiters.Add(this);
				}
				return;
			}
		}

		void Finish()
		{
			done = true;
			foreach (Coroutine w in waiters.ToArray())
			{
				if (!w.done && w.waitingOn == this)
					w.Step();
			}
			waiters.Clear();
		}

		// A yield null or a wait for seconds resumes from the next frame on; end-of-frame waits in the last phase.
		internal bool Ready(bool endOfFrame)
		{
			if (endOfFrame)
				return wait == Wait.EndOfFrame;
			return (wait == Wait.Frame || (wait == Wait.Time && Time.time >= resumeAt)) && yieldFrame < PlayerLoop.frameCount;
		}
	}
}
