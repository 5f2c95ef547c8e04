using UnityEngine;
using System.Collections;

/// <summary>
/// Floats a tk2d text label up by yMove while fading it, then destroys the label's parent.
/// </summary>
public class FloatAndFade : MonoBehaviour 
{
	private tk2dTextMesh label;
	public float yMove = 150;
	
	private void Start()
	{
		label = gameObject.GetComponent<tk2dTextMesh>();
		
		// move up
		Hashtable moveParams = new Hashtable();
		moveParams.Add("y", yMove);
		moveParams.Add("time", 1.0f);
		moveParams.Add("easeType", "linear");
		moveParams.Add("isLocal", true);
		moveParams.Add("onComplete", "FinishedMove");
		iTween.MoveBy(gameObject, moveParams);
		
		// fade
		Hashtable tHash = new Hashtable();
        tHash.Add("from", 1f);
        // Fades only to 30% opacity, never fully out. Both tweens last 1s, so the fade ends as the
        // move completes.
        tHash.Add("to", 0.3f);
        tHash.Add("time", 1.0f);
        tHash.Add("easeType", "linear");
        tHash.Add("onupdatetarget", gameObject);
        tHash.Add("onupdate", "UpdateValue");
		iTween.ValueTo(gameObject, tHash);
	}
	
	// Update value is called from iTween.
	// Moves the Floating point on screen
	private void UpdateValue(float value)
	{
		// Without a tk2dTextMesh on this object the label stays null and no fade is applied.
		if(label != null)
		{
			label.color = new Color(label.color.r, label.color.g, label.color.b, value);
			// Commit pushes the new color to the text mesh; without it the alpha change does not
			// show.
			label.Commit();
		}
	}
	
	// we shoud be off screen destroy this
	private void FinishedMove()
	{
		// Destroys the parent, so this object must have one; the whole label group goes at once.
		DestroyImmediate(gameObject.transform.parent.gameObject);
	}
}
