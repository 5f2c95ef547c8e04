// Stand-in for Unity's UnityEngine.Time (engine not available here): the clock the PlayerLoop advances each frame;
// deltaTime and time are scaled by timeScale.
namespace UnityEngine
{
	public static class Time
	{
		static float scale = 1f;

		public static float deltaTime { get; internal set; }

		public static float time { get; internal set; }

		public static float fixedDeltaTime { get; set; } = 0.02f;

		public static float timeScale
		{
			get { return scale; }
			set { scale = value < 0f ? 0f : value; }
		}
	}
}
