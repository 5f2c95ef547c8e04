// Stand-in for Unity's message calls by name (engine not available here): SendMessageOptions, and the reflection
// that finds a method of any visibility on a script (base classes included) for SendMessage, Invoke, StartCoroutine
// by name and the Unity messages (Awake, Start, Update...). As in Unity an exception in a called script is logged
// and the caller goes on; a method returning IEnumerator runs as a coroutine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	internal static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

		// Methods of that name with at most one parameter, the most derived class first.
		internal static MethodInfo[] Find(Type type, string name)
		{
			MethodInfo[] found;
			if (!cache.TryGetValue((type, name), out found))
			{
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
							list.Add(m);
					}
				}
				found = list.ToArray();
				cache[(type, name)] = found;
			}
			return found;
		}

		internal static MethodInfo FindNoArg(Type type, string name)
		{
			foreach (MethodInfo m in Find(type, name))
			{
				if (m.GetParameters().Length == 0)
					return m;
			}
			return null;
		}

		// A Unity message (Awake, OnEnable, Start, Update...) on a script or ScriptableObject, if it has one.
		internal static void CallUnity(Object target, string name)
		{
			if (target is MonoBehaviour || target is ScriptableObject)
			{
				MethodInfo m = FindNoArg(target.GetType(), name);
				if (m != null)
					Call(target, m, null);
			}
		}

		internal static object Call(object target, MethodInfo m, object[] args)
		{
			try
			{
				object result = m.Invoke(target, args);
				MonoBehaviour mb = target as MonoBehaviour;
				if ((object)mb != null && typeof(IEnumerator).IsAssignableFrom(m.ReturnType) && result != null)
					mb.StartCoroutine((IEnumerator)result);
				return result;
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException ?? e);
			}
			catch (Exception e)
			{
				Debug.LogError("Failed to call " + m.DeclaringType.Name + "." + m.Name + ": " + e.Message);
			}
			return null;
		}

		// SendMessage / SendMessageUpwards: every script of the object (and of its parents when upwards) that has the
		// method gets it; a method without parameter also takes a message sent with an argument.
		internal static void Send(GameObject go, string name, object value, bool hasArg, SendMessageOptions options, bool upwards)
		{
			bool received = false;
			for (GameObject level = go; level != null; level = upwards && (object)level.transform.parentValue != null ? level.transform.parentValue.gameObject : null)
				received |= SendTo(level, name, value, hasArg);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		static bool SendTo(GameObject go, string name, object value, bool hasArg)
		{
			if (!go.activeInHierarchy)
				return false;
			bool received = false;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb == null || mb.destroyed)
					continue;
				MethodInfo zero = null, one = null;
				object arg = null;
				foreach (MethodInfo m in Find(mb.GetType(), name))
				{
					received = true;
					ParameterInfo[] ps = m.GetParameters();
					object converted;
					if (ps.Length == 0)
						zero = zero ?? m;
					else if ((object)one == null && hasArg && TryArgument(value, ps[0].ParameterType, out converted))
					{
						one = m;
						arg = converted;
					}
				}
				if (one != null)
					Call(mb, one, new object[] { arg });
				else if (zero != null)
					Call(mb, zero, null);
				else if (Find(mb.GetType(), name).Length > 0)
				{
					Debug.LogError("Failed to call function " + name + " of class " + mb.GetType().Name
						+ (hasArg ? ": the argument does not fit its parameter" : ": calling it with no parameters but the function requires 1"));
				}
			}
			return received;
		}

		static bool TryArgument(object value, Type type, out object arg)
		{
			arg = value;
			if (value == null)
				return !type.IsValueType || Nullable.GetUnderlyingType(type) != null;
			if (type.IsInstanceOfType(value))
				return true;
			if (value is IConvertible && (type.IsPrimitive || type.IsEnum))
			{
				try
				{
					arg = type.IsEnum ? Enum.ToObject(type, value) : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
					return true;
				}
				catch (Exception)
				{
				}
			}
			return false;
		}
	}
}
