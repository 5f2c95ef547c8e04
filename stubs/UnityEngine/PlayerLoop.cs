// Stand-in for the engine's frame loop (engine not available here; extra public API for the host and the tests):
// RunFrame runs one frame as Unity orders it - Start for scripts not yet started, FixedUpdate, Update, due Invokes,
// coroutines, LateUpdate, end-of-frame coroutines, then the Destroys that are due and a level unload asked for.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		internal sealed class InvokeEntry
		{
			internal MonoBehaviour owner;
			internal string name;
			internal MethodInfo method;
			internal float due;
			internal float rate;
			internal bool cancelled;
		}

		internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static bool inFrame;
		static bool unloadPending;
		static float fixedTime;

		public static int frameCount { get; private set; }

		public static void RunFrame(float deltaTime = 1f / 30f)
		{
			frameCount++;
			Time.deltaTime = deltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			inFrame = true;
			try
			{
				for (int pass = 0; pass < 10 && RunStarts(); pass++)
				{
				}
				RunFixedUpdates();
				ForEachScript("Update");
				RunInvokes();
				RunCoroutines(false);
				ForEachScript("LateUpdate");
				RunCoroutines(true);
				RunDestroys();
				if (unloadPending)
				{
					unloadPending = false;
					UnloadLevel();
				}
			}
			finally
			{
				inFrame = false;
			}
		}

		public static void RunFrames(int count, float deltaTime = 1f / 30f)
		{
			for (int i = 0; i < count; i++)
				RunFrame(deltaTime);
		}

		// Runs frames until done() holds (checked before the first frame too); false if maxFrames ran out first.
		public static bool RunUntil(Func<bool> done, int maxFrames, float deltaTime = 1f / 30f)
		{
			for (int i = 0; !done(); i++)
			{
				if (i >= maxFrames)
					return false;
				RunFrame(deltaTime);
			}
			return true;
		}

		// For tests: every object ends (DontDestroyOnLoad ones too), nothing stays scheduled, time starts again.
		public static void Reset()
		{
			for (int pass = 0; pass < 10 && GameObject.all.Count > 0; pass++)
			{
				foreach (GameObject go in GameObject.all.ToArray())
				{
					if ((object)go.transform.parentValue == null)
						go.DestroyNow();
				}
			}
			GameObject.all.Clear();
			invokes.Clear();
			coroutines.Clear();
			destroys.Clear();
			unloadPending = false;
			fixedTime = 0f;
			frameCount = 0;
			Time.deltaTime = Time.time = 0f;
			Time.timeScale = 1f;
			Time.fixedDeltaTime = 0.02f;
			Application.loadedLevelName = null;
		}

		static bool RunStarts()
		{
			bool any = false;
			foreach (GameObject go in GameObject.all.ToArray())
			{
				foreach (Component c in go.components.ToArray())
				{
					if (c is MonoBehaviour && !c.started && c.enableCalled && !c.destroyed && go.activeInHierarchy)
					{
						c.started = true;
						any = true;
						Messages.CallUnity(c, "Start");
					}
				}
			}
			return any;
		}

		static void ForEachScript(string message)
		{
			foreach (GameObject go in GameObject.all.ToArray())
			{
				if (!go.activeInHierarchy)
					continue;
				foreach (Component c in go.components.ToArray())
				{
					if (c is MonoBehaviour && c.started && c.enableCalled && !c.destroyed)
						Messages.CallUnity(c, message);
				}
			}
		}

		// Fixed steps of Time.fixedDeltaTime over the scaled time that passed (at most 8 a frame).
		static void RunFixedUpdates()
		{
			float step = Time.fixedDeltaTime, delta = Time.deltaTime;
			if (step <= 0f)
				return;
			fixedTime += delta;
			Time.deltaTime = step;
			for (int i = 0; i < 8 && fixedTime >= step; i++)
			{
				fixedTime -= step;
				ForEachScript("FixedUpdate");
			}
			fixedTime = Math.Min(fixedTime, step);
			Time.deltaTime = delta;
		}

		internal static void AddInvoke(MonoBehaviour owner, string name, float time, float rate)
		{
			MethodInfo m = Messages.FindNoArg(owner.GetType(), name);
			if (m == null)
			{
				Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + name + " couldn't be called.");
				return;
			}
			invokes.Add(new InvokeEntry { owner = owner, name = name, method = m, due = Time.time + time, rate = rate });
		}

		internal static void CancelInvokes(Component owner, string name)
		{
			foreach (InvokeEntry e in invokes)
			{
				if (object.ReferenceEquals(e.owner, owner) && (name == null || e.name == name))
					e.cancelled = true;
			}
			invokes.RemoveAll(e => e.cancelled);
		}

		internal static bool IsInvoking(Component owner, string name)
		{
			return invokes.Exists(e => !e.cancelled && object.ReferenceEquals(e.owner, owner) && e.name == name);
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry e in invokes.ToArray())
			{
				if (e.cancelled || Time.time < e.due)
					continue;
				if (e.owner.destroyed)
				{
					e.cancelled = true;
					continue;
				}
				if (e.rate < 0f)
					e.cancelled = true;
				else
					e.due += e.rate;
				Messages.Call(e.owner, e.method, null);
			}
			invokes.RemoveAll(e => e.cancelled);
		}

		// Runs the routine at once to its first yield, as Unity does; an inactive object can't start one.
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null)
			{
				Debug.LogError("StartCoroutine: the routine is null");
				return null;
			}
			if (owner.destroyed || (object)owner.gameObject == null || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(owner, routine);
			coroutines.Add(c);
			c.Step();
			return c;
		}

		internal static void StopCoroutines(Component owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine c in coroutines)
			{
				if (object.ReferenceEquals(c.owner, owner) && (match == null || match(c)))
					c.done = true;
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (!c.done && c.Ready(endOfFrame))
					c.Step();
			}
			coroutines.RemoveAll(c => c.done);
		}

		static void RunDestroys()
		{
			for (int pass = 0; pass < 10; pass++)
			{
				List<Object> due = new List<Object>();
				for (int i = destroys.Count - 1; i >= 0; i--)
				{
					if (destroys[i].Value <= Time.time)
					{
						due.Insert(0, destroys[i].Key);
						destroys.RemoveAt(i);
					}
				}
				if (due.Count == 0)
					return;
				foreach (Object o in due)
					o.DestroyNow();
			}
		}

		// Application.LoadLevel: inside a frame the old level ends at the frame's end, outside one at once.
		internal static void RequestUnload()
		{
			if (inFrame)
				unloadPending = true;
			else
				UnloadLevel();
		}

		static void UnloadLevel()
		{
			foreach (GameObject go in GameObject.all.ToArray())
			{
				if ((object)go.transform.parentValue == null && !go.keepOnLoad)
					go.DestroyNow();
			}
		}
	}
}
