/*
 * Scrolls one of three option rows (the eyes, hair or skin holder) sideways with momentum, driven
 * by drags inside a collider or by two arrow buttons. SetNewActiveHolder picks the row, puts every
 * row back at the position captured in OnEnable and sets the row's left limit. Update then moves
 * that row by currentVelocity each frame, clamps it, slows it down and switches the arrows on or
 * off to match.
 */
using UnityEngine;

public class BeautySalonScroller : MonoBehaviour {	
	
	public Collider touchInsideCollider;
	
	public GameObject eyesGroupHolder;
	public GameObject hairGroupHolder;
	public GameObject skinGroupHolder;
	
	private Vector3 eyesGroupStartPos;
	private Vector3 hairGroupStartPos;
	private Vector3 skinGroupStartPos;
	
	/// <summary>
	/// The row Update moves. It stays null until SetNewActiveHolder runs, and while it is null
	/// Update returns before slowing down, so any velocity set earlier is kept.
	/// </summary>
	private GameObject activeScrollingHolder;
	
	public tk2dUIItem scrollLeftButton;
	public tk2dUIItem scrollRightButton;
	
	/// <summary>
	/// A drag delta or arrow speed is multiplied by this, then by 1024 over the screen width, then
	/// clamped to maximumVelocity, giving units moved per frame.
	/// </summary>
	public float touchToMoveModifier = 6;
	public float maximumVelocity = 40;
	/// <summary>
	/// Taken off the speed on each moving frame: from 40 it takes 134 frames to reach zero.
	/// </summary>
	public float decelerationAmount = 0.3f;
	
	public float arrowButtonMoveVelocity = 7.5f;
	
	float currentVelocity;
	float minScrollPosX;
	float maxScrollPosX;
	
	float hudCameraPosY = 12000;

	void OnEnable()
	{
		eyesGroupStartPos = eyesGroupHolder.transform.localPosition;
		hairGroupStartPos = hairGroupHolder.transform.localPosition;
		skinGroupStartPos = skinGroupHolder.transform.localPosition;
	}
	
	/// <summary>
	/// The arrows are shifted to the HUD camera once; the shift adds to their position, so it is
	/// not repeated on each enable.
	/// </summary>
	void Start()
	{
		PositionArrowButtonsToHUDCamera();
	}
	
	void Update () 
	{
		
		if (currentVelocity!=0)
		{
			if (activeScrollingHolder == null)
			{
				return;
			}
			Vector3 currentPosition = activeScrollingHolder.transform.localPosition;
			float newPosXValue = currentPosition.x + currentVelocity;
			
			// A step past either limit snaps the row onto that limit instead of being dropped.
			if (newPosXValue >= minScrollPosX && newPosXValue <= maxScrollPosX)
			{
				activeScrollingHolder.transform.localPosition = new Vector3(newPosXValue, currentPosition.y, currentPosition.z);
			}
			else if (newPosXValue < minScrollPosX)
			{
				activeScrollingHolder.transform.localPosition = new Vector3(minScrollPosX, currentPosition.y, currentPosition.z);
			}
			else if (newPosXValue > maxScrollPosX)
			{
				activeScrollingHolder.transform.localPosition = new Vector3(maxScrollPosX, currentPosition.y, currentPosition.z);
			}
			
			ApplyDeceleration();
			// Passes the unclamped value, so an overshoot still counts as reaching that end.
			EnableDisableArrowButtons(newPosXValue);
		}
		
	}
	
	void PositionArrowButtonsToHUDCamera()
	{
		float mainCamHeight = Camera.main.transform.position.y;
		float yDif = hudCameraPosY - mainCamHeight;
		
		Vector3 leftArrowPos = scrollLeftButton.transform.localPosition;
		leftArrowPos.y += yDif;
		scrollLeftButton.transform.localPosition = leftArrowPos;
		
		Vector3 rightArrowPos = scrollRightButton.transform.localPosition;
		rightArrowPos.y += yDif;
		scrollRightButton.transform.localPosition = rightArrowPos;
	}
	
	public void SetNewActiveHolder(GameObject holderToScroll)
	{
		ResetHolderPositions();
		
		activeScrollingHolder = holderToScroll;
		// Each row gets its own left limit. A holder that matches none of the three keeps the
		// previous limit and leaves the right arrow as it was.
		if (activeScrollingHolder == eyesGroupHolder)
		{
			minScrollPosX = -190;
			scrollRightButton.gameObject.SetActive(true);
		}
		else if (activeScrollingHolder == hairGroupHolder)
		{
			minScrollPosX = -570;
			scrollRightButton.gameObject.SetActive(true);
		}
		else if (activeScrollingHolder == skinGroupHolder)
		{
			minScrollPosX = -190;
			scrollRightButton.gameObject.SetActive(true);
		}
		// The row has just been reset to its start, so the left arrow is hidden.
		scrollLeftButton.gameObject.SetActive(false);
	}
	
	void ResetHolderPositions()
	{
		eyesGroupHolder.transform.localPosition = eyesGroupStartPos;
		hairGroupHolder.transform.localPosition = hairGroupStartPos;
		skinGroupHolder.transform.localPosition = skinGroupStartPos;
	}
	
	void EnableDisableArrowButtons(float currentPosX)
	{
		// A one-unit margin counts a row at -189.5 as at a -190 limit, so the right arrow is
		// hidden and the left arrow shown.
		if (currentPosX <= minScrollPosX+1)
		{
			scrollRightButton.gameObject.SetActive(false);
			scrollLeftButton.gameObject.SetActive(true);
		}
		else if (currentPosX >= maxScrollPosX-1)
		{
			scrollRightButton.gameObject.SetActive(true);
			scrollLeftButton.gameObject.SetActive(false);	
		}
		else
		{
			scrollRightButton.gameObject.SetActive(true);
			scrollLeftButton.gameObject.SetActive(true);
		}
	}
	
	public void LeftArrowPressed()
	{
		Debug.Log("LeftArrowPressed");
		// Positive velocity moves the row right. The speed is 7.5 times 6, or 45, then scaled by
		// 1024 over the screen width: 22.5 on a 2048-wide screen, and 45 clamped to 40 on a
		// 1024-wide one.
		SetVelocity(arrowButtonMoveVelocity);
	}
	
	public void RightArrowPressed()
	{
		Debug.Log("RightArrowPressed");
		SetVelocity(-arrowButtonMoveVelocity);
	}
	
	//event messages from gestures
	void OnDrag(DragGesture gesture)
    {
		// Drags are ignored while the HUD manager reports an open popup, and only drags that began
		// inside touchInsideCollider count.
		if (WorldModule.Instance().currentHUDManager.CheckIsShowingPopup())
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
		// Any touch stops the momentum at once.
		currentVelocity = 0;
    }
	
	void SetVelocity(float swipeMagnitude)
	{
		currentVelocity = swipeMagnitude * touchToMoveModifier;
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
