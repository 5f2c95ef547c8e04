using UnityEngine;

/// <summary>
/// Start and Update are empty, so this component does nothing per frame.
/// </summary>
public class InteriorItem : MonoBehaviour {
	
	private float tileWidth;
	private float tileHeight;
	private Vector2 storePosition;

	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
}
