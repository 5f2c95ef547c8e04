// Stand-in for Unity's UnityEngine.Transform (engine not available here): position, rotation and scale relative to
// a parent, with the world values computed through the parent chain; children by index, name or path, and
// enumerable as in `foreach (Transform child in transform)`. Setting parent keeps the world values, as in Unity.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentValue;
		internal readonly List<Transform> children = new List<Transform>();

		internal Transform()
		{
		}

		public Vector3 localPosition { get; set; }

		public Quaternion localRotation { get; set; } = Quaternion.identity;

		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent
		{
			get { return parentValue; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			if (newParent == null)
			{
				newParent = null; // a destroyed parent counts as none
			}
			for (Transform t = newParent; (object)t != null; t = t.parentValue)
			{
				if (t == this)
				{
					Debug.LogError("Can't make " + name + " a child of itself or of its own child.");
					return;
				}
			}
			Vector3 p = position, s = lossyScale;
			Quaternion r = rotation;
			bool wasActive = gameObject.activeInHierarchy;
			Detach();
			parentValue = newParent;
			if ((object)newParent != null)
				newParent.children.Add(this);
			if (worldPositionStays)
			{
				position = p;
				rotation = r;
				localScale = newParent == null ? s : Vector3.Scale(s, Inverse(newParent.lossyScale));
			}
			if (wasActive != gameObject.activeInHierarchy)
				gameObject.PropagateActive(!wasActive);
		}

		internal void Detach()
		{
			if ((object)parentValue != null)
			{
				parentValue.children.Remove(this);
				parentValue = null;
			}
		}

		public Transform root { get { return (object)parentValue == null ? this : parentValue.root; } }

		public Vector3 position
		{
			get { return (object)parentValue == null ? localPosition : parentValue.TransformPoint(localPosition); }
			set { localPosition = (object)parentValue == null ? value : parentValue.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return (object)parentValue == null ? localRotation : parentValue.rotation * localRotation; }
			set { localRotation = (object)parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
		}

		public Vector3 lossyScale { get { return (object)parentValue == null ? localScale : Vector3.Scale(parentValue.lossyScale, localScale); } }

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		public Vector3 up { get { return rotation * Vector3.up; } }

		// A point in this transform's space, in world space: scale, rotate, move, then the same for each parent.
		internal Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, p);
			return (object)parentValue == null ? local : parentValue.TransformPoint(local);
		}

		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 local = (object)parentValue == null ? p : parentValue.InverseTransformPoint(p);
			return Vector3.Scale(Quaternion.Inverse(localRotation) * (local - localPosition), Inverse(localScale));
		}

		static Vector3 Inverse(Vector3 s)
		{
			return new Vector3(s.x == 0f ? 0f : 1f / s.x, s.y == 0f ? 0f : 1f / s.y, s.z == 0f ? 0f : 1f / s.z);
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index)
		{
			if (index < 0 || index >= children.Count)
			{
				Debug.LogError("Transform child out of bounds: " + index + " of " + children.Count + " in " + name);
				return null;
			}
			return children[index];
		}

		public Transform FindChild(string name)
		{
			return Find(name);
		}

		// A direct child by name, or a path of names below this one ("a/b").
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in t.children)
				{
					if (child.name == part)
					{
						next = child;
						break;
					}
				}
				if ((object)next == null)
					return null;
				t = next;
			}
			return t;
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}
	}
}
