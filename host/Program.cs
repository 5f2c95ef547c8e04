using UnityEngine;

/// <summary>
/// Does the engine's part for the launch scene and no more: makes the scene's objects, with blank placeholders for the
/// art, and runs frames until the game loads the next level. The game's scripts do the rest.
/// </summary>
public static class Program
{
	public static int Main()
	{
		new GameObject("FrameworkRunner").AddComponent<FrameworkRunner>();

		GameObject bkrdPlane = new GameObject("BkrdPlane");
		bkrdPlane.AddComponent<Renderer>().material = new Material();
		tk2dSprite logoSprite = new GameObject("Logo").AddComponent<tk2dSprite>();

		InitScene initScene = new GameObject("InitScene").AddComponent<InitScene>();
		initScene.bkrdPlane = bkrdPlane;
		initScene.logoSprite = logoSprite;
		initScene.iPadTexture = new Texture2D(1, 1);
		initScene.iphone35InchTexture = new Texture2D(1, 1);
		initScene.iphone4InchTexture = new Texture2D(1, 1);

		// Ten seconds of frames is far more than the launch scene's two.
		bool loaded = PlayerLoop.RunUntil(() => Application.loadedLevelName == "SplashScene", 300);
		Debug.Log("Logo shown: " + logoSprite.CurrentSprite.name + ", alpha " + logoSprite.color.a);
		return loaded ? 0 : 1;
	}
}
