/*
 * Places HUD objects by screen fraction and supplies scale factors chosen by aspect ratio.
 * SetBoundaryFactors must be called before PercentageTransform: it computes the screen margin and
 * stores Camera.main, and PercentageTransform needs that camera. FindWorldPosition can clamp the
 * fractions into that margin. The static Scale methods read Screen on each call and compare
 * width/height with baseRatio 1.49, so they work without the instance.
 */
using UnityEngine;

public class ResolutionHelper {
	
	//Singleton	
	private static ResolutionHelper _instance;
	
	
	
	private	Camera viewCamera;
	
	public float leftBoundaryFactor;
	public float rightBoundaryFactor;
	public float topBoundaryFactor;
	public float bottomBoundaryFactor;
	
	public const float offScreenRight = 1500f;	
	public const float offScreenBottom = -600f;
	public const float baseRatio = 1.49f;

	
	
	//CONSTRUCTOR
	public ResolutionHelper () { }
	
	/**** Singleton Pattern ****/
	public static ResolutionHelper Instance ()
	{
		// The instance is created on first use, but its boundary factors stay zero and its camera
		// null until SetBoundaryFactors runs.
		if (_instance == null)
			_instance = new ResolutionHelper ();
		return _instance;
	}
	/**** *** ****/
	
	public void SetBoundaryFactors()
	{
		
		float ratio = (float)Screen.width / (float)Screen.height;
		
		bottomBoundaryFactor = 0.11f;		
		topBoundaryFactor = 1 - bottomBoundaryFactor;
		// Dividing by the aspect ratio makes the side margin the same size in pixels as the
		// vertical one. At 1920x1080 the ratio is 1.778 and left is 0.0619; 0.0619*1920 and
		// 0.11*1080 both come to about 119 px.
		leftBoundaryFactor = bottomBoundaryFactor / ratio;
		rightBoundaryFactor = 1 - leftBoundaryFactor;
		
		Debug.Log("Boundary ("+leftBoundaryFactor+", "+rightBoundaryFactor+", "+topBoundaryFactor+", "+bottomBoundaryFactor+")");
		
		SetCamera(Camera.main);
	}
	
	public void SetCamera(Camera aCamera)
	{
		viewCamera = aCamera;
	}
	
	/*
		TO PERCENTAGE TRANSFORM
		param hudObject - the object to reset
		param screenFactors - 2 multipliers (x, y), 0=LEFT/BOTTOM, 1=RIGHT/TOP
		param outsideLimitsAllowed - use the LimitScreenFactors callback to stop items appearing outside of screen
	*/
	public ResolutionChange PercentageTransform(GameObject hudObject, Vector2 screenFactors, bool outsideLimitsAllowed=false)
	{
		// The scaler is the object's current localScale, unchanged, and the world position keeps
		// the object's depth from the camera.
		return new ResolutionChange () 
		{ 
			worldPosition = FindWorldPosition(viewCamera, hudObject.transform.position, screenFactors, outsideLimitsAllowed), 
			scaler = FindScale(hudObject) 
		};		
	}
	
	
	public static float ScaleTopHUD()
	{
		float ratio = (float)Screen.width / (float)Screen.height;
		
		if(ratio < baseRatio)
		{
			return 0.75f;
		}
		else
		{
			return 0.9f;
		}		
	}
	
	public static float ScaleDownNarrow()
	{
		float ratio = (float)Screen.width / (float)Screen.height;
		
		if(ratio < baseRatio)
		{
			// On narrow screens the scale shrinks in proportion: 4:3 gives 1.333/1.49 ≈ 0.895. At
			// 1.49 or wider the result is 1.
			return ratio / baseRatio;
		}
		else
		{
			return 1f;
		}		
		
		
	}
	
	public static Vector2 balloonWorldPosition;
	public static float ScaleUpWide()
	{
		return ScaleUpWide(0f);
	}
	public static float ScaleUpWide(float special)
	{
		
		float ratio = (float)Screen.width / (float)Screen.height;
		
		// A non-zero special value replaces 1.12 only on wide screens. Below baseRatio the result
		// is 1, whatever special is.
		if(ratio >= baseRatio) {			
			if(special != 0f) {
				return special;
			}
			return 1.12f;
		}
		else{
			return 1f;
		}
	}
	
	/////////////////HELPERS
	private Vector3 FindWorldPosition(Camera camera, Vector3 originalPosition, Vector2 screenFactors, bool outsideLimitsAllowed)
	{
		if(!outsideLimitsAllowed)
		{
			screenFactors = LimitScreenFactors(screenFactors);
		}
		
		
		// Screen fractions become pixels, and z is the object's distance from the camera, which
		// ScreenToWorldPoint uses as the depth. For example, (0.5, 0.5) maps to the screen centre
		// at the object's original depth.
		Vector3 viewPortScreenPosition = new Vector3(
			Screen.width * screenFactors.x,
			Screen.height * screenFactors.y,
			originalPosition.z - camera.transform.position.z);
		
		return camera.ScreenToWorldPoint(viewPortScreenPosition);
	}
	
	private Vector3 FindScale(GameObject hudObject)
	{
		return hudObject.transform.localScale;
	}
	
	private Vector2 LimitScreenFactors(Vector2 screenFactors)
	{
		
		float newX = Mathf.Clamp(screenFactors.x, leftBoundaryFactor, rightBoundaryFactor);
		float newY = Mathf.Clamp(screenFactors.y, bottomBoundaryFactor, topBoundaryFactor);
		
		return new Vector2(newX, newY);
	}
}
