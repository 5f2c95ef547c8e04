/*
 * Handles the buttons of a popup shown when something can't be afforded. Each button closes the
 * popup through ShopManager when the current scene is Store, or otherwise by sending
 * CloseAffordPopup upwards to a parent. Two buttons then change scene, and both Start and Setup
 * localise the popup's texts.
 */
using UnityEngine;

public class AffordPopup : MonoBehaviour 
{
	void Start () 
	{
		Localiser.DoTextLocalisations(gameObject);
	}
	
	public void Setup()
	{
		Localiser.DoTextLocalisations(gameObject);
	}
	
	void Ok_Btn()
	{
		if (NavModule.Instance().currentScene == NavModule.SceneType.Store)
		{
			ShopManager.Instance.CloseAffordPopup();
		}
		else
		{
			SendMessageUpwards("CloseAffordPopup");
		}
	}
	
	void GoToFactory_Btn()
	{
		// The popup stays open when the tutorial module refuses to start the mini-game tutorial.
		if (!TutorialModule.Instance().CanStartMiniGameTutorial())
		{
			return;
		}
		
		if (NavModule.Instance().currentScene == NavModule.SceneType.Store)
		{
			ShopManager.Instance.CloseAffordPopup();
		}
		else
		{
			SendMessageUpwards("CloseAffordPopup");
		}
		
		NavModule.Instance().GoToScene(NavModule.SceneType.ShoeCatcher);
	}
	
	void GoToMap_Btn()
	{
		if ( TutorialModule.Instance().IsStartTutorial() )
		{
			return;
		}
		
		if (NavModule.Instance().currentScene == NavModule.SceneType.Store)
		{
			ShopManager.Instance.CloseAffordPopup();
		}
		else
		{
			SendMessageUpwards("CloseAffordPopup");
		}
		
		PlayerModule.Instance().forceShowAllEventsDonePopup = true; 
		
		NavModule.Instance().GoToScene(NavModule.SceneType.Map);
	}
}
