// Stand-in for the audio toolkit's AudioController (no sound output here), written from its callers in src/: play
// calls log and return an AudioObject that counts as playing for its clip's length (music loops until stopped).
// The audio items (name, category, clips) are the ones set on the controller object; none are shipped, so an
// unknown item plays with no length and no category.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AudioController : MonoBehaviour
{
	public AudioItem[] audioItems = new AudioItem[0];

	static AudioController instance;
	static readonly List<AudioObject> playing = new List<AudioObject>();
	static AudioObject currentMusic;

	void Awake()
	{
		instance = this;
	}

	public static AudioItem GetAudioItem(string name)
	{
		if (instance == null || instance.audioItems == null)
		{
			return null;
		}
		return instance.audioItems.FirstOrDefault(item => item != null && item.name == name);
	}

	public static AudioObject Play(string name)
	{
		return Begin(name, false, 0f, 0f);
	}

	public static AudioObject PlayMusic(string name)
	{
		return PlayMusic(name, 1f, 0f, 0f);
	}

	public static AudioObject PlayMusic(string name, float volume, float delay, float startTime)
	{
		StopMusic();
		currentMusic = Begin(name, true, delay, startTime);
		return currentMusic;
	}

	public static bool StopMusic()
	{
		bool wasPlaying = currentMusic != null && currentMusic.alive;
		if (wasPlaying)
		{
			currentMusic.Stop(0f);
		}
		currentMusic = null;
		return wasPlaying;
	}

	public static bool PauseMusic(float fadeOut)
	{
		Debug.Log("AudioController: PauseMusic");
		return currentMusic != null && currentMusic.alive && currentMusic.SetPaused(true);
	}

	public static bool UnpauseMusic(float fadeIn)
	{
		Debug.Log("AudioController: UnpauseMusic");
		return currentMusic != null && currentMusic.alive && currentMusic.SetPaused(false);
	}

	public static AudioObject GetCurrentMusic()
	{
		return currentMusic != null && currentMusic.alive ? currentMusic : null;
	}

	public static bool IsPlaying(string name)
	{
		return Playing().Any(o => o.audioID == name && !o.paused);
	}

	public static AudioObject[] GetPlayingAudioObjectsInCategory(string category, bool includePausedAudio)
	{
		return Playing().Where(o => o.category == category && (includePausedAudio || !o.paused)).ToArray();
	}

	static AudioObject Begin(string name, bool loop, float delay, float startTime)
	{
		AudioItem item = GetAudioItem(name);
		AudioClip clip = item != null && item.subItems != null && item.subItems.Length > 0 && item.subItems[0] != null ? item.subItems[0].Clip : null;
		Debug.Log("AudioController: " + (loop ? "PlayMusic '" : "Play '") + name + "'");
		AudioObject audioObject = new AudioObject(name, item != null ? item.category : null, clip != null ? clip.length : 0f, loop, delay, startTime);
		playing.Add(audioObject);
		return audioObject;
	}

	static List<AudioObject> Playing()
	{
		playing.RemoveAll(o => !o.alive);
		return playing;
	}
}
