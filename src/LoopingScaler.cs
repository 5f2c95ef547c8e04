using UnityEngine;
using System.Collections;

/// <summary>
/// Pulses this object's scale forever: iTween scales it by scaleBy over 1.5 seconds, then
/// ping-pongs back with sine easing.
/// </summary>
public class LoopingScaler : MonoBehaviour {

	public float scaleBy;

	// Use this for initialization
	void Start () {
		Hashtable param = new Hashtable();
		param.Add("x", scaleBy);
		param.Add("y", scaleBy);
		param.Add("time", 1.5f);
		param.Add("easeType", "easeInOutSine");
		param.Add("looptype", "pingpong");
		iTween.ScaleBy(gameObject, param);
	}
	

}
