// Stand-in for Unity's UnityEngine.MonoBehaviour (engine not available here): the base of the game's scripts, with
// Invoke/InvokeRepeating/CancelInvoke/IsInvoking and StartCoroutine run by the PlayerLoop.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time)
		{
			PlayerLoop.AddInvoke(this, methodName, time, -1f);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			PlayerLoop.AddInvoke(this, methodName, time, Math.Max(0f, repeatRate));
		}

		public void CancelInvoke(string methodName)
		{
			PlayerLoop.CancelInvokes(this, methodName ?? "");
		}

		public bool IsInvoking(string methodName)
		{
			return PlayerLoop.IsInvoking(this, methodName);
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return PlayerLoop.StartCoroutine(this, routine);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		// The IEnumerator method of that name (any visibility), given the value when it takes one.
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo pick = null;
			int wanted = value == null ? 0 : 1;
			foreach (MethodInfo m in Messages.Find(GetType(), methodName))
			{
				if (typeof(IEnumerator).IsAssignableFrom(m.ReturnType)
					&& (pick == null || (pick.GetParameters().Length != wanted && m.GetParameters().Length == wanted)))
				{
					pick = m;
				}
			}
			if (pick == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator routine;
			try
			{
				routine = (IEnumerator)pick.Invoke(this, pick.GetParameters().Length == 0 ? null : new object[] { value });
			}
			catch (Exception e)
			{
				Debug.LogError(e.InnerException ?? e);
				return null;
			}
			return PlayerLoop.StartCoroutine(this, routine);
		}
	}
}
