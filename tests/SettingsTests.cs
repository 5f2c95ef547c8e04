/*
 * Checks settings behaviour: language switching and relocalisation of child text, sound flags that
 * persist across RestartGame, the credits list, and HUD back and scene buttons driven through
 * NavModule. Screens are built on fresh GameObjects and driven by pressing named buttons.
 */
using UnityEngine;
using Xunit;

public class SettingsTests : GameTest
{
	/// <summary>
	/// A text mesh under the screen with a localisation key must read Settings after Setup and
	/// Einstellungen after German_Btn.
	/// </summary>
	[Fact]
	public void LanguageButtonSwitchesTheLanguageAndRelocalisesTheScreen()
	{
		MakeHUD();
		LanguageScreen screen = new GameObject("LanguageScreen").AddComponent<LanguageScreen>();
		tk2dTextMesh title = new GameObject("Title").AddComponent<tk2dTextMesh>();
		title.transform.parent = screen.transform;
		title.localisationKey = "SETTINGS_TITLE";
		screen.Setup();
		Assert.Equal("Settings", title.text);

		Press(screen, "German_Btn");

		Assert.Equal(LanguageCode.DE, Language.CurrentLanguage());
		Assert.Equal("Einstellungen", title.text);
	}

	/// <summary>
	/// One SFX press before a restart shows the sfx sprite off and leaves music up; a Music press
	/// then has both flags off after the next restart.
	/// </summary>
	[Fact]
	public void SoundButtonsSaveTheirFlagsForTheNextStart()
	{
		Press(MakeSettingsScreen(), "SFX_Btn");

		RestartGame();
		PauseSettingsScreen screen = MakeSettingsScreen();
		Assert.Equal("shared_button_Sfx-Off", screen.sfxButtonSprite.CurrentSprite.name);
		Assert.Equal("shared_button_Music-Up", screen.musicButtonSprite.CurrentSprite.name);
		Press(screen, "Music_Btn");

		RestartGame();
		Assert.False(AudioModule.Instance().musicOn);
		Assert.False(AudioModule.Instance().sfxOn);
	}

	[Fact]
	public void CreditsShowTheCreditsSheetLineByLine()
	{
		CreditsScreen credits = new GameObject("Credits").AddComponent<CreditsScreen>();
		credits.draggerMenu = new GameObject("Dragger").AddComponent<CreditsDraggerMenu>();
		credits.creditsHolder = new GameObject("Holder").transform;
		credits.creditsLinePrefab = new GameObject("Line");
		credits.creditsLinePrefab.AddComponent<tk2dTextMesh>();

		credits.Setup();

		string[] lines = new string[credits.creditsHolder.childCount];
		for (int i = 0; i < lines.Length; i++)
		{
			lines[i] = credits.creditsHolder.GetChild(i).GetComponent<tk2dTextMesh>().text;
		}
		Assert.Equal(new[] { "Credits", "", "A dress-up and shopping game", "", "Thanks for playing!" }, lines);
	}

	/// <summary>
	/// Back from Store returns to Street, but back from Album after EventShow skips the event show
	/// and lands on Map.
	/// </summary>
	[Fact]
	public void BackGoesToThePreviousSceneButNeverBackToTheEventShow()
	{
		NavModule nav = NavModule.Instance();
		nav.GoToScene(NavModule.SceneType.Street);
		nav.GoToScene(NavModule.SceneType.Store);
		Press(MakeHUD(), "Back_Btn");
		Assert.Equal(NavModule.SceneType.Street, nav.currentScene);
		Assert.Equal("StreetScene", Application.loadedLevelName);

		nav.GoToScene(NavModule.SceneType.EventShow);
		nav.GoToScene(NavModule.SceneType.Album);
		Press(MakeHUD(), "Back_Btn");
		Assert.Equal(NavModule.SceneType.Map, nav.currentScene);
		Assert.Equal("MapScene", Application.loadedLevelName);
	}

	/// <summary>
	/// Map and Wardrobe presses change nothing while the popup flag is set; once cleared, Wardrobe
	/// goes through.
	/// </summary>
	[Fact]
	public void HudSceneButtonsAreIgnoredWhileAPopupShows()
	{
		NavModule.Instance().GoToScene(NavModule.SceneType.Street);
		SharedHUDManager hud = MakeHUD();
		hud.SetIsShowingPopup(true);

		Press(hud, "Map_Btn");
		Press(hud, "Wardrobe_Btn");
		Assert.Equal(NavModule.SceneType.Street, NavModule.Instance().currentScene);

		hud.SetIsShowingPopup(false);
		Press(hud, "Wardrobe_Btn");
		Assert.Equal(NavModule.SceneType.Wardrobe, NavModule.Instance().currentScene);
	}

	private static PauseSettingsScreen MakeSettingsScreen()
	{
		GameObject screenObject = new GameObject("PauseSettingsScreen");
		// Inactive while its two sprites are assigned, so Awake sees them.
		screenObject.SetActive(false);
		PauseSettingsScreen screen = screenObject.AddComponent<PauseSettingsScreen>();
		screen.sfxButtonSprite = new GameObject("Sfx").AddComponent<tk2dSprite>();
		screen.musicButtonSprite = new GameObject("Music").AddComponent<tk2dSprite>();
		screenObject.SetActive(true);
		return screen;
	}
}
