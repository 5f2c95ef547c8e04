using UnityEngine;

/// <summary>
/// A button that raycasts touches or mouse presses itself and sends its message to messageTarget
/// only for a real tap. The press must start and end on this collider with nothing in front, and,
/// when limits are set, stay within allowedTime seconds and allowedMove pixels. While pressed it
/// scales up and shows the pressed sprite; release restores the scale. A distinct selected sprite
/// makes it a toggle that stays selected after a press. Disabled buttons ignore all input.
/// </summary>
public class StrictButton : MonoBehaviour {

	
	public Camera overrideViewCamera;
	public Camera viewCamera;

	public GameObject messageTarget;
	
	public string message;
	
	/// <summary>
	/// Maximum seconds between press and release; zero or less turns the check off.
	/// </summary>
	public float allowedTime = 0.5f;		
	
	/// <summary>
	/// Maximum pixel distance between press and release positions; zero or less turns the check
	/// off.
	/// </summary>
	public float allowedMove;									
	
	public float pressedStateScale = 1.2f;						
	public string pressedStateSpriteName = "";
	public string disabledStateSpriteName = "";
	public string selectedStateSpriteName = "";

	/// <summary>
	/// Fractions of Screen.width. Points left of the left limit or right of the right limit never
	/// hit, and zero turns a limit off; for example, a left limit of 0.5 ignores the left half of
	/// the screen.
	/// </summary>
	public float xScreenLeftLimit;
	public float xScreenRightLimit;

	/// <summary>
	/// Cleared when a held press slides off the button so it can't re-press mid-gesture; set again
	/// on every release.
	/// </summary>
	private bool canTest;
	private double timePressedDown;
	private Vector2 downPos;
	private int normalStateSpriteID;
	private int pressedStateSpriteID;
	private int disabledStateSpriteID;
	private int selectedStateSpriteID;
	
	private Vector3 normalStateScale;
	private tk2dSprite buttonSprite;
	
	private bool buttonIsDown;
	private bool isDisabled;
	private bool isSelected;
	private bool isToggleButton;
	private bool spriteIdsSet;

	
	// Use this for initialization
	void Awake () {
		if(overrideViewCamera != null) {
			viewCamera = overrideViewCamera;
		} else {
			viewCamera = Camera.main;
		}
		buttonSprite = gameObject.GetComponent<tk2dSprite>();
		if(buttonSprite != null) {
			SetupSpriteIDs();
		}
	}
	
	void Start () {
		
		
		// Adds a thin box collider when none exists so TestHit has a collider to raycast; only the
		// depth is set explicitly.
		if(collider == null) {
			BoxCollider myCollider = gameObject.AddComponent<BoxCollider>();
			Vector3 size = myCollider.size;
			size.z = 0.2f;
			myCollider.size = size;
		}
		
		
		
		buttonSprite = gameObject.GetComponent<tk2dSprite>();
		if(buttonSprite != null) {
			SetupSpriteIDs();
		}
		
		// Pressed and released scales are computed from this captured value, so later outside
		// scale changes are overwritten on the next press.
		normalStateScale = transform.localScale;
		
		buttonIsDown = false;
		
		canTest = true;
	}

	public void SetupSpriteIDs() {
		spriteIdsSet = true;
		isToggleButton = false;
		normalStateSpriteID = buttonSprite.spriteId;
		// An empty state name falls back to the normal sprite, so that state shows no visual
		// change.
		pressedStateSpriteID = pressedStateSpriteName.Length > 0 ? buttonSprite.GetSpriteIdByName(pressedStateSpriteName) : normalStateSpriteID;
		disabledStateSpriteID = disabledStateSpriteName.Length > 0 ? buttonSprite.GetSpriteIdByName(disabledStateSpriteName) : normalStateSpriteID;
		selectedStateSpriteID = selectedStateSpriteName.Length > 0 ? buttonSprite.GetSpriteIdByName(selectedStateSpriteName) : normalStateSpriteID;
		// Only a distinct selected sprite marks the button as a toggle; toggle buttons keep their
		// current sprite on release.
		if(selectedStateSpriteID != normalStateSpriteID) {
			isToggleButton = true;
		}
	}

	public void SwapSprite(string spritename) {
		buttonSprite.SetSprite(spritename);
		// Re-reads the IDs so the new sprite becomes the normal state, and recalculates
		// isToggleButton.
		SetupSpriteIDs();
	}
	
	private void PressButton() {
		ButtonIsUp();
		if(selectedStateSpriteID != normalStateSpriteID) {
			SelectButton();
		}
		if(messageTarget == null) {
			Debug.LogWarning("Strict button has no target!" + (gameObject.transform.parent != null ? gameObject.transform.parent.gameObject.name : gameObject.name) + " (message: " + message + ")");
			return;
		}
		// An inactive target receives nothing, but the press still counts and the button is still
		// selected.
		if(messageTarget.activeInHierarchy && messageTarget.activeSelf) {
			messageTarget.SendMessage(message);
		}
	}
	
	private void ButtonIsDown(Vector2 position) {
		buttonIsDown = true;
		downPos = position;
		
		gameObject.transform.localScale = new Vector3(normalStateScale.x * pressedStateScale, normalStateScale.y * pressedStateScale, normalStateScale.z);
		if(buttonSprite != null) {
			buttonSprite.spriteId = pressedStateSpriteID;
		}
		
		// Local clock seconds since 1970; only the difference from TestTapNotMove's reading is
		// used.
		System.DateTime epoch = new System.DateTime(1970, 1, 1);
        System.TimeSpan cur_time = System.DateTime.Now.Subtract(epoch);
       	timePressedDown = cur_time.TotalSeconds;
	}
	
	private void ButtonIsUp() {
		buttonIsDown = false;
		
		gameObject.transform.localScale = new Vector3(normalStateScale.x, normalStateScale.y, normalStateScale.z);
		// Toggle buttons keep whatever sprite SelectButton set.
		if(buttonSprite != null && !isToggleButton) {
			buttonSprite.spriteId = normalStateSpriteID;
		}
	}
	
	public void DisableButton() {
		isDisabled = true;
		if(buttonSprite != null) {
			buttonSprite.SetSprite(disabledStateSpriteID);
		}
	}
	public void EnableButton() {
		isDisabled = false;
		if(buttonSprite != null) {
			if(isSelected) {
				buttonSprite.SetSprite(selectedStateSpriteID);
			} else {
				buttonSprite.SetSprite(normalStateSpriteID);
			}
		}
	}
	
	public void SelectButton() {
		isSelected = true;
		if(buttonSprite != null) {
			buttonSprite.SetSprite(selectedStateSpriteID);
		}
	}

	public void DeselectButton() {
		isSelected = false;
		if(buttonSprite != null) {
			buttonSprite.SetSprite(normalStateSpriteID);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(isDisabled) {
			return;
		}
		if(Input.multiTouchEnabled) {
			// Every touch is examined, so any finger can press or release this button.
			for(int i = 0; i < Input.touchCount; i++) {
				Touch touch = Input.GetTouch(i);
				if(canTest) {
					if(touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved) {
						if(TestHit(touch.position)) {
							if(!buttonIsDown) {
								ButtonIsDown(touch.position);
							}
						} else {
							// A touch that moves off the button releases it and blocks retesting
							// until some touch ends.
							canTest = false;
							ButtonIsUp();
						}
					}
				}
						
				// A release counts only if it lands on the button while it is held down; otherwise
				// the button resets. canTest is re-armed either way.
				if(touch.phase == TouchPhase.Ended) {
					bool done = false;
					if(TestHit(touch.position) && buttonIsDown) {
						done = TestTapNotMove(touch.position);
					}
					if(!done) {
						ButtonIsUp();
					}
					canTest = true;
				}
			}			
		} else {
			// Mouse mode mirrors touch mode: a held left button presses, and dragging off releases
			// and disarms.
			if(canTest && Input.GetMouseButton(0)) {
				if(gameObject.transform.parent != null && gameObject.transform.parent.name == "AdBillboard") {
					Debug.Log("mousedown: " + gameObject.transform.name);
				}
				if(TestHit(Input.mousePosition)) {
					if(gameObject.transform.parent != null && gameObject.transform.parent.name == "AdBillboard") {
						Debug.Log("mousedown is hit: " + gameObject.transform.name);
					}
					if(!buttonIsDown) {
						ButtonIsDown(Input.mousePosition);
					}
				} else {
					if(gameObject.transform.parent != null && gameObject.transform.parent.name == "AdBillboard") {
						Debug.Log("mousedown is NOT hit: " + gameObject.transform.name);
					}
					canTest = false;
					ButtonIsUp();
				}
			}
			
			if(Input.GetMouseButtonUp(0)) {
				bool done = false;
				if(TestHit(Input.mousePosition) && buttonIsDown) {
					done = TestTapNotMove(Input.mousePosition);
				}
				if(!done) {
					ButtonIsUp();
				}
				canTest = true;
			}
		}
	}

	private bool TestTapNotMove(Vector2 point) {
		System.DateTime epoch = new System.DateTime(1970, 1, 1);
        System.TimeSpan cur_time = System.DateTime.Now.Subtract(epoch);
       	double timePressedUp = cur_time.TotalSeconds;
		double difference = timePressedUp - timePressedDown;
		// Example: with allowedTime 0.5, a press held 0.7 seconds fails, so the scale resets and
		// no message is sent.
		if(allowedTime > 0 && difference > allowedTime) {
			ButtonIsUp();
			return false;
		}
		
		if(allowedMove > 0 && Vector2.Distance(downPos, point) > allowedMove) {
			ButtonIsUp();
			return false;
		}
		
		PressButton();
		return true;
	}
	
	
	private bool TestHit(Vector2 point) {
		// Screen limits are checked before any raycast.
		if(xScreenLeftLimit != 0 && point.x < Screen.width * xScreenLeftLimit) {
			return false;
		}
		if(xScreenRightLimit != 0 && point.x > Screen.width * xScreenRightLimit) {
			return false;
		}
		Ray ray = viewCamera.ScreenPointToRay(point);
		RaycastHit hit;
		if(collider.Raycast(ray, out hit, 100000000.0f)) {
			
			// A second ray that stops just short of this collider finds any collider in front;
			// such a blocker cancels the hit.
			if(Physics.Raycast(ray, hit.distance - 0.01f)){
				return false;
			}
			
			return true;
		}
		return false;
	}
}
