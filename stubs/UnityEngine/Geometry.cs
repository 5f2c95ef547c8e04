// Stand-in for Unity's UnityEngine.Rect, Bounds, Ray, RaycastHit and Matrix4x4 (engine not available here): plain
// value types.
namespace UnityEngine
{
	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	// An axis-aligned box.
	public struct Bounds
	{
		public Vector3 center;
		Vector3 ext;

		public Bounds(Vector3 center, Vector3 size)
		{
			this.center = center;
			ext = size * 0.5f;
		}

		public Vector3 size
		{
			get { return ext * 2f; }
			set { ext = value * 0.5f; }
		}

		public Vector3 extents
		{
			get { return ext; }
			set { ext = value; }
		}

		public Vector3 min { get { return center - ext; } }
		public Vector3 max { get { return center + ext; } }

		public bool Contains(Vector3 point)
		{
			Vector3 lo = min, hi = max;
			return point.x >= lo.x && point.x <= hi.x && point.y >= lo.y && point.y <= hi.y && point.z >= lo.z && point.z <= hi.z;
		}
	}

	public struct Ray
	{
		/// <summary>
		/// This stub drops the direction argument and keeps only the origin, unlike Unity's Ray,
		/// which also stores the direction, normalized.
		/// </summary>
		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
		}

		public Vector3 origin { get; set; }
	}

	public struct RaycastHit
	{
		public float distance { get; set; }
	}

	// A 4x4 matrix of floats, addressed [row, column]; new Matrix4x4() is all zeros.
	public struct Matrix4x4
	{
		Cells cells;

		[System.Runtime.CompilerServices.InlineArray(16)]
		struct Cells
		{
			float first;
		}

		public float this[int row, int column]
		{
			get { return cells[Index(row, column)]; }
			set { cells[Index(row, column)] = value; }
		}

		static int Index(int row, int column)
		{
			if (row < 0 || row > 3 || column < 0 || column > 3)
			{
				throw new System.IndexOutOfRangeException("Invalid matrix index!");
			}
			return row * 4 + column;
		}
	}
}
