// Stand-in for Unity's UnityEngine.Application (engine not available here): LoadLevel ends the objects of the level
// that was loaded (not DontDestroyOnLoad ones) and logs the level's name, as no scene files exist here;
// persistentDataPath is the folder named by the GAME_PERSISTENT_DATA_PATH environment variable, else one under the
// user's home; OpenURL logs the address.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static string loadedLevelName { get; internal set; }

		public static void LoadLevel(string name)
		{
			Debug.Log("Loading level " + name);
			loadedLevelName = name;
			PlayerLoop.RequestUnload();
		}

		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local/share/game-saves");
				try
				{
					Directory.CreateDirectory(path);
				}
				catch (Exception e)
				{
					Debug.LogError("persistentDataPath " + path + ": " + e.Message);
				}
				return path;
			}
		}

		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL: " + url);
		}
	}
}
