using UnityEngine;

/// <summary>
/// Turns drags into a velocity sent each frame as MoveObject, decays it, and asks the receiver to
/// snap once it is slow.
/// </summary>
public class DragObject : MonoBehaviour
{
	//The object that will receive messages. "SetDragger" and "MoveObject" get the string prefix put in front.
	//Functions used are "MoveObject()", "DoSnap()" and "DoStopSnap()"
	public GameObject dragMessageObject;
	public string dragMessagePrefix = string.Empty;
	
	//Use a specific collider that will allow/deny touches
	public Collider touchInsideCollider;
	
	public float touchToMoveModifier = 4.0f;
	public float maximumVelocity = 20.0f;
	
	//allow snapping to begin
	public bool snappingOn = false; 
	public bool verticalMode = false; //instead of picking Delta X, it will pick delta Y isntead
	
	public float minVelocityBeforeSnap = 0.75f;
	public float decelerationAmount = 0.3f;
	
	public bool tapSnappingOn = false; //allow snapping via tapping on left / right sides of the screen
	private float currentVelocity;
	
	/// <summary>
	/// Cleared by SnapToTarget, so each release triggers at most one snap.
	/// </summary>
	[HideInInspector]
	public bool canSnap = false; //mark to true to let snapping happen. it will turn back on with touch up.
	
	private bool turnedOn = false;
	
	void Awake ()
	{
		// Runs in Awake, so the receiver learns of its dragger before any Start. dragMessageObject
		// must be assigned in the scene.
		dragMessageObject.SendMessage(dragMessagePrefix + "SetDragger", this, SendMessageOptions.DontRequireReceiver);
	}

	void Start () 
	{
		Reset();
	}
	
	public void Reset()
	{
		StopSnap();
		canSnap = true;
		turnedOn = true;
		currentVelocity = 0;
	}
	
	public void AllowInteraction(bool on)
	{
		turnedOn = on;
	}
	
	void Update () 
	{
		if (!turnedOn) 
		{
			return;
		}
		
		if (snappingOn && Mathf.Abs(currentVelocity) < minVelocityBeforeSnap) 
		{
			if (canSnap) 
			{
				SnapToTarget();
			}
		} 
		else 
		{
			// With snapping off, MoveObject is sent every frame, even at zero velocity.
			dragMessageObject.SendMessage(dragMessagePrefix + "MoveObject", currentVelocity, SendMessageOptions.DontRequireReceiver);
			
			ApplyDeceleration ();
		}
	}
	
	void OnDrag (DragGesture gesture)
	{
		if (!turnedOn) 
		{
			return;
		}
		
		//cancel input if this isn't within the collider.
		if (!UtilityFunctions.IsScreenPointWithinCollider ((Vector3)gesture.StartPosition, touchInsideCollider)) 
		{
			return;
		}
		
		if (verticalMode) 
		{
			SetVelocity (gesture.DeltaMove.y);
		}
		else 
		{
			SetVelocity (gesture.DeltaMove.x);
		}
	}
	
	private void OnTap (TapGesture gesture)
	{
		if (!turnedOn || !snappingOn || !tapSnappingOn) 
		{
			return;
		}
		
		// Tap zones are the outer 20% strips, lower half only in Unity screen coordinates.
		if (gesture.Position.x < Screen.width*0.2f)
		{
			if (gesture.Position.y < Screen.height*0.5f) 
			{
				SnapToLeft ();
			}
		}
		else if (gesture.Position.x > Screen.width*0.8f) 
		{
			if (gesture.Position.y < Screen.height*0.5f) 
			{
				SnapToRight ();
			}
		}
	}
	
	void OnFingerDown (FingerDownEvent e)
  	{
		StopSnap();
  	}
	
	void OnFingerUp (FingerUpEvent e)
	{
		AllowSnap();
	}
	
	void SetVelocity (float swipeMagnitude)
	{
		currentVelocity = swipeMagnitude*touchToMoveModifier;
		// Normalised to a 1024-wide screen. DeltaMove 5 at width 2048 gives 5 * 4 * 0.5 = 10,
		// under the cap of 20.
		currentVelocity = currentVelocity *1024.0f/Screen.width;
		if (currentVelocity > maximumVelocity) 
		{
			currentVelocity = maximumVelocity;
		}
		else if (currentVelocity < -maximumVelocity) 
		{
			currentVelocity = -maximumVelocity;
		}
		
	}
	
	/// <summary>
	/// Decay is per frame, not per second. A velocity of 20 at 0.3 stops after about 67 frames.
	/// </summary>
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
	
	void AllowSnap()
	{
		if(!snappingOn) 
		{
			return;
		}
		
		canSnap = true;
		dragMessageObject.SendMessage("DoStopSnap", SendMessageOptions.DontRequireReceiver);
	}
	
	void StopSnap()
	{
		if(!snappingOn) 
		{
			return;	
		}
		
		canSnap = false; 
		dragMessageObject.SendMessage("DoStopSnap", SendMessageOptions.DontRequireReceiver);
		currentVelocity = 0;
	}
	
	void SnapToTarget()
	{
		if(!snappingOn) 
		{
			return;
		}
		
		canSnap = false; 
		currentVelocity = 0;
		
		// Snap time is fixed at 0.5 s regardless of the receiver's own setting.
		dragMessageObject.SendMessage("DoSnap", 0.5f, SendMessageOptions.DontRequireReceiver);
	}
	
	void SnapToLeft()
	{
		if(!snappingOn) 
		{
			return;
		}
	
		dragMessageObject.SendMessage("DoSnapToLeft", SendMessageOptions.DontRequireReceiver);
	}
	
	void SnapToRight()
	{
		if(!snappingOn) 
		{
			return;
		}
		
		dragMessageObject.SendMessage("DoSnapToRight", SendMessageOptions.DontRequireReceiver);
	}
}
