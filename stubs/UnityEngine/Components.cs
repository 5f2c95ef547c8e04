// Stand-in for Unity's UnityEngine.Camera, Collider, BoxCollider, Renderer, Rigidbody, ParticleSystem, AudioClip and
// Collision (engine not available here): no renderer, physics or audio; cameras map screen pixels to the world with
// orthographic math over Screen.width/height, colliders report their box, nothing is ever hit.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TransparencySortMode
	{
		Orthographic
	}

	public class Camera : Behaviour
	{
		static readonly List<Camera> cameras = new List<Camera>();

		Matrix4x4 projection;
		bool projectionSet;

		public Camera()
		{
			cameras.Add(this);
		}

		// Half the view's height in world units.
		public float orthographicSize { get; set; } = 5f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public TransparencySortMode transparencySortMode { get; set; }

		// The first enabled camera tagged "MainCamera", else the first camera there is.
		public static Camera main
		{
			get
			{
				cameras.RemoveAll(c => c == null || c.gameObject == null);
				foreach (Camera c in cameras)
				{
					if (c.enabled && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera")
					{
						return c;
					}
				}
				return cameras.Count > 0 ? cameras[0] : (Camera)FindObjectOfType(typeof(Camera));
			}
		}

		// What was set, else an orthographic projection of this camera's view.
		public Matrix4x4 projectionMatrix
		{
			get
			{
				if (projectionSet)
				{
					return projection;
				}
				float top = orthographicSize, right = top * Screen.width / Screen.height;
				Matrix4x4 m = new Matrix4x4();
				m[0, 0] = 1f / right;
				m[1, 1] = 1f / top;
				m[2, 2] = -2f / (farClipPlane - nearClipPlane);
				m[2, 3] = -(farClipPlane + nearClipPlane) / (farClipPlane - nearClipPlane);
				m[3, 3] = 1f;
				return m;
			}
			set
			{
				projection = value;
				projectionSet = true;
			}
		}

		float UnitsPerPixel
		{
			get { return orthographicSize * 2f / Screen.height; }
		}

		// x, y in pixels from the bottom left; z is the distance in front of the camera.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float k = UnitsPerPixel;
			Vector3 local = new Vector3((position.x - Screen.width * 0.5f) * k, (position.y - Screen.height * 0.5f) * k, position.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			float k = UnitsPerPixel;
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3(local.x / k + Screen.width * 0.5f, local.y / k + Screen.height * 0.5f, local.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane)), transform.rotation * Vector3.forward);
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;

		// A box of no size at the object's position; BoxCollider gives its own.
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		// No physics here: a ray never hits.
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			return false;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;

		// The world-axis box around the scaled and turned collider box.
		public override Bounds bounds
		{
			get
			{
				Vector3 scale = size * 0.5f;
				for (Transform t = transform; t != null; t = t.parent)
				{
					scale = Vector3.Scale(scale, t.localScale);
				}
				Quaternion rot = transform.rotation;
				Vector3 ex = Abs(rot * new Vector3(scale.x, 0f, 0f));
				Vector3 ey = Abs(rot * new Vector3(0f, scale.y, 0f));
				Vector3 ez = Abs(rot * new Vector3(0f, 0f, scale.z));
				return new Bounds(transform.position, (ex + ey + ez) * 2f);
			}
		}

		static Vector3 Abs(Vector3 v)
		{
			return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z));
		}
	}

	public class Renderer : Component
	{
		Material[] mats;

		public bool enabled { get; set; } = true;

		// The renderer's own material, made on first use.
		public Material material
		{
			get { return materials[0]; }
			set { mats = new Material[] { value }; }
		}

		// A new array holding the renderer's own materials.
		public Material[] materials
		{
			get
			{
				if (mats == null || mats.Length == 0)
				{
					mats = new Material[] { new Material() };
				}
				return (Material[])mats.Clone();
			}
			set { mats = value == null ? null : (Material[])value.Clone(); }
		}
	}

	// No simulation: forces only change the velocity, as one physics step would.
	public class Rigidbody : Component
	{
		public float mass { get; set; } = 1f;
		public Vector3 velocity { get; set; }

		public void AddForce(Vector3 force)
		{
			velocity += force * (Time.fixedDeltaTime / (mass > 0f ? mass : 1f));
		}
	}

	// Nothing is drawn; only whether it is playing is kept.
	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}

		public void Clear()
		{
		}
	}

	public class AudioClip : Object
	{
		// In seconds; the audio stand-in sets it.
		public float length { get; internal set; }
	}

	public class Collision
	{
		public GameObject gameObject { get; set; }
	}
}
