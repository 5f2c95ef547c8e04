using UnityEngine;

/// <summary>
/// A path of cubic Bezier segments set in the inspector: points 0-3 are the first segment, and each further three points
/// add a segment that starts where the last one ended. Points are offsets from this object's position. Distances are
/// measured along the curve, so a speed times deltaTime moves evenly along it.
/// </summary>
public class BezierPath : MonoBehaviour {

	private const int samplesPerSegment = 32;

	public Vector3[] controlPoints = new Vector3[4];

	/// <summary>
	/// The path's length along the curve.
	/// </summary>
	public float bezierLength
	{
		get
		{
			float length = 0f;
			Vector3 last = GetPosition(0f);
			for(int n = 1; n <= SampleCount(); n++)
			{
				Vector3 next = GetPosition(n / (float)SampleCount());
				length += Vector3.Distance(last, next);
				last = next;
			}
			return length;
		}
	}

	/// <summary>
	/// The point that lies distance along the curve from its start; past either end, that end.
	/// </summary>
	public Vector3 GetPositionByDistance(float distance)
	{
		Vector3 last = GetPosition(0f);
		for(int n = 1; n <= SampleCount(); n++)
		{
			Vector3 next = GetPosition(n / (float)SampleCount());
			float step = Vector3.Distance(last, next);
			if(step > 0f && distance <= step)
			{
				return Vector3.Lerp(last, next, Mathf.Max(distance, 0f) / step);
			}
			distance -= step;
			last = next;
		}
		return last;
	}

	int SegmentCount()
	{
		return Mathf.Max((controlPoints.Length - 1) / 3, 1);
	}

	int SampleCount()
	{
		return SegmentCount() * samplesPerSegment;
	}

	/// <summary>
	/// The point at t (0 to 1) over all segments, each taking an equal share of t.
	/// </summary>
	Vector3 GetPosition(float t)
	{
		int segment = Mathf.Min((int)(t * SegmentCount()), SegmentCount() - 1);
		float u = t * SegmentCount() - segment;
		Vector3 p0 = Point(segment * 3);
		Vector3 p1 = Point(segment * 3 + 1);
		Vector3 p2 = Point(segment * 3 + 2);
		Vector3 p3 = Point(segment * 3 + 3);
		float v = 1f - u;
		return p0 * (v * v * v) + p1 * (3f * v * v * u) + p2 * (3f * v * u * u) + p3 * (u * u * u);
	}

	Vector3 Point(int index)
	{
		return transform.position + controlPoints[Mathf.Min(index, controlPoints.Length - 1)];
	}
}
