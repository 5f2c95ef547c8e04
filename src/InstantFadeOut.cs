using UnityEngine;
using System.Collections;

/// <summary>
/// On start, fades this object's tk2dSprite from opaque to transparent over one second on a linear
/// tween.
/// </summary>
public class InstantFadeOut : MonoBehaviour {

	private tk2dSprite mySprite;

	// Use this for initialization
	void Start () {
		mySprite = gameObject.GetComponent<tk2dSprite>();
		Hashtable param = new Hashtable();
		param.Add("from", 1f);
		param.Add("to", 0f);
		param.Add("time", 1f);
		param.Add("easeType", "linear");
		param.Add("onupdatetarget", gameObject);
		param.Add("onupdate", "UpdateValue");
		iTween.ValueTo(gameObject, param);
		
	}

	private void UpdateValue(float value) {
		// The colour is forced to white, so any existing tint is lost during the fade.
		mySprite.color = new Color(1, 1, 1, value);
	}
}
