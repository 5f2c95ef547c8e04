// Stand-in for the FingerGestures plug-in's gesture and finger event types (plug-in not available here):
// plain data classes, as the game's OnTap/OnDrag/OnPinch/OnTwist/OnSwipe/OnFingerDown/OnFingerUp handlers
// receive them by SendMessage. Nothing here detects gestures: there is no touch input.
using System.Collections.Generic;
using UnityEngine;

public class FingerGestures
{
	public class Finger
	{
		public int Index { get; set; }
	}

	public interface IFingerList
	{
		int Count { get; }
		Finger this[int index] { get; }
	}

	// A list of fingers a gesture is made of (for whoever builds a gesture).
	public class FingerList : List<Finger>, IFingerList
	{
	}

	public enum SwipeDirection
	{
		Left,
		Right
	}
}

public class FingerEvent
{
	public FingerGestures.Finger Finger { get; set; }
	public Vector2 Position { get; set; }
	public GameObject Selection { get; set; }
}

public class FingerDownEvent : FingerEvent
{
}

public class FingerUpEvent : FingerEvent
{
}

public class Gesture
{
	public float ElapsedTime { get; set; }
	public FingerGestures.IFingerList Fingers { get; set; } = new FingerGestures.FingerList();
	public Vector2 Position { get; set; }
	public GameObject Selection { get; set; }
	public Vector2 StartPosition { get; set; }
	public GameObject StartSelection { get; set; }
}

public class TapGesture : Gesture
{
}

public class DragGesture : Gesture
{
	public Vector2 DeltaMove { get; set; }
	public Vector2 TotalMove { get; set; }
}

public class PinchGesture : Gesture
{
	public float Delta { get; set; }
}

public class TwistGesture : Gesture
{
	public float DeltaRotation { get; set; }
}

public class SwipeGesture : Gesture
{
	public FingerGestures.SwipeDirection Direction { get; set; }
}
