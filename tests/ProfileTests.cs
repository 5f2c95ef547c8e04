/*
 * Exercises profile creation, loading, deletion and tutorial progress against the game's singleton
 * modules and save store, driving screens the way their scenes would. Each test builds the
 * components it needs on fresh GameObjects, assigns their fields while the object is inactive, and
 * then presses named buttons or runs frames of PlayerLoop. Persistence is checked by calling
 * RestartGame and reading values back through SaveModule or PlayerModule, so an expectation often
 * spans a save followed by a later load. App settings reach the framework through a JSON file
 * named by an environment variable.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using Stage = TutorialModule.TutorialStage;

public class ProfileTests : GameTest
{
	/// <summary>
	/// A new profile at slot 0 is expected to start with 50 coins and 16 diamonds, with one
	/// starting item already worn and owned. It must also write at least one save entry besides the
	/// language file.
	/// </summary>
	[Fact]
	public void NewGameGivesTheStartingOutfitAndSavesIt()
	{
		MakeHUD();
		PlayerModule.Instance().CreatePlayer(0, Language.Get("NEW_PLAYER_NAME"), true);

		Assert.Equal(50, PlayerModule.Instance().coins);
		Assert.Equal(16, PlayerModule.Instance().diamonds);
		// Item 12 of shop 2 in the first game package is the item this test expects to be worn
		// from the start.
		Item top = WorldModule.Instance().gamePackages[0].shops[2].items[12];
		Assert.True(top.isWorn);
		Assert.NotEqual(Item.BoughtState.Unowned, top.boughtState);
		// Passes only if some entry in the save folder has a name other than language, so a folder
		// holding only the language choice fails.
		Assert.Contains(Directory.GetFileSystemEntries(saveFolder), entry => Path.GetFileName(entry) != "language");
	}

	/// <summary>
	/// Language is chosen before the restart, and the relaunch must reach SplashScene showing the
	/// German logo, fully opaque, after at least two seconds of game time.
	/// </summary>
	[Fact]
	public void LaunchShowsTheLogoOfTheLanguageChosenBeforeAndKeepsTheRunnerIntoSplash()
	{
		MakeHUD();
		// The press must come before RestartGame, since the relaunch is what has to pick the
		// choice up.
		Press(new GameObject("LanguageScreen").AddComponent<LanguageScreen>(), "German_Btn");
		PlayerLoop.Reset();
		RestartGame();
		FrameworkRunner runner = new GameObject("FrameworkRunner").AddComponent<FrameworkRunner>();
		GameObject bkrdPlane = new GameObject("BkrdPlane");
		bkrdPlane.AddComponent<Renderer>().material = new Material();
		// InitScene is woken holding the background plane and a logo sprite, the two fields the
		// asserts below read.
		InitScene initScene = new GameObject("InitScene").AddComponent<InitScene>();
		initScene.bkrdPlane = bkrdPlane;
		initScene.logoSprite = new GameObject("Logo").AddComponent<tk2dSprite>();

		// The scene switch must happen within the 300-frame bound passed to RunUntil.
		Assert.True(PlayerLoop.RunUntil(() => Application.loadedLevelName == "SplashScene", 300));

		Assert.True(Time.time >= 2f);
		// The -de suffix ties the logo sprite to the German choice made before the restart.
		Assert.Equal("ggg_logo_splash-de", initScene.logoSprite.CurrentSprite.name);
		Assert.Equal(1f, initScene.logoSprite.color.a);
		// initScene compares equal to null through Unity's destroyed-object check, so the scene
		// change removed it while the runner outlived it.
		Assert.True(initScene == null);
		Assert.True(runner != null);
	}

	/// <summary>
	/// Settings from the JSON file reach GameBalancing after a single frame with the runner and HUD
	/// in place. Keys absent from the file keep values such as 4 for simpleEventReward, and an
	/// empty NormalEventBalancing list still leaves an entry for event index 1.
	/// </summary>
	[Fact]
	public void AppSettingsReachBalancingAndHideTheSplashOverlay()
	{
		UseAppSettings("""{ "DailyRewardCoins": 900, "LaundryHoursFloat": 1, "NormalEventBalancing": [] }""");
		new GameObject("FrameworkRunner").AddComponent<FrameworkRunner>();
		SharedHUDManager hud = MakeHUD();
		SplashHUD splash = MakeSplash();

		PlayerLoop.RunFrame();

		Assert.Equal(900, GameBalancing.Instance().dailyRewardCoins);
		Assert.Equal(1f, GameBalancing.Instance().laundryHours);
		Assert.Equal(4, GameBalancing.Instance().simpleEventReward);
		Assert.NotNull(GameBalancing.Instance().FindEventBalancingForEventIndex(1, EventTask.EventTaskType.Simple));
		// The popup flag is clear before Parents_Btn and is expected to be set once 330 frames
		// have run after the press.
		Assert.False(hud.CheckIsShowingPopup());
		Press(splash, "Parents_Btn");
		PlayerLoop.RunFrames(330);
		Assert.True(hud.CheckIsShowingPopup());
	}

	/// <summary>
	/// Each key in the settings JSON is checked against the GameBalancing field it feeds, after one
	/// direct InitializeFramework call that must report true; no frames are run in this test.
	/// </summary>
	[Fact]
	public void AppSettingsKeysSetTheirBalancingValues()
	{
		UseAppSettings("""
			{
				"SimpleEventReward": 5, "AlarmEventReward": 7, "DailyRewardCoins": 900, "EventsTopUpLimit": 3,
				"LaundryHoursFloat": 0.5, "IAPCoinAmounts": [1, 2, 3, 4],
				"MiniGameDurationSecs": 30, "MiniGameMissedShoePenalty": -5, "MiniGameWideBoxFactor": 1.5,
				"MiniGameBounceMultiplier": 3, "MiniGameExtraTimePowerUp": 7, "MiniGameCatchShoeScores": [1, 2],
				"MiniGameShoeMasses": [0.5, 1], "FrequencyLimits": [10, 30],
				"NormalEventBalancing": [{ "From": 2, "To": 6, "DressCodeAmount": 2, "Frequency": 1, "Laundry": false, "OnlyUse": [3] }],
				"AlarmEventBalancing": [{ "ActivateMinsMin": 1, "ActivateMinsMax": 4, "ExpireMins": 9 }],
				"TimedEventBalancing": [{ "EventName": "Gala", "DateYear": 2030, "DateMonth": 10, "DateDay": 31, "EventOpenHours": 24, "StoreOpenHours": 48 }]
			}
			""");
		NavModule.Instance().currentScene = NavModule.SceneType.Map;

		Assert.True(new GameObject("FrameworkRunner").AddComponent<FrameworkRunner>().InitializeFramework());

		GameBalancing balancing = GameBalancing.Instance();
		Assert.Equal(new[] { 5, 7, 900, 3 }, new[] { balancing.simpleEventReward, balancing.alarmEventReward, balancing.dailyRewardCoins, balancing.eventsTopUpLimit });
		Assert.Equal(0.5f, balancing.laundryHours);
		Assert.Equal(new[] { 1, 2, 3, 4 }, balancing.iapCoinAmounts);
		Assert.Equal(new[] { 30, -5, 3, 7 }, new[] { balancing.miniGameDuration, balancing.miniGameShoeMissedScore, balancing.miniGameBounceMultiplier, balancing.miniGameExtraTimePowerup });
		Assert.Equal(1.5f, balancing.miniGameWideBoxFactor);
		Assert.Equal(new[] { 1, 2 }, balancing.miniGameCatchShoeScores);
		Assert.Equal(new[] { 0.5f, 1f }, balancing.miniGameShoeMasses);
		// FrequencyLimits [10, 30] become the ranges [0, 10] and [10, 30]: the first starts at 0
		// and each later one starts at the previous limit.
		Assert.Equal(new[] { 0f, 10f, 10f, 30f }, new[] { balancing.frequencyRanges[0].min, balancing.frequencyRanges[0].max, balancing.frequencyRanges[1].min, balancing.frequencyRanges[1].max });
		// Looking up index 6, which is the entry's To value, returns this From 2 To 6 entry.
		EventBalancing normal = balancing.FindEventBalancingForEventIndex(6, EventTask.EventTaskType.Simple);
		Assert.Equal(new[] { 2f, 6f }, new[] { normal.daysPlayedRange.min, normal.daysPlayedRange.max });
		Assert.Equal(2, normal.dressCodeAmount);
		// Frequency 1 works as an index: the entry holds the very range object built from the
		// second limit, not an equal copy.
		Assert.Same(balancing.frequencyRanges[1], normal.frequencyRange);
		Assert.False(normal.useLaundry);
		// OnlyUse values are cast to Item.ItemTag, so 3 becomes tag value 3.
		Assert.Equal(new[] { (Item.ItemTag)3 }, normal.onlyUseTags);
		EventBalancing alarm = balancing.FindEventBalancingForEventIndex(1, EventTask.EventTaskType.Alarm);
		Assert.Equal(new[] { 1f, 4f }, new[] { alarm.activateMinsRange.min, alarm.activateMinsRange.max });
		Assert.Equal(9, alarm.expireMins);
		// Timed entries are looked up by EventName rather than by event index.
		EventBalancing timed = balancing.FindTimedEventBalancingForName("Gala");
		Assert.Equal(new[] { 2030, 10, 31, 24, 48 }, new[] { timed.dateYear, timed.dateMonth, timed.dateDay, timed.eventOpenHours, timed.storeOpenHours });
	}

	/// <summary>
	/// While the HUD popup flag is set, NewGame_Btn creates no profile. Once the flag is cleared,
	/// the same press makes profile 0 named Player, marks it last played, starts the salon tutorial
	/// and opens the store on shop 12.
	/// </summary>
	[Fact]
	public void NewGameButtonStartsTheSalonTutorialButNotWhileAPopupShows()
	{
		SharedHUDManager hud = MakeHUD();
		SplashHUD splash = MakeSplash();
		// One frame runs before the flag is set, so the splash has started before either press.
		PlayerLoop.RunFrame();
		hud.SetIsShowingPopup(true);

		Press(splash, "NewGame_Btn");
		// Five frames give the press time to act; slot 0 must still be empty afterwards.
		PlayerLoop.RunFrames(5);
		Assert.False(SaveModule.CheckPlayerExistAtIndex(0));

		hud.SetIsShowingPopup(false);
		Press(splash, "NewGame_Btn");
		PlayerLoop.RunFrames(5);

		Assert.Equal("Player", SaveModule.LoadNameForIndex(0));
		Assert.Equal(0, SaveModule.LoadLastPlayedProfileID());
		Assert.Equal(Stage.Starting_Salon_Popup, TutorialModule.Instance().currentTutorialStage);
		Assert.Same(WorldModule.Instance().gamePackages[0].shops[12], PlayerModule.Instance().GetCurrentShop());
		Assert.Equal("StoreScene", Application.loadedLevelName);
	}

	/// <summary>
	/// Slots 0 to 2 hold Ann, Bea and Cat, and Cat is loaded last. Create fills the free slot 3.
	/// Deleting page 1 (Bea) shifts Cat from 2 to 1 and Player from 3 to 2, frees slot 3, and the
	/// last-played ID follows Cat to 1.
	/// </summary>
	[Fact]
	public void ProfileScreenCreatesAtTheFreeSlotAndDeleteMovesLaterProfilesDown()
	{
		MakeHUD();
		PlayerModule.Instance().CreatePlayer(0, "Ann", true);
		PlayerModule.Instance().CreatePlayer(1, "Bea", true);
		PlayerModule.Instance().CreatePlayer(2, "Cat", true);
		PlayerModule.Instance().LoadPlayer(2);
		ProfileScreenMgr screen = MakeProfileScreen();
		// The screen gets one frame to set itself up before any press.
		PlayerLoop.RunFrame();

		Press(screen, "Create_Btn");
		PlayerLoop.RunFrames(5);
		Assert.Equal("Player", SaveModule.LoadNameForIndex(3));

		// Page 1 is the second profile; ten frames run before Delete so the snap has taken effect.
		screen.profileSwiper.ManualSnapToPage(1);
		PlayerLoop.RunFrames(10);
		Press(screen, "Delete_Btn");
		// Both presses, Delete and then the confirm button, come before the names are read back.
		Press(screen, "DeleteConfirmYes_Btn");

		Assert.Equal(new[] { "Ann", "Cat", "Player" }, new[] { SaveModule.LoadNameForIndex(0), SaveModule.LoadNameForIndex(1), SaveModule.LoadNameForIndex(2) });
		Assert.False(SaveModule.CheckPlayerExistAtIndex(3));
		Assert.Equal("Cat", SaveModule.LoadNameForIndex(SaveModule.LoadLastPlayedProfileID()));
	}

	/// <summary>
	/// With no profile, Delete opens neither the HUD popup nor the delete popup. Five creates fill
	/// only slots 0 to 3, so the fifth is refused.
	/// </summary>
	[Fact]
	public void ProfileScreenRefusesDeleteWithNoProfileAndCreatePastFour()
	{
		SharedHUDManager hud = MakeHUD();
		ProfileScreenMgr screen = MakeProfileScreen();
		PlayerLoop.RunFrame();

		Press(screen, "Delete_Btn");
		Assert.False(hud.CheckIsShowingPopup());
		Assert.False(screen.deleteProfilePopup.activeSelf);

		// One press more than the four slots, with frames run after each press.
		for (int i = 0; i < 5; i++)
		{
			Press(screen, "Create_Btn");
			PlayerLoop.RunFrames(5);
		}
		Assert.True(SaveModule.CheckPlayerExistAtIndex(3));
		Assert.False(SaveModule.CheckPlayerExistAtIndex(4));
	}

	/// <summary>
	/// The starting 50 coins plus 1150 tutorial coins give 1200, and the two purchases leave 1100;
	/// diamonds drop from 16 to 6 across the shawl and the Jewelz unlock. After RestartGame,
	/// continuing profile 0 must restore the name, balances, owned count, bought states, shop lock
	/// and the Map scene.
	/// </summary>
	[Fact]
	public void ContinueAfterRestartBringsBackTheSavedProfile()
	{
		MakeHUD();
		PlayerModule player = PlayerModule.Instance();
		player.CreatePlayer(0, "Player", true);
		// UserChoseName replaces the Player name given at creation.
		player.UserChoseName("Mia");
		player.UserGetsTutorialCoins(1150);
		Assert.True(player.UserTryBuyItem(WorldModule.Instance().GetItemWithID("Basics_tshirt1")));
		Assert.True(player.UserTryBuyItem(WorldModule.Instance().GetItemWithID("BohoGirl_shawl2")));
		player.UserUnlockedShop(WorldModule.Instance().GetShopWithName("Jewelz"));
		player.UserFinishedTutorial();
		// Counted before the restart so the reloaded profile can be compared against it.
		int owned = player.CountOwnedItems();

		RestartGame();
		PlayerModule.Instance().ContinueGameForProfileIndex(0);

		player = PlayerModule.Instance();
		Assert.Equal("Mia", player.playerName);
		Assert.Equal(1100, player.coins);
		Assert.Equal(6, player.diamonds);
		Assert.Equal(owned, player.CountOwnedItems());
		Assert.Equal(Item.BoughtState.JustBought, WorldModule.Instance().GetItemWithID("Basics_tshirt1").boughtState);
		Assert.Equal(Item.BoughtState.JustBought, WorldModule.Instance().GetItemWithID("BohoGirl_shawl2").boughtState);
		Assert.False(WorldModule.Instance().GetShopWithName("Jewelz").locked);
		Assert.Equal(NavModule.SceneType.Map, NavModule.Instance().currentScene);
	}

	/// <summary>
	/// Save keys for profile 0 that name an item, album gear, scrap, shop and event the world does
	/// not contain must be skipped on continue, leaving owned items and album scraps as they were.
	/// </summary>
	[Fact]
	public void ContinueSkipsSavedIdsThatMatchNothing()
	{
		MakeHUD();
		PlayerModule.Instance().CreatePlayer(0, "Mia", true);
		int owned = PlayerModule.Instance().CountOwnedItems();
		// Each key has the shape profile/collection/ID?tag=field, with profile index 0 first.
		ES2.Save("Ghost_item", "0/ownedItems/Ghost_item?tag=IDString");
		ES2.Save(true, "0/albumGear/GhostGear?tag=isBought");
		ES2.Save("GhostScrap", "0/albumScraps/GhostScrap?tag=name");
		ES2.Save(1, "0/albumScraps/GhostScrap?tag=type");
		ES2.Save(false, "0/unlockedShops/GhostShop?tag=locked");
		ES2.Save(1, "0/daysEvents/GhostEvent?tag=state");

		RestartGame();
		PlayerModule.Instance().ContinueGameForProfileIndex(0);

		Assert.Equal("Mia", PlayerModule.Instance().playerName);
		Assert.Equal(owned, PlayerModule.Instance().CountOwnedItems());
		Assert.Empty(PlayerModule.Instance().albumScraps);
	}

	/// <summary>
	/// Mia Rose is rejected: the text label shows NAME_VALIDATION_ERROR with [%amount] filled in as
	/// 12, and the saved name stays Player. Mia is accepted and saved, the saved tutorial stage
	/// moves to Starting_Map_HomeHighlight, and MapScene loads.
	/// </summary>
	[Fact]
	public void NamePopupShowsTheErrorForABadNameAndSavesAGoodOne()
	{
		MakeHUD();
		PlayerModule.Instance().CreatePlayer(0, "Player", true);
		// The popup is tested at the stage where the salon asks for a name.
		TutorialModule.Instance().SkipToStage(Stage.Starting_Salon_NamePopup);
		TutorialNamePopup popup = MakeNamePopup();

		popup.textInput.Text = "Mia Rose";
		Press(popup, "Ok_Btn");
		Assert.Equal(Language.Get("NAME_VALIDATION_ERROR").Replace("[%amount]", "12"), popup.tutorialTextLabel.text);
		Assert.Equal("Player", SaveModule.LoadNameForIndex(0));

		popup.textInput.Text = "Mia";
		Press(popup, "Ok_Btn");
		Assert.Equal("Mia", SaveModule.LoadNameForIndex(0));
		Assert.Equal(Stage.Starting_Map_HomeHighlight, SaveModule.LoadCurrentTutorialStage());
		Assert.Equal("MapScene", Application.loadedLevelName);
	}

	/// <summary>
	/// ValidateName returns 0 for a valid name and a negative code otherwise: empty gives -1, 16
	/// letters give -2 while 15 pass, and a space gives -3.
	/// </summary>
	[Theory]
	[InlineData("", -1)]
	[InlineData("Abcdefghijklmnop", -2)]
	[InlineData("Abcdefghijklmno", 0)]
	[InlineData("Mia Rose", -3)]
	public void NameValidationCodes(string name, int code)
	{
		GameObject popupObject = new GameObject("NamePopup");
		// The object stays inactive, so ValidateName runs without the popup's Awake having been
		// called.
		popupObject.SetActive(false);

		Assert.Equal(code, popupObject.AddComponent<TutorialNamePopup>().ValidateName(name));
	}

	/// <summary>
	/// Profile 0 skips to Starting_Map_HomeHighlight and completes that action, so after the
	/// restart it resumes at Starting_Wardrobe_ClothesCupboardHighlight in the wardrobe. Profile 1
	/// starts MiniGame_Store_MapHighlight and resumes there in the store, which shows the stages
	/// are kept per profile.
	/// </summary>
	[Fact]
	public void TutorialStagesAreSavedPerProfileAndResumeInTheirScene()
	{
		MakeHUD();
		PlayerModule player = PlayerModule.Instance();
		TutorialModule tutorial = TutorialModule.Instance();
		player.CreatePlayer(0, "Ann", true);
		player.ContinueGameForProfileIndex(0);
		// A fresh profile continued for the first time is at the salon popup stage.
		Assert.Equal(Stage.Starting_Salon_Popup, tutorial.currentTutorialStage);
		tutorial.SkipToStage(Stage.Starting_Map_HomeHighlight);
		tutorial.TutorialActionCompleted();
		player.CreatePlayer(1, "Bea", true);
		player.ContinueGameForProfileIndex(1);
		tutorial.StartTutorial(Stage.MiniGame_Store_MapHighlight);

		RestartGame();
		PlayerModule.Instance().ContinueGameForProfileIndex(0);
		Assert.Equal(Stage.Starting_Wardrobe_ClothesCupboardHighlight, TutorialModule.Instance().currentTutorialStage);
		Assert.Equal(NavModule.SceneType.Wardrobe, NavModule.Instance().currentScene);
		PlayerModule.Instance().ContinueGameForProfileIndex(1);
		Assert.Equal(Stage.MiniGame_Store_MapHighlight, TutorialModule.Instance().currentTutorialStage);
		Assert.Equal(NavModule.SceneType.Store, NavModule.Instance().currentScene);
	}

	/// <summary>
	/// Pairs each stage with its resume scene. None resumes on the map, and stages of one group can
	/// differ, as MiniGame_Store_Popup resumes on the map but MiniGame_Store_MapHighlight in the
	/// store.
	/// </summary>
	[Theory]
	[InlineData(Stage.None, NavModule.SceneType.Map)]
	[InlineData(Stage.Starting_Salon_NamePopup, NavModule.SceneType.Store)]
	[InlineData(Stage.Starting_Map_HomeHighlight, NavModule.SceneType.Map)]
	[InlineData(Stage.Starting_Wardrobe_MapHighlightNew, NavModule.SceneType.Wardrobe)]
	[InlineData(Stage.Starting_Wardrobe_ClothesCupboardHighlightNew, NavModule.SceneType.Wardrobe)]
	[InlineData(Stage.Events_Map_StreetHighlight, NavModule.SceneType.Map)]
	[InlineData(Stage.MiniGame_Store_Popup, NavModule.SceneType.Map)]
	[InlineData(Stage.MiniGame_Store_MapHighlight, NavModule.SceneType.Store)]
	[InlineData(Stage.Laundry_Wardrobe_Popup, NavModule.SceneType.Map)]
	public void TutorialResumeScene(Stage stage, NavModule.SceneType scene)
	{
		TutorialModule.Instance().SkipToStage(stage);

		Assert.Equal(scene, TutorialModule.Instance().GetResumeSceneForCurrentStage());
	}

	/// <summary>
	/// Two Ok presses grant the coins only once: 50 starting plus 1150 is 1200, both in memory and
	/// in the save.
	/// </summary>
	[Fact]
	public void TutorialCoinsPopupGivesTheCoinsOnce()
	{
		MakeHUD();
		PlayerModule.Instance().CreatePlayer(0, "Mia", true);
		TutorialModule.Instance().SkipToStage(Stage.Starting_Wardrobe_CoinsPopup);
		TutorialCoinsPopup popup = new GameObject("CoinsPopup").AddComponent<TutorialCoinsPopup>();

		Press(popup, "Ok_Btn");
		Press(popup, "Ok_Btn");

		Assert.Equal(1200, PlayerModule.Instance().coins);
		Assert.Equal(1200, SaveModule.LoadCoins());
	}

	/// <summary>
	/// After UserFinishedTutorial, TutorialActionCompleted must leave the tutorial off and the
	/// saved stage at None.
	/// </summary>
	[Fact]
	public void TutorialActionDoesNothingOnceTheTutorialIsFinished()
	{
		MakeHUD();
		PlayerModule.Instance().CreatePlayer(0, "Mia", true);
		PlayerModule.Instance().ContinueGameForProfileIndex(0);
		PlayerModule.Instance().UserFinishedTutorial();

		TutorialModule.Instance().TutorialActionCompleted();

		Assert.False(TutorialModule.Instance().IsTutorial());
		Assert.Equal(Stage.None, SaveModule.LoadCurrentTutorialStage());
	}

	/// <summary>
	/// Writes the JSON to appSettings.json under persistentDataPath and points the
	/// SPIL_APP_SETTINGS_FILE variable at it. The tests call this before creating FrameworkRunner.
	/// </summary>
	private void UseAppSettings(string json)
	{
		string file = Path.Combine(Application.persistentDataPath, "appSettings.json");
		File.WriteAllText(file, json);
		Environment.SetEnvironmentVariable("SPIL_APP_SETTINGS_FILE", file);
	}

	/// <summary>
	/// The title screen woken as its scene wakes it, with a camera and blank buttons.
	/// </summary>
	private static SplashHUD MakeSplash()
	{
		new GameObject("Camera").AddComponent<Camera>();
		GameObject splashObject = new GameObject("SplashHUD");
		// Kept inactive while fields are assigned, so Unity defers the component's Awake until
		// SetActive(true) below and it wakes with every field set.
		splashObject.SetActive(false);
		SplashHUD splash = splashObject.AddComponent<SplashHUD>();
		splash.continueButton = new GameObject("Continue");
		splash.changeProfileButton = new GameObject("ChangeProfile");
		splash.newGameButton = new GameObject("NewGame");
		splash.currentProfileTextMesh = new GameObject("Profile").AddComponent<tk2dTextMesh>();
		splash.currentProfileShadowTextMesh = new GameObject("ProfileShadow").AddComponent<tk2dTextMesh>();
		splash.parentsInfoPopup = Wired<ParentsPopup>("ParentsPopup", null, false);
		splash.parentsInfoPopup.draggerMenu = Wired<ParentsPopupDraggerMenu>("Dragger", splash.parentsInfoPopup);
		// One shared Transform fills the logos holder and all four button fields.
		splash.logosTrans = splash.facebookButton = splash.parentsButton = splash.moreGamesButton = splash.settingsButton = new GameObject("Buttons").transform;
		splashObject.SetActive(true);
		return splash;
	}

	/// <summary>
	/// The profile screen woken as its scene wakes it; each profile is shown by a blank avatar prefab.
	/// </summary>
	private static ProfileScreenMgr MakeProfileScreen()
	{
		// The avatar item object becomes the dresser's avatarItemPrefab, with one sprite filling
		// both its front and back fields.
		GameObject avatarItemObject = new GameObject("AvatarItem");
		AvatarItem avatarItem = avatarItemObject.AddComponent<AvatarItem>();
		avatarItem.itemSprite = avatarItem.itemSpriteBack = avatarItemObject.AddComponent<tk2dSprite>();
		// The selecter object becomes the screen's profileSelecterPrefab and carries the name
		// label, selection sprite and dresser.
		GameObject selecter = new GameObject("ProfileSelecter");
		ProfileDisplayer displayer = selecter.AddComponent<ProfileDisplayer>();
		displayer.nameLabel = selecter.AddComponent<tk2dTextMesh>();
		displayer.selectedSprite = selecter.AddComponent<tk2dSprite>();
		displayer.avatarDresser = selecter.AddComponent<AvatarDresser>();
		displayer.avatarDresser.avatarItemPrefab = avatarItemObject;

		GameObject screenObject = new GameObject("ProfileScreen");
		// Inactive while wired, so the screen's Awake sees every field once SetActive(true) runs.
		screenObject.SetActive(false);
		ProfileScreenMgr screen = screenObject.AddComponent<ProfileScreenMgr>();
		screen.profileSelecterPrefab = selecter;
		// profileMover also fills logosTrans, and the swiper is given that same transform to move.
		screen.profileMover = screen.logosTrans = new GameObject("ProfileMover").transform;
		screen.profileHolder = new GameObject("ProfileHolder").transform;
		// One button component fills the ok, create and delete fields.
		screen.okButton = screen.createButton = screen.deleteButton = new GameObject("Buttons").AddComponent<tk2dUIUpDownButton>();
		screen.deleteProfilePopup = new GameObject("DeletePopup");
		screen.cheatHolder = new GameObject("Cheats");
		screen.profileSwiper = new GameObject("ProfileSwiper").AddComponent<ProfileSwiper>();
		screen.profileSwiper.moverTransform = screen.profileMover;
		screenObject.SetActive(true);
		return screen;
	}

	/// <summary>
	/// Builds the name popup inactive, wires its input and labels, wakes it, then wakes a
	/// ShopManager whose tutorialNamePopup points at it, again assigning the field before
	/// activation.
	/// </summary>
	private static TutorialNamePopup MakeNamePopup()
	{
		GameObject popupObject = new GameObject("NamePopup");
		popupObject.SetActive(false);
		TutorialNamePopup popup = popupObject.AddComponent<TutorialNamePopup>();
		popup.textInput = new GameObject("TextInput").AddComponent<tk2dAdvancedTextInput>();
		popup.tutorialTitleLabel = new GameObject("Title").AddComponent<tk2dTextMesh>();
		popup.tutorialTextLabel = new GameObject("Text").AddComponent<tk2dTextMesh>();
		popupObject.SetActive(true);
		GameObject shopObject = new GameObject("ShopManager");
		shopObject.SetActive(false);
		shopObject.AddComponent<ShopManager>().tutorialNamePopup = popup;
		shopObject.SetActive(true);
		return popup;
	}
}
