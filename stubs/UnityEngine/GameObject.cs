// Stand-in for Unity's UnityEngine.GameObject (engine not available here): a named object holding a Transform and
// components, active or not in the hierarchy; AddComponent runs Awake/OnEnable, SetActive runs OnEnable/OnDisable,
// messages go by name to its MonoBehaviours, Find searches the live active objects.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		// Every live GameObject, in the order made: the scene the player loop runs over.
		internal static readonly List<GameObject> all = new List<GameObject>();

		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		internal bool keepOnLoad;
		readonly Transform transformValue;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			transformValue = new Transform();
			transformValue.owner = this;
			components.Add(transformValue);
			all.Add(this);
		}

		public Transform transform { get { return transformValue; } }

		public GameObject gameObject { get { return this; } }

		public string tag { get; set; } = "Untagged";

		public int layer { get; set; }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public bool activeSelf { get { return activeSelfValue; } }

		public bool activeInHierarchy
		{
			get
			{
				Transform p = transformValue.parentValue;
				return activeSelfValue && !destroyed && ((object)p == null || p.gameObject.activeInHierarchy);
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelfValue == value || destroyed)
				return;
			bool before = activeInHierarchy;
			activeSelfValue = value;
			if (before != activeInHierarchy)
				PropagateActive(!before);
		}

		// Runs Awake/OnEnable (or OnDisable) down the part of the hierarchy whose state changed, stopping where a
		// script has changed it back meanwhile.
		internal void PropagateActive(bool nowActive)
		{
			foreach (Component c in components.ToArray())
			{
				if (activeInHierarchy != nowActive)
					return;
				if (!c.destroyed)
				{
					if (nowActive)
						c.Activate();
					else
						c.Deactivate();
				}
			}
			foreach (Transform child in transformValue.children.ToArray())
			{
				if (activeInHierarchy != nowActive)
					return;
				if (child.gameObject.activeSelfValue && !child.destroyed)
					child.gameObject.PropagateActive(nowActive);
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return AddComponent(typeof(T)) as T;
		}

		public Component AddComponent(Type componentType)
		{
			if (destroyed || componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract
				|| componentType == typeof(Transform))
			{
				Debug.LogError("AddComponent: can't add component '" + componentType + "' to " + name);
				return null;
			}
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (req.m_Type0 != null && !req.m_Type0.IsAbstract && GetComponent(req.m_Type0) == null)
					AddComponent(req.m_Type0);
			}
			Component c;
			try
			{
				c = (Component)Activator.CreateInstance(componentType, true);
			}
			catch (Exception e)
			{
				Debug.LogError("AddComponent " + componentType.Name + ": " + (e.InnerException ?? e));
				return null;
			}
			c.owner = this;
			components.Add(c);
			if (activeInHierarchy)
				c.Activate();
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (c is T && !c.destroyed)
					return (T)(object)c;
			}
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c) && !c.destroyed)
					return c;
			}
			return null;
		}

		public T GetComponentInChildren<T>()
		{
			T[] found = GetComponentsInChildren<T>(false);
			return found.Length > 0 ? found[0] : default(T);
		}

		// This object first, then its descendants depth first; inactive ones only when asked.
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> found = new List<T>();
			CollectInChildren(includeInactive, found);
			return found.ToArray();
		}

		void CollectInChildren<T>(bool includeInactive, List<T> found)
		{
			if (!includeInactive && !activeInHierarchy)
				return;
			foreach (Component c in components)
			{
				if (c is T && !c.destroyed)
					found.Add((T)(object)c);
			}
			foreach (Transform child in transformValue.children)
				child.gameObject.CollectInChildren(includeInactive, found);
		}

		// An active object by name, or by a path of names ("a/b"; a leading '/' means from a root).
		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name))
				return null;
			string[] parts = name.TrimStart('/').Split('/');
			foreach (GameObject go in all)
			{
				if (!go.activeInHierarchy)
					continue;
				Transform t = go.transformValue;
				int i = parts.Length - 1;
				while (i >= 0 && (object)t != null && t.name == parts[i])
				{
					t = t.parentValue;
					i--;
				}
				if (i < 0 && (!name.StartsWith("/") || (object)t == null))
					return go;
			}
			return null;
		}

		public void SendMessage(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			Messages.Send(this, methodName, null, false, options, false);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			Messages.Send(this, methodName, value, true, options, false);
		}

		public void SendMessageUpwards(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			Messages.Send(this, methodName, null, false, options, true);
		}

		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			Messages.Send(this, methodName, value, true, options, true);
		}

		// OnDisable on what was active, then OnDestroy on what had awoken, for the whole hierarchy; then it is gone.
		internal override void DestroyNow()
		{
			if (destroyed)
				return;
			List<GameObject> tree = new List<GameObject>();
			CollectTree(tree);
			foreach (GameObject go in tree)
			{
				bool active = go.activeInHierarchy;
				foreach (Component c in go.components.ToArray())
				{
					if (active)
						c.Deactivate();
				}
			}
			foreach (GameObject go in tree)
			{
				foreach (Component c in go.components.ToArray())
					c.DestroyMessage();
			}
			transformValue.Detach();
			foreach (GameObject go in tree)
			{
				foreach (Component c in go.components)
					c.MarkDestroyed();
				go.destroyed = true;
				all.Remove(go);
			}
		}

		void CollectTree(List<GameObject> tree)
		{
			tree.Add(this);
			foreach (Transform child in transformValue.children)
				child.gameObject.CollectTree(tree);
		}

		// Makes the copy of a hierarchy for Instantiate: objects, transforms and empty components (fields are copied
		// after, once every reference can be remapped), nothing awoken yet.
		internal static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name);
			go.activeSelfValue = src.activeSelfValue;
			go.tag = src.tag;
			go.layer = src.layer;
			map[src] = go;
			map[src.transformValue] = go.transformValue;
			Transform s = src.transformValue, t = go.transformValue;
			t.localPosition = s.localPosition;
			t.localRotation = s.localRotation;
			t.localScale = s.localScale;
			if ((object)parent != null)
			{
				t.parentValue = parent;
				parent.children.Add(t);
			}
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed)
					continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.owner = go;
				if (c is Behaviour)
					((Behaviour)n).enabledValue = ((Behaviour)c).enabledValue;
				go.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in s.children)
				CloneTree(child.gameObject, t, map);
			return go;
		}
	}
}
