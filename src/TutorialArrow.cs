/*
 * Points a tutorial arrow sprite at a target and can bounce it. StartTrackingObject stores the
 * target, and Update then turns the sprite toward it every frame. When doBounce is set,
 * StartTrackingObject also restarts a named iTween ping-pong move on the sprite.
 */
using UnityEngine;
using System.Collections;

public class TutorialArrow : MonoBehaviour 
{
	public tk2dSprite arrowSprite;
	public bool doBounce;
	private GameObject trackerObject;

	void Awake()
	{
		trackerObject = null;
	}

	public void BounceUpDown(float amount, float time)
	{
		Hashtable args = new Hashtable();

		args.Add("name", "TutorialArrowBounce");
		args.Add("y", amount);
		args.Add("time", time);
		args.Add("easetype", "EaseOutSine");
		args.Add("looptype", "pingpong");
		args.Add("isLocal", true);
	

		iTween.MoveBy(arrowSprite.gameObject, args);
	}

	public void StopBouncing()
	{
		iTween.StopByName("TutorialArrowBounce");
	}

	public void StartTrackingObject(GameObject anObject)
	{
		trackerObject = anObject;

		if(doBounce)
		{
			StopBouncing();
			BounceUpDown(40f, 1f);
		}
	}

	public void StopTracking()
	{
		trackerObject = null;
	}

	void Update()
	{
		if(trackerObject != null)
		{
			Vector3 trackPos = trackerObject.transform.position;

			// The look direction runs from the target to this object, and only the quaternion's z
			// and w parts are kept before the rotation is applied.
			Quaternion lookRotation = Quaternion.LookRotation(transform.position - trackPos, Vector3.forward);
			lookRotation.x = 0;
			lookRotation.y = 0;
			arrowSprite.transform.rotation = lookRotation;
		}
	}
}
