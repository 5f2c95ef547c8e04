/*
 * Shows an in-game ad billboard on this object, starting with a backup panel and switching to a
 * billboard passed to SendAdObject. ResizePanel scales the object from the current IgaPanel's
 * texture, and a tap near the ad on screen opens that panel's link.
 */
using UnityEngine;
using Spil;

public class InGameAd : MonoBehaviour
{
	public Camera aHitCamera;
	
	public Material inGameAdMaterial;
	public GameObject backUpPanel;
	
	private IgaPanel igaPanel;

	void Awake(){
		igaPanel = backUpPanel.GetComponent<IgaPanel>();
		igaPanel.link = "http://hastrk3.com/serve?action=click&publisher_id=YOUR_PUBLISHER_ID&site_id=YOUR_SITE_ID&offer_id=YOUR_OFFER_ID&sub_campaign=shopaholic2_android";
		ResizePanel();
	}
	

	// new panel interface
	public void SendAdObject(GameObject billboard, int billboardNum)
	{
		Debug.Log("InGameAd " + billboardNum + " : SendAdObject: '" + billboard.name + "'");

		// The billboard is parented at this object's origin with the shared ad material. If it has
		// no IgaPanel, igaPanel becomes null: the previous scale stays and taps only log.
		backUpPanel.SetActive(false);
		
		billboard.transform.parent = transform;
		billboard.transform.localPosition = Vector3.zero;
		billboard.renderer.material = inGameAdMaterial;

		igaPanel = billboard.GetComponent<IgaPanel>();
		if(igaPanel != null){
			Debug.Log ("InGameAd " + billboardNum + ": Have panel component");
			ResizePanel();
		}
		else{
			Debug.Log ("InGameAd " + billboardNum + ": NULL panel component");
		}
	}
		
	public void ResizePanel()
	{
    
        float textureWidth = igaPanel.texture.width;
        float textureHeight = igaPanel.texture.height;
        float ratio = textureWidth/textureHeight;
           
        Debug.Log("InGameAd texture size is:" + textureWidth + ", " + textureHeight + ". Ratio:" + ratio);

        // determine panel type for scaler - wide textures use the panel width
        float panelWidth = 0.184f;
        float panelHeight = 0.137f;

        float scaler = panelHeight;

        // Texture aspect is compared with the panel aspect 0.184/0.137, about 1.34. A 512x256
        // texture (ratio 2) is scaled by the width 0.184, a 256x256 one (ratio 1) by the height
        // 0.137.
        if (ratio >= panelWidth/panelHeight)
        {
            scaler = panelWidth;
        }
        Debug.Log("InGameAd scaler is " + scaler);


        // Both x and y are negative, so the billboard is flipped on both axes.
        transform.localScale = new Vector3(-scaler, -scaler, 1);
    }


	#region Touch events
	
	void OnTap(TapGesture gesture)
	{
		if (WorldModule.Instance().currentHUDManager.CheckIsShowingPopup()) { return; }
		
		Debug.Log ("InGameAd: on tap");
		Vector3 pos = aHitCamera.WorldToScreenPoint(transform.position);
		
		// The tap must start within a fifth of the screen height of the ad's projected centre, for
		// example 192 pixels on a 960-pixel-tall screen; the depth of the projected point is
		// dropped.
		float dist = Vector2.Distance(gesture.StartPosition, pos);
		float minDist = Screen.height * 0.2f;
		Debug.Log ("InGameAd: Distance is " + dist + " / " + minDist);

		if (dist < minDist){
			if (igaPanel == null) 
			{
				Debug.Log ("InGameAd: igapanel is null");
				return; 
			}
			else{
				Debug.Log ("InGameAd: Showing link");
				igaPanel.ShowLink();
			}
		}
	}

	#endregion
}
