// Stand-in for Unity's UnityEngine.Input, Touch, TouchPhase, Physics, LayerMask, Screen, Gizmos and
// TouchScreenKeyboard (engine not available here): a device with no touches, no mouse and no physics, a fixed
// landscape screen, and nothing drawn.
using System;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Moved,
		Ended
	}

	public struct Touch
	{
		public TouchPhase phase { get; set; }
		public Vector2 position { get; set; }
	}

	public static class Input
	{
		public static bool multiTouchEnabled { get; set; } = true;
		public static int touchCount { get { return 0; } }
		public static Vector3 mousePosition { get { return Vector3.zero; } }

		// There are no touches, so any index is out of range; the game checks touchCount first.
		public static Touch GetTouch(int index)
		{
			throw new ArgumentException("Index out of bounds.");
		}

		public static bool GetMouseButton(int button) { return false; }
		public static bool GetMouseButtonDown(int button) { return false; }
		public static bool GetMouseButtonUp(int button) { return false; }
	}

	public static class Physics
	{
		// No colliders take part in a simulation, so nothing is ever in the way.
		public static bool Raycast(Ray ray, float maxDistance)
		{
			return false;
		}

		public static void IgnoreLayerCollision(int layer1, int layer2)
		{
		}
	}

	public static class LayerMask
	{
		// The engine's built-in layers and the game's own.
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "MiniGameShoe" };

		public static int NameToLayer(string layerName)
		{
			return layerName == null ? -1 : Array.IndexOf(names, layerName);
		}
	}

	// A 1024x768 landscape screen, the size the game's layout is measured against.
	public static class Screen
	{
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
	}

	// Nothing is drawn here.
	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;

		public static void DrawCube(Vector3 center, Vector3 size)
		{
		}
	}

	// An on-screen keyboard; the text-input stand-in sets what a user would type.
	public class TouchScreenKeyboard
	{
		public string text { get; set; } = "";
		public bool active { get; set; }
		public bool done { get; internal set; }
	}
}
