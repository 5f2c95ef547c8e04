/*
 * Tracks the current scene, the previous one and an optional scene to return to after an event,
 * and loads Unity scenes by SceneType. GoToScene is the path for every scene change: it updates
 * the history, shows loading, frees unused assets and loads the matching scene name. The shared
 * instance starts in Splash.
 */
using UnityEngine;

public class NavModule {

	// Instance
	private static NavModule _instance;

	public enum SceneType {
		Map,
		Wardrobe,
		Album,
		Store,
		Street,
		EventShow,
		ShoeCatcher,
		Splash,
		Profile,	
		None
	}
	
	public NavModule(){
		currentScene = SceneType.Splash;
	}
	
	// Instance
    public static NavModule Instance(){   	
	    if(_instance == null){
	    	_instance = new NavModule();
	    }
	    return _instance;
	}
	
	public void Reset(){
		preEventScene = SceneType.None;
	}
	
	/// <summary>
	/// Before any scene change lastScene holds its default, Map. EventShow is swapped for Map, so
	/// going back never reopens an event show.
	/// </summary>
	public void GoToLastScene(){
		if(lastScene == SceneType.EventShow)
		{
			lastScene = SceneType.Map;
		}
		GoToScene(lastScene);	
	}
	
	public void GoToScene(SceneType sceneType){
		// Counts every scene change. Once the count reaches 5, each further change reports to
		// PlayerModule again.
		sceneChangesAfterEventsComplete++;
		if(sceneChangesAfterEventsComplete >= 5)
		{
			PlayerModule.Instance().RegisterDidntQuitAfterEventsComplete();
		}
		
		// Show loading
		if(WorldModule.Instance().currentHUDManager != null){
			WorldModule.Instance().currentHUDManager.ShowLoading();
		}
		
		Resources.UnloadUnusedAssets();


		// Load scene
		lastScene = this.currentScene;
		currentScene = sceneType;
		if(sceneType == SceneType.Map){
			Application.LoadLevel ("MapScene");
		}
		if(sceneType == SceneType.Wardrobe){
			Application.LoadLevel ("WardrobeScene");
		}
		if(sceneType == SceneType.Store){
			Application.LoadLevel ("StoreScene");
		}
		if(sceneType == SceneType.Street){
			if(FrameworkRunner.Instance != null)
				FrameworkRunner.Instance.TrackStartTimedEvent("LoadingTime.Street");
			Application.LoadLevel("StreetScene");
		}
		if(sceneType == SceneType.EventShow){
			Application.LoadLevel("EventScene");
		}
		if(sceneType == SceneType.Album){
			Application.LoadLevel("AlbumScene");
		}
		if(sceneType == SceneType.ShoeCatcher){
			Application.LoadLevel("ShoeCatcherScene");
		}
		if(sceneType == SceneType.Splash) {
			Application.LoadLevel("SplashScene");	
		}
		if(sceneType == SceneType.Profile) {
			Application.LoadLevel("ProfileScene");
		}
	}
	
	public void StorePreEventScene()
	{
		preEventScene = currentScene;
	}
	
	/// <summary>
	/// Clears the stored scene before navigating, so a second call returns false until
	/// StorePreEventScene runs again.
	/// </summary>
	public bool GoToPreEventScene()
	{
		
		Debug.Log("PreEventScene is "+preEventScene);
		if(preEventScene != SceneType.None)
		{
			SceneType tempScene = preEventScene;
			preEventScene = SceneType.None;
			GoToScene(tempScene);
			return true;
		}
		
		return false;
	}
	
	public SceneType lastScene
	{
		get; private set;
	}
	
	public SceneType preEventScene
	{
		get; private set;
	}
	
	// Other data
    public SceneType currentScene;	
	public int sceneChangesAfterEventsComplete;
}
