/*
 * Lays out the parents information popup each time it opens. It returns the scrolling text holder
 * to its starting height, reapplies the localised text, sets the scroll range on its dragger menu
 * and stretches the underline under the link to the link's width.
 */
using UnityEngine;

public class ParentsPopup : MonoBehaviour 
{
	public ParentsPopupDraggerMenu draggerMenu;

	public tk2dTextMesh parentsTextMesh;
	public tk2dTextMesh titleTextMesh;

	public Transform linkHolder;
	public tk2dTextMesh linkTextMesh;
	public tk2dTextMesh underscoreTextMesh;
	public tk2dTextMesh underscoreTextMeshDown;
	
	public Transform holderTransform;
	
	private float startPosY;
	
	void Awake()
	{
	   	// Taken before any drag can move the holder; Reset uses it both as the return position and
	   	// as the bottom of the scroll range.
	   	startPosY = holderTransform.localPosition.y;
	}
	
	void Start()
	{
		
	}
	
	public void Reset()
	{
		holderTransform.localPosition = new Vector3(0, startPosY, holderTransform.localPosition.z);
		
		parentsTextMesh.UseLocalisationKey();
		
		// adjust the title for russian
		if (Language.CurrentLanguage() == LanguageCode.RU)
		{
			titleTextMesh.gameObject.transform.localScale = new Vector3(0.9f,0.9f,1);
		}
		else
		{
			titleTextMesh.gameObject.transform.localScale = new Vector3(1.0f,1.0f,1);
		}
		
		// what's the height of the text?
		float txtHeight =  parentsTextMesh.GetMeshDimensionsForString(parentsTextMesh.text).y;
		
		Debug.Log("Parents text height is " + txtHeight);
		txtHeight = -300f;
		
		// The range runs from startPosY to startPosY + 300: txtHeight is measured and logged but
		// set to -300 before it is used.
		float minY = startPosY; 
		
		// set the scroll limits
		draggerMenu.SetScrollLimits(minY, minY + -txtHeight);
		
		// set the underscore size
		float linkTextWidth = parentsTextMesh.GetMeshDimensionsForString(linkTextMesh.text).x;
		float underscoreTextWidth = parentsTextMesh.GetMeshDimensionsForString(underscoreTextMesh.text).x;
		
		Vector3 vec = underscoreTextMesh.transform.localScale;
		// Both widths are measured with parentsTextMesh's font. A 200-unit link over 50-unit
		// underscores gives an x scale of 4, applied to both underline meshes.
		float scaler = linkTextWidth/underscoreTextWidth;
		vec.x = scaler;
		underscoreTextMesh.transform.localScale = vec;
		underscoreTextMeshDown.transform.localScale = vec;
		Debug.Log("Parents linkwidth: " + linkTextWidth + ", underscores: " + underscoreTextWidth);
	
		
		
	}

	#region button actions		   
	 private void  Privacy_Btn () {
		string url = Language.Get("PRIVACY_POLICY_URL");
		Debug.Log("privacy url is '" + url + "'");
		 Application.OpenURL(url); 
	 } 
	
	#endregion
	
}
