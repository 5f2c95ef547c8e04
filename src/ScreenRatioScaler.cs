using UnityEngine;

public class ScreenRatioScaler : MonoBehaviour {
	
		
	// Use this for initialization
	void Start () {
		ScaleForDevice();
	}
	
	// Update is called once per frame
	void Update () {
		// Reapplied every frame so the scale follows screen size changes.
		ScaleForDevice();
	}
	
	private void ScaleForDevice()
	{
		float scaler = ResolutionHelper.ScaleUpWide();		
		transform.localScale = new Vector3(scaler, scaler, 1);
	}
}
