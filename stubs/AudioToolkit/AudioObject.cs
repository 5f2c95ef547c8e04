// Stand-in for the audio toolkit's AudioObject, AudioItem and AudioSubItem (no sound output here): an AudioObject
// is one playing sound or track, timed on Time.time; an AudioItem is a named sound with its category and clips.
using System;
using UnityEngine;

public class AudioObject
{
	internal readonly string audioID;
	internal readonly string category;
	internal bool paused { get; private set; }
	readonly float length;
	readonly bool loop;
	float startTime;
	readonly float offset;
	float pausedAt;
	bool stopped;

	internal AudioObject(string audioID, string category, float length, bool loop, float delay, float offset)
	{
		this.audioID = audioID;
		this.category = category;
		this.length = length;
		this.loop = loop;
		this.offset = offset;
		startTime = Time.time + delay;
	}

	float elapsed
	{
		get { return offset + Mathf.Max(0f, (paused ? pausedAt : Time.time) - startTime); }
	}

	/// <summary>The position in the clip, in seconds (a looping track wraps at its length).</summary>
	public float audioTime
	{
		get { return loop && length > 0f ? elapsed % length : elapsed; }
	}

	public double audioObjectTime
	{
		get { return audioTime; }
	}

	internal bool alive
	{
		get { return !stopped && (loop || elapsed < length); }
	}

	public void Stop(float fadeOutLength)
	{
		Debug.Log("AudioObject: Stop '" + audioID + "'");
		stopped = true;
	}

	internal bool SetPaused(bool pause)
	{
		if (paused == pause)
		{
			return false;
		}
		paused = pause;
		if (pause)
		{
			pausedAt = Time.time;
		}
		else
		{
			startTime += Time.time - pausedAt;
		}
		return true;
	}
}

[Serializable]
public class AudioItem
{
	public string name;
	public string category;
	public AudioSubItem[] subItems;
}

[Serializable]
public class AudioSubItem
{
	public AudioClip Clip;
}
