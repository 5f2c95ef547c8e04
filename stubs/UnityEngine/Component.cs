// Stand-in for Unity's UnityEngine.Component and UnityEngine.Behaviour (engine not available here): a part of a
// GameObject, reaching its object, transform and sibling components; a Behaviour can be enabled and disabled
// (OnEnable/OnDisable). The lifecycle state the player loop reads lives here.
namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject owner;
		internal bool awoken;
		internal bool enableCalled;
		internal bool started;

		public GameObject gameObject { get { return owner; } }

		public Transform transform { get { return (object)owner != null ? owner.transform : null; } }

		public override string name
		{
			get { return (object)owner != null ? owner.name : base.name; }
			set
			{
				if ((object)owner != null)
					owner.name = value;
			}
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public Collider collider { get { return GetComponent<Collider>(); } }

		public Camera camera { get { return GetComponent<Camera>(); } }

		public T GetComponent<T>()
		{
			return owner.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return owner.GetComponentsInChildren<T>(includeInactive);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			owner.SendMessage(methodName, value, options);
		}

		public void SendMessageUpwards(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			owner.SendMessageUpwards(methodName, options);
		}

		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			owner.SendMessageUpwards(methodName, value, options);
		}

		internal virtual bool IsEnabled { get { return true; } }

		// The object became active in the hierarchy (or the component was added to an active one).
		internal void Activate()
		{
			if (!awoken)
			{
				awoken = true;
				Messages.CallUnity(this, "Awake");
			}
			if (!destroyed && IsEnabled && owner.activeInHierarchy)
				Enable();
		}

		internal void Enable()
		{
			if (!enableCalled)
			{
				enableCalled = true;
				Messages.CallUnity(this, "OnEnable");
			}
		}

		internal void Disable()
		{
			if (enableCalled)
			{
				enableCalled = false;
				Messages.CallUnity(this, "OnDisable");
			}
		}

		// The object left the hierarchy's active part: OnDisable, and its coroutines end.
		internal void Deactivate()
		{
			Disable();
			PlayerLoop.StopCoroutines(this, null);
		}

		internal void DestroyMessage()
		{
			if (awoken && !destroyed)
				Messages.CallUnity(this, "OnDestroy");
		}

		internal void MarkDestroyed()
		{
			destroyed = true;
			PlayerLoop.StopCoroutines(this, null);
			PlayerLoop.CancelInvokes(this, null);
		}

		internal override void DestroyNow()
		{
			if (destroyed)
				return;
			if (this is Transform)
			{
				Debug.LogError("Can't destroy Transform component of '" + name + "'. Destroy the game object instead.");
				return;
			}
			if ((object)owner != null && owner.activeInHierarchy)
				Deactivate();
			DestroyMessage();
			if ((object)owner != null)
				owner.components.Remove(this);
			MarkDestroyed();
		}
	}

	public class Behaviour : Component
	{
		internal bool enabledValue = true;

		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (enabledValue == value)
					return;
				enabledValue = value;
				if (!destroyed && awoken && (object)owner != null && owner.activeInHierarchy)
				{
					if (value)
						Enable();
					else
						Disable();
				}
			}
		}

		internal override bool IsEnabled { get { return enabledValue; } }
	}
}
