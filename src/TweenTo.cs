using UnityEngine;
using System.Collections;

/// <summary>
/// Moves this object to a local position and scales it in x and y over one second with sine easing;
/// when the move finishes, iTween sends message to sender.
/// </summary>
public class TweenTo : MonoBehaviour {

	public void ZoomTo(Vector3 newPos, float scaler, GameObject sender, string message) {
		Hashtable param = new Hashtable();
		param.Add("x", newPos.x);
		param.Add("y", newPos.y);
		param.Add("z", newPos.z);
		param.Add("time", 1.0f);
		param.Add("easeType", "easeInOutSine");
		param.Add("isLocal", true);
		param.Add("onComplete", message);
		param.Add("onCompleteTarget", sender);
		iTween.MoveTo(gameObject, param);

		// The z scale is left unchanged, and only the move tween carries the completion callback.
		Hashtable scaleParam = new Hashtable();
		scaleParam.Add("x", scaler);
		scaleParam.Add("y", scaler);
		scaleParam.Add("time", 1.0f);
		scaleParam.Add("easeType", "easeInOutSine");
		scaleParam.Add("isLocal", true);
		iTween.ScaleTo(gameObject, scaleParam);
	}
}
