/*
 * Scrolls the view camera sideways with momentum. A drag that starts inside touchInsideCollider
 * sets a velocity, and Update moves the camera opposite to it each frame, clamps it between the
 * scroll limits and slows it down. A finger down stops motion, and DisallowScrolling makes Update
 * and OnDrag do nothing.
 */
using UnityEngine;

public class ShopScroller : MonoBehaviour {
	
	public CameraDragger viewCamera;
	public Collider touchInsideCollider;
	
	public float touchToMoveModifier = 4;
	public float maximumVelocity = 20;
	public float decelerationAmount = 0.3f;
	
	float currentVelocity;
	bool turnedOn;
	
	float minScrollPosX;
	float maxScrollPosX;

	// Use this for initialization
	void Start () 
	{
		turnedOn = true;
		Reset();
	}
	
	public void SetCameraScrollLimits(tk2dSprite endWallSprite)
	{
		minScrollPosX = 640;
		// With the end wall at x 3000 and 200 wide, the camera may go from 640 to 2260.
		maxScrollPosX = endWallSprite.transform.localPosition.x - 640 - Mathf.Abs(endWallSprite.GetBounds().size.x * 0.5f);
	}
	
	public void Reset()
	{
		currentVelocity = 0;
	}
	
	public void DisallowScrolling()
	{
		Debug.Log("Disallow scrolling");
		turnedOn = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (turnedOn == false)
		{
			return;
		}
		
		if (currentVelocity != 0)
		{
			Vector3 currentPosition = viewCamera.transform.localPosition;
			// Subtracting makes the camera move against the drag, so the scene seems to follow the
			// finger.
			float newPosXValue = currentPosition.x - currentVelocity;
			
			if (newPosXValue < minScrollPosX)
			{
				newPosXValue = minScrollPosX;
			}
			else if (newPosXValue > maxScrollPosX)
			{
				newPosXValue = maxScrollPosX;
			}
			
			viewCamera.transform.localPosition = new Vector3(newPosXValue, currentPosition.y, currentPosition.z);
			
			ApplyDeceleration();
		}
	}
	
	//event messages from gestures
	void OnDrag(DragGesture gesture)
    {
		if (turnedOn == false)
		{
			return;
		}
		
		if (!UtilityFunctions.IsScreenPointWithinCollider(gesture.StartPosition, touchInsideCollider))
		{
			return;
		}
		
        SetVelocity(gesture.DeltaMove.x);
    }
	
	void OnFingerDown (FingerDownEvent e) 
	{
		currentVelocity = 0;
    }
	
	void SetVelocity(float swipeMagnitude)
	{
		currentVelocity = swipeMagnitude * touchToMoveModifier;
		// A 10-pixel drag times 4 gives 40, and on a 2048-wide screen it is scaled to 20, which is
		// exactly maximumVelocity.
		currentVelocity = currentVelocity * 1024f / Screen.width;
		
		if (currentVelocity > maximumVelocity)
		{
			currentVelocity = maximumVelocity;
		}
		else if (currentVelocity < -maximumVelocity)
		{
			currentVelocity = -maximumVelocity;
		}
	}
	
	void ApplyDeceleration()
	{
		if (currentVelocity > 0)
		{
			currentVelocity -= decelerationAmount;
			if (currentVelocity < 0)
			{
				currentVelocity = 0;
			}
		}
		else if (currentVelocity < 0)
		{
			currentVelocity += decelerationAmount;
			if (currentVelocity > 0)
			{
				currentVelocity = 0;
			}
		}
	}
}
