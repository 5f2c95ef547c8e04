using UnityEngine;

/// <summary>
/// Detects taps on this object's collider. When both press and release hit it and are less than
/// allowedMove pixels apart, it sends ItemTapped with the object's name upwards. A press that
/// starts elsewhere disarms the check until the next press.
/// </summary>
public class TapNotMove : MonoBehaviour {

	public Camera viewCamera;
	public float allowedMove = 20;

	private bool canTest;
	/// <summary>
	/// Never compared before a hit press sets it, because canTest starts false.
	/// </summary>
	private Vector2 startPos = new Vector2(-1, -1);

	void Awake () {
		SetCamera(Camera.main);
	}
	// Use this for initialization
	void Start () {
		// Adds a thin box collider when none exists, so TestHit has something to raycast.
		if(collider == null) {
			BoxCollider myCollider = gameObject.AddComponent<BoxCollider>();
			Vector3 size = myCollider.size;
			size.z = 0.2f;
			myCollider.size = size;
		}
	}

	public void SetCamera(Camera camera) {
		viewCamera = camera;
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.multiTouchEnabled) {
			for(int i = 0; i < Input.touchCount; i++) {
				Touch touch = Input.GetTouch(i);
				// Each newly begun touch re-decides canTest, so the latest touch owns the check.
				if(touch.phase == TouchPhase.Began) {
					canTest = false;
					if(TestHit(touch.position)) {
						startPos = touch.position;
						canTest = true;
					}
				} else if(canTest && touch.phase == TouchPhase.Ended) {
					if(TestHit(touch.position)) {
						TestTapNotMove(touch.position);
					}
				}
			}			
		} else {
			if(Input.GetMouseButtonDown(0)) {
				canTest = false;
				if(TestHit(Input.mousePosition)) {
					startPos = Input.mousePosition;
					canTest = true;
				}
			}
			if(canTest && Input.GetMouseButtonUp(0)) {
				if(TestHit(Input.mousePosition)) {
					TestTapNotMove(Input.mousePosition);
				}
			}
		}
	}
	
	private bool TestHit(Vector2 point) {
		Ray ray = viewCamera.ScreenPointToRay(point);
		RaycastHit hit;
		if(collider.Raycast(ray, out hit, 100000000.0f)) {
			
			// Blocked when any collider lies in front of this one along the same ray.
			if(Physics.Raycast(ray, hit.distance - 0.01f)){
				return false;
			}
			return true;
		}
		return false;
	}
	
	private void TestTapNotMove(Vector2 point) {
		// Example: with the default of 20, a release 15 pixels from the press counts and one 25
		// pixels away is ignored.
		if(Vector2.Distance(startPos, point) < allowedMove) {
			if(gameObject.activeInHierarchy && gameObject.activeSelf) {
				// No receiver is required, so an unhandled tap is silent.
				gameObject.SendMessageUpwards("ItemTapped", gameObject.name, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
