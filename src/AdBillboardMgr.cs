/*
 * On start, localises the billboard's text and picks its background texture from the screen's
 * aspect ratio, keeping one plane scale for both textures.
 */
using UnityEngine;

public class AdBillboardMgr : MonoBehaviour
{
	public GameObject	bkrdPlane;

	public	Texture2D	iphoneTexture;
	public	Texture2D	iPadTexture;

	private void Start()
	{
		Localiser.DoTextLocalisations(gameObject);
		ScaleForDevice();
	}

	private void ScaleForDevice()
	{
		float ratio = (float)Screen.width / (float)Screen.height;
		
		// Screens narrower than ResolutionHelper.baseRatio get the iPad texture, and all others
		// the iPhone texture.
		if( ratio < ResolutionHelper.baseRatio ) // ipad
		{
			bkrdPlane.renderer.material.mainTexture	= iPadTexture;
			bkrdPlane.transform.localScale 			= new Vector3(0.195f, 1f, 0.2f);
		}
		else
		{
			bkrdPlane.transform.localScale 			= new Vector3(0.195f, 1f, 0.2f);
			bkrdPlane.renderer.material.mainTexture	= iphoneTexture;
		}
	}
}
