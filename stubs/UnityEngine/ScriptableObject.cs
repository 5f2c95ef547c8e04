// Stand-in for Unity's UnityEngine.ScriptableObject (engine not available here): a data object made by
// CreateInstance (Awake and OnEnable called if it has them) or loaded from a data file by Resources.Load.
using System;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject so = Construct(type);
			if (so != null)
				Created(so);
			return so;
		}

		internal static ScriptableObject Construct(Type type)
		{
			if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract)
			{
				Debug.LogError("Instance of " + type + " couldn't be created: it is not a ScriptableObject class.");
				return null;
			}
			try
			{
				return (ScriptableObject)Activator.CreateInstance(type, true);
			}
			catch (Exception e)
			{
				Debug.LogError("Instance of " + type + " couldn't be created: " + (e.InnerException ?? e));
				return null;
			}
		}

		internal static void Created(ScriptableObject so)
		{
			Messages.CallUnity(so, "Awake");
			Messages.CallUnity(so, "OnEnable");
		}

		internal override void DestroyNow()
		{
			if (!destroyed)
			{
				Messages.CallUnity(this, "OnDisable");
				Messages.CallUnity(this, "OnDestroy");
				destroyed = true;
			}
		}
	}
}
