// Stand-in for 2D Toolkit's sprite classes (tk2dBaseSprite, tk2dSprite, tk2dAnimatedSprite, tk2dTiledSprite,
// tk2dSpriteCollectionData, tk2dSpriteDefinition, tk2dSpriteAnimationClip/Frame; plug-in not available here):
// no renderer; a sprite keeps its sprite name, collection, colour and scale. Sprite ids come from a name table
// each collection keeps (one shared table for sprites without a collection), an id per name in the order asked.
using System;
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
	public List<tk2dSpriteDefinition> spriteDefinitions = new List<tk2dSpriteDefinition>();

	static readonly List<tk2dSpriteDefinition> sharedDefinitions = new List<tk2dSpriteDefinition>();

	internal static List<tk2dSpriteDefinition> TableOf(tk2dSpriteCollectionData collection)
	{
		return collection != null ? collection.spriteDefinitions : sharedDefinitions;
	}

	internal static int IdOf(List<tk2dSpriteDefinition> table, string name)
	{
		int id = table.FindIndex(d => d.name == name);
		if (id < 0)
		{
			table.Add(new tk2dSpriteDefinition { name = name });
			id = table.Count - 1;
		}
		return id;
	}
}

[Serializable]
public class tk2dSpriteDefinition
{
	public string name;
}

public class tk2dBaseSprite : MonoBehaviour
{
	public tk2dSpriteCollectionData collection;
	string spriteName;
	Color spriteColor = Color.white;
	Vector3 spriteScale = Vector3.one;

	public Color color
	{
		get { return spriteColor; }
		set { spriteColor = value; }
	}

	public Vector3 scale
	{
		get { return spriteScale; }
		set { spriteScale = value; }
	}

	public int spriteId
	{
		get { return spriteName == null ? -1 : GetSpriteIdByName(spriteName); }
		set
		{
			List<tk2dSpriteDefinition> table = tk2dSpriteCollectionData.TableOf(collection);
			if (value < 0 || value >= table.Count)
			{
				Debug.LogWarning("tk2d: no sprite with id " + value + " on " + name);
				return;
			}
			spriteName = table[value].name;
		}
	}

	public tk2dSpriteDefinition CurrentSprite
	{
		get { return spriteName == null ? null : tk2dSpriteCollectionData.TableOf(collection)[spriteId]; }
	}

	public int GetSpriteIdByName(string name)
	{
		return tk2dSpriteCollectionData.IdOf(tk2dSpriteCollectionData.TableOf(collection), name);
	}

	public bool SetSprite(string name)
	{
		if (string.IsNullOrEmpty(name))
		{
			return false;
		}
		spriteName = name;
		return true;
	}

	public bool SetSprite(tk2dSpriteCollectionData newCollection, string name)
	{
		collection = newCollection;
		return SetSprite(name);
	}

	public void SetSprite(int newSpriteId)
	{
		spriteId = newSpriteId;
	}

	// Local bounds of the sprite: a unit quad centred on the object, times the sprite's scale.
	public Bounds GetBounds()
	{
		return new Bounds(Vector3.zero, new Vector3(Mathf.Abs(spriteScale.x), Mathf.Abs(spriteScale.y), 0f));
	}
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dTiledSprite : tk2dBaseSprite
{
	public Vector2 dimensions;
}

[Serializable]
public class tk2dSpriteAnimationFrame
{
}

[Serializable]
public class tk2dSpriteAnimationClip
{
	public string name;
	public float fps = 30f;
	public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[0];
}

public class tk2dAnimatedSprite : tk2dSprite
{
	// The clips this sprite can play (set up like the library an animated sprite is given in the editor).
	public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];

	public tk2dSpriteAnimationClip CurrentClip { get; private set; }

	public bool Playing { get; private set; }

	public void Play()
	{
		if (CurrentClip == null && clips.Length > 0)
		{
			CurrentClip = clips[0];
		}
		Playing = CurrentClip != null;
	}

	public void Play(string clipName)
	{
		CurrentClip = Array.Find(clips, c => c != null && c.name == clipName);
		if (CurrentClip == null)
		{
			// A clip that isn't set up plays as an empty one, so its length reads as 0.
			Debug.LogWarning("tk2d: no clip named " + clipName + " on " + name);
			CurrentClip = new tk2dSpriteAnimationClip { name = clipName };
		}
		Playing = true;
	}

	public void Stop()
	{
		Playing = false;
	}
}
