// Stand-in for 2D Toolkit's tk2dTextMesh (plug-in not available here), with the game's own additions
// localisationKey, UseLocalisationKey() and ShrinkToFit(): no mesh is built; the text mesh keeps its text,
// colour and scale, and measures a string by a plain per-character estimate.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	// Estimated size of one character at scale 1, in local units.
	const float CharWidth = 0.5f;
	const float LineHeight = 1f;

	public string localisationKey;
	// The widest the text may be, in local units; 0 means no limit (ShrinkToFit then does nothing).
	public float maxWidth;

	string meshText = "";
	Color meshColor = Color.white;
	Vector3 meshScale = Vector3.one;

	public string text
	{
		get { return meshText; }
		set { meshText = value ?? ""; }
	}

	public Color color
	{
		get { return meshColor; }
		set { meshColor = value; }
	}

	public Vector3 scale
	{
		get { return meshScale; }
		set { meshScale = value; }
	}

	// Builds the mesh from text, colour and scale in tk2d; there is no mesh to build here.
	public void Commit()
	{
	}

	public Vector2 GetMeshDimensionsForString(string str)
	{
		if (string.IsNullOrEmpty(str))
		{
			return Vector2.zero;
		}
		string[] lines = str.Split('\n');
		int longest = 0;
		foreach (string line in lines)
		{
			longest = Mathf.Max(longest, line.Length);
		}
		return new Vector2(longest * CharWidth * Mathf.Abs(meshScale.x), lines.Length * LineHeight * Mathf.Abs(meshScale.y));
	}

	// A text mesh without a key keeps its text.
	public void UseLocalisationKey()
	{
		if (!string.IsNullOrEmpty(localisationKey))
		{
			text = Language.Get(localisationKey);
		}
	}

	// Scales the text down, keeping its proportions, until it is no wider than maxWidth.
	public void ShrinkToFit()
	{
		float width = GetMeshDimensionsForString(meshText).x;
		if (maxWidth > 0f && width > maxWidth)
		{
			float factor = maxWidth / width;
			meshScale = new Vector3(meshScale.x * factor, meshScale.y * factor, meshScale.z);
		}
	}
}
