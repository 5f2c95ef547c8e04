/*
 * Lets the player pick a UI language: each language button passes a LanguageCode to
 * ChangeLanguage, which switches the active language and then re-applies localised text to this
 * screen, the current HUD and, for some scenes, one scene-specific singleton. Setup localises the
 * screen's own text.
 */
using UnityEngine;

public class LanguageScreen : MonoBehaviour {
        
    	public void Setup(){
		// Apply the localisation strings
		Localiser.DoTextLocalisations(gameObject);
	} 

	/// <summary>
	/// The language is switched before any Relocalise call so that the refreshed text reads the new
	/// language. Only Splash, Wardrobe, ShoeCatcher, Store and Album get a scene-specific refresh;
	/// in other scenes, such as Street or Profile, only this screen and the HUD are updated.
	/// </summary>
	void ChangeLanguage(LanguageCode code){
		Language.SwitchLanguage(code);
		Localiser.DoTextLocalisations(gameObject);
		WorldModule.Instance().currentHUDManager.Relocalise();
		
		if(NavModule.Instance().currentScene == NavModule.SceneType.Splash){
			SplashHUD.Instance.Relocalise();
		} else if(NavModule.Instance().currentScene == NavModule.SceneType.Wardrobe){
			WardrobeDresser.Instance.Relocalise();
		} else if(NavModule.Instance().currentScene == NavModule.SceneType.ShoeCatcher){
			MiniGameHUD.Instance.Relocalise();
		}else if( NavModule.Instance().currentScene == NavModule.SceneType.Store){
			ShopManager.Instance.Relocalise();
		}else if(NavModule.Instance().currentScene == NavModule.SceneType.Album){
			AlbumEditor.Instance.Relocalise();
		}
		

	}

	void Close_Btn(){

		// Closing is routed through the current HUD manager rather than this object deactivating
		// itself.
		WorldModule.Instance().currentHUDManager.HideLanguageScreen();

	}

	void English_Btn(){
		ChangeLanguage(LanguageCode.EN);
	}

	void Dutch_Btn(){
		ChangeLanguage(LanguageCode.NL);
	}

	void German_Btn(){
		ChangeLanguage(LanguageCode.DE);
	}

	void French_Btn(){
		ChangeLanguage(LanguageCode.FR);
	}
	
	void Spanish_Btn(){
		ChangeLanguage(LanguageCode.ES);
	}

	void Swedish_Btn(){
		ChangeLanguage(LanguageCode.SV);
	}

	void Polish_Btn(){
		ChangeLanguage(LanguageCode.PL);
	}

	void Italian_Btn(){
		ChangeLanguage(LanguageCode.IT);
	}

	void Russian_Btn(){
		ChangeLanguage(LanguageCode.RU);
	}

	void Portuguese_Btn(){
		ChangeLanguage(LanguageCode.PT);
	}




}
