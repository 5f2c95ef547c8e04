/*
 * Tweens the attached camera's local position and orthographic size together with iTween, then
 * notifies a caller. ZoomTo starts a MoveTo tween that calls message on sender when it finishes.
 * It also starts a parallel ValueTo tween whose value is written back each frame through
 * UpdateOrthSize.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Camera))]
public class CameraZoomTo : MonoBehaviour 
{
	private Camera myCamera;
	
	void Awake()
	{
		myCamera = gameObject.GetComponent<Camera>();
	}

	public void ZoomTo(Vector3 newPos, float orthSize, GameObject sender, string message)
	{
		Hashtable tweenValues = new Hashtable();
		tweenValues.Add ("x", newPos.x);
		tweenValues.Add ("y", newPos.y);
		tweenValues.Add ("z", newPos.z);
		tweenValues.Add ("time", 1.0f);
		tweenValues.Add ("easeType", "easeInOutSine");
		tweenValues.Add ("isLocal", true);
		// Only the position tween carries the completion callback; both tweens last 1.0 seconds,
		// so they end together.
		tweenValues.Add("onComplete", message);
		tweenValues.Add("onCompleteTarget", sender);
		
		iTween.MoveTo(gameObject, tweenValues);
		
		tweenValues = new Hashtable();
		
		tweenValues.Add ("from", myCamera.orthographicSize);
		tweenValues.Add ("to", orthSize);
		tweenValues.Add ("time", 1.0f);
		tweenValues.Add ("easeType", "easeInOutSine");
		tweenValues.Add("onUpdate", "UpdateOrthSize");
		tweenValues.Add("onUpdateTarget", gameObject);
		
		iTween.ValueTo(gameObject, tweenValues);
	}
	
	public void UpdateOrthSize(float newValue)
	{
		myCamera.orthographicSize = newValue;
	}
}
