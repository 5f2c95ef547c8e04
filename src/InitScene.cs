/*
 * Runs the first scene: it fits a background texture to the screen's shape, picks the splash logo
 * for the current language and fades it in, then moves to the splash scene two seconds after
 * start. The background is refitted every frame, so a change in screen size or orientation shows
 * at once.
 */
using UnityEngine;
using System.Collections;

public class InitScene : MonoBehaviour
{
	public GameObject bkrdPlane;
	
	public tk2dSprite logoSprite;
	
	// resolutions
	public Texture2D  iPadTexture;
	public Texture2D  iphone35InchTexture;
	public Texture2D  iphone4InchTexture;
	
	void Awake()
	{
		
	}
	
	void Start()
	{		
		ScaleForDevice();
		string deviceLanguage = "";
		Debug.Log("Device Language is '" + deviceLanguage + "'");
		Debug.Log("Language code is '" + Language.CurrentLanguage().ToString() + "'");
		
		// Each listed language code has its own logo sprite; any other language falls back to the
		// en-US sprite.
		if (Language.CurrentLanguage() == LanguageCode.DE){
			logoSprite.SetSprite("ggg_logo_splash-de");
		}
		else if (Language.CurrentLanguage() == LanguageCode.EN){
			logoSprite.SetSprite("ggg_logo_splash-en");
		}
		else if (Language.CurrentLanguage() == LanguageCode.ES){
			logoSprite.SetSprite("ggg_logo_splash-es");
		}
		else if (Language.CurrentLanguage() == LanguageCode.FR){
			logoSprite.SetSprite("ggg_logo_splash-fr");
		}
		else if (Language.CurrentLanguage() == LanguageCode.IT){
			logoSprite.SetSprite("ggg_logo_splash-it");
		}
		else if (Language.CurrentLanguage() == LanguageCode.NL){
			logoSprite.SetSprite("ggg_logo_splash-nl");
		}
		else if (Language.CurrentLanguage() == LanguageCode.PL){
			logoSprite.SetSprite("ggg_logo_splash-pl");
		}
		else if (Language.CurrentLanguage() == LanguageCode.PT){
			logoSprite.SetSprite("ggg_logo_splash-pt");
		}
		else if (Language.CurrentLanguage() == LanguageCode.RU){
			logoSprite.SetSprite("ggg_logo_splash-ru");
		}
		else if (Language.CurrentLanguage() == LanguageCode.SV){
			logoSprite.SetSprite("ggg_logo_splash-sv");
		}
		else {
			logoSprite.SetSprite("ggg_logo_splash-en-US");
		}
			
		FadeInLogo();
		
		// Invoke finds GoToSplash by name, so renaming it breaks the call without a compile error.
		// The one-second fade ends first, leaving the logo fully visible for about a second.
		Invoke("GoToSplash", 2f);
	}
	
	void Update()
	{
		ScaleForDevice();
	}

	private void ScaleForDeviceOld()
	{
		float s = ResolutionHelper.ScaleUpWide();
		transform.localScale = new Vector3(s, s, 1);
	}
	
	private void ScaleForDevice()
	{
		// Aspect picks the texture: 1024x768 gives 1.33 and the first branch, 960x640 gives 1.5
		// and the second, 1136x640 gives 1.78 and the last.
		float bkrdRatio = (float)Screen.width/(float)Screen.height;
		
		if (bkrdRatio < 1.34f)
		{
			bkrdPlane.renderer.material.mainTexture = iPadTexture;
			float iPadScale = 1.0416666f;
			// With the scales applied the planes come out about 106.7 x 80, 120.5 x 80 and 142 x
			// 80, so every background has the same depth and only its width changes.
			bkrdPlane.transform.localScale = new Vector3(102.4f*iPadScale, 1, 76.8f*iPadScale);
		}
		else if (bkrdRatio < 1.51f)
		{
			bkrdPlane.renderer.material.mainTexture = iphone35InchTexture;
			float iphone35Scale = 1.25f;
			bkrdPlane.transform.localScale = new Vector3(96.4f*iphone35Scale, 1, 64.0f*iphone35Scale);
		}
		else
		{
			bkrdPlane.renderer.material.mainTexture = iphone4InchTexture;
			float iphone4Scale = 1.25f;
			bkrdPlane.transform.localScale = new Vector3(113.6f*iphone4Scale, 1, 64.0f*iphone4Scale);
		}
		
	}
	
	private void FadeInLogo()
	{
		logoSprite.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
		
		Hashtable args = new Hashtable();
		args.Add("from", 0f);
		args.Add("to", 1f);
		args.Add("time", 1f);
		args.Add("easeType", "linear");
		args.Add("onupdatetarget", gameObject);
		args.Add("onupdate", "UpdateValue");
		// iTween moves a value linearly from 0 to 1 over one second and calls UpdateValue on this
		// object with each step, which sets the logo's alpha.
		iTween.ValueTo(gameObject, args);
		
	}
	
	private void UpdateValue(float value)
	{
		logoSprite.color = new Color(1.0f, 1.0f, 1.0f, value);
	}
	
	private void GoToSplash()
	{
		NavModule.Instance().GoToScene(NavModule.SceneType.Splash);
	}
	
	
}
