/*
 * Covers the shoe-catcher result screen and power-up unlocks, coin-store purchases that count only
 * after a simulated store payment, and the album: placing scraps and reloading them, the per-page
 * cap, the twenty-photo stack, photo deletion and saving a wardrobe photo in three sizes. The
 * scenes are built with the base class's Wired helper, usually inactive until their fields are
 * set. Buttons are pressed by sending their handler messages, and album pieces are dragged by
 * calling the desk's start and finish calls directly. Tests that check saving restart the game and
 * reload profile 0.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MiniGameAndAlbumTests : GameTest
{
	[Fact]
	public void MiniGameResultPaysItsScoreOnceAndSavesPlaysAndHighScore()
	{
		MakeHUD();
		PlayerModule.Instance().CreatePlayer(0, "Anna", true);
		MiniGameHUD game = MakeMiniGame();

		game.ShowResultPopup(37, 2, 0, null);
		Press(game, "ResultFinish_Btn");
		// Finish is pressed twice and then Replay, but the test expects the 37 coins to be paid
		// once: 50 + 37 = 87.
		Press(game, "ResultFinish_Btn");
		Press(game, "ResultReplay_Btn");
		Assert.Equal(50 + 37, PlayerModule.Instance().coins);

		// Second round: score 20, one play, with the first power-up; Replay pays only this round's
		// 20.
		game.ShowResultPopup(20, 1, 1, ShoeCatcherManager.Instance.allPowerups[0]);
		Press(game, "ResultReplay_Btn");
		Assert.Equal(50 + 37 + 20, PlayerModule.Instance().coins);

		RestartGame();
		PlayerModule.Instance().LoadPlayer(0);
		Assert.Equal(2, PlayerModule.Instance().miniGamePlayedCount);
		// The high score stays at 37, the higher of the two scores, and the play count is 2.
		Assert.Equal(37, PlayerModule.Instance().miniGameHighScore);
		Assert.Equal(50 + 37 + 20, PlayerModule.Instance().coins);
	}

	[Fact]
	public void ARoundStartsWithBothBasketFrontsBackOnTheirPlainMaterials()
	{
		MakeHUD();
		PlayerModule.Instance().CreatePlayer(0, "Anna", true);
		MiniGameHUD game = MakeMiniGame();
		ShoeCatcherManager catcher = ShoeCatcherManager.Instance;
		catcher.gameHUD = game;
		catcher.basketRegularMaterial = new Material();
		catcher.basketRegularMaterialWide = new Material();
		// Only the wide basket front starts on the shiny material, so the test can see it put
		// back.
		catcher.wideBasketFront.renderer.material = catcher.basketShinyMaterialWide = new Material();
		game.ShowResultPopup(0, 1, 0, null);

		Press(game, "SelectPowerUp0_Btn");

		Assert.Same(catcher.basketRegularMaterial, catcher.normalBasketFront.renderer.material);
		Assert.Same(catcher.basketRegularMaterialWide, catcher.wideBasketFront.renderer.material);
		// The wide basket sprite is expected to keep a different material from the front.
		Assert.NotSame(catcher.basketRegularMaterialWide, catcher.wideBasketSprite.renderer.material);
	}

	[Fact]
	public void PowerUpsUnlockAfterOneSixElevenAndSixteenPlays()
	{
		MakeHUD();
		PlayerModule.Instance().CreatePlayer(0, "Anna", true);
		MiniGameHUD game = MakeMiniGame();
		List<int> unlockedAt = new List<int>();

		Assert.Equal(0, game.PowerUpsUnlocked());
		// Twenty rounds, each scoring 0; NewPowerUpUnlocked is read once after each round and the
		// unlocked count must match the unlocks seen so far.
		for (int play = 1; play <= 20; play++)
		{
			game.ShowResultPopup(0, 1, 0, null);
			if (game.NewPowerUpUnlocked())
			{
				unlockedAt.Add(play);
			}
			Assert.Equal(unlockedAt.Count, game.PowerUpsUnlocked());
		}
		Assert.Equal(new[] { 1, 6, 11, 16 }, unlockedAt);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void CoinsComeOnlyFromAPurchaseTheStorePaid(bool googlePlay)
	{
		SharedHUDManager hud = MakeHUD();
		PlayerModule.Instance().CreatePlayer(0, "Anna", true);
		// This picks which store's simulated payment is the one that counts.
		GameBalancing.Instance().isGooglePlay = googlePlay;
		CoinStoreManager store = MakeCoinStore(hud);
		Press(hud, "CoinsPlus_Btn");

		store.CoinPackageTwoButtonPressed();
		store.FeedbackOKButtonPressed();
		// With no payment simulated, package two pays nothing: the coins stay 50 and no purchase
		// is recorded.
		Assert.Equal(50, PlayerModule.Instance().coins);
		Assert.False(PlayerModule.Instance().HasMadeIAP());

		if (googlePlay)
		{
			GoogleIAB.SimulateSuccessfulPurchaseForTest();
		}
		else
		{
			AmazonIAP.SimulateSuccessfulPurchaseForTest();
		}
		store.CoinPackageTwoButtonPressed();
		Assert.True(store.coinStoreFeedBackPopup.coinsIcon.gameObject.activeSelf);
		// The feedback popup already shows the coins icon, but the coins arrive only when OK is
		// pressed.
		Assert.Equal(50, PlayerModule.Instance().coins);
		store.FeedbackOKButtonPressed();
		store.FeedbackOKButtonPressed();
		// The second OK adds nothing more, so the balance is 50 + 8000 = 8050.
		Assert.Equal(50 + 8000, PlayerModule.Instance().coins);

		RestartGame();
		PlayerModule.Instance().LoadPlayer(0);
		// Only package two, at index 1, has one recorded purchase after the reload.
		Assert.Equal(new[] { 0, 1, 0, 0 }, PlayerModule.Instance().iapsBoughtCounts);
		Assert.True(PlayerModule.Instance().HasMadeIAP());
		Assert.Equal(50 + 8000, PlayerModule.Instance().coins);
	}

	[Fact]
	public void UnpaidOrUnknownProductsEndInTheFailurePopupWithoutCharging()
	{
		SharedHUDManager hud = MakeHUD();
		PlayerModule.Instance().CreatePlayer(0, "Anna", true);
		CoinStoreManager store = MakeCoinStore(hud);
		CoinStoreFeedBackPopup popup = store.coinStoreFeedBackPopup;
		Press(hud, "CoinsPlus_Btn");

		store.CoinPackageOneButtonPressed();
		Assert.True(popup.gameObject.activeSelf);
		Assert.Equal(Language.Get("IAP_PURCHASE_FAILED"), popup.infoTextMesh.text);
		store.FeedbackOKButtonPressed();
		Assert.False(popup.gameObject.activeSelf);

		GoogleIAB.SimulateSuccessfulPurchaseForTest();
		// Even with a payment simulated, the unknown product coins_9 ends in the failure popup and
		// charges nothing.
		store.SendMessage("TryPurchaseProduct", "coins_9");
		Assert.True(popup.gameObject.activeSelf);
		Assert.Equal(Language.Get("IAP_PURCHASE_FAILED"), popup.infoTextMesh.text);
		store.FeedbackOKButtonPressed();
		Assert.Equal(50, PlayerModule.Instance().coins);

		// The test expects the earlier simulated payment to still count for package one, so this
		// time 1000 coins arrive.
		store.CoinPackageOneButtonPressed();
		store.FeedbackOKButtonPressed();
		Assert.Equal(50 + 1000, PlayerModule.Instance().coins);
	}

	[Fact]
	public void ScrapPlacedOnAPageIsReloadedWhereItWasLeft()
	{
		MakeHUD();
		PlayerModule.Instance().CreatePlayer(0, "Anna", true);
		AlbumDesk desk = MakeAlbum();

		AlbumScrapPiece piece = PlaceOnPage(desk, Gear("stickersun"));
		piece.scrapHolderTrans.localScale = new Vector3(0.8f, 0.8f, 1f);
		piece.scrapHolderTrans.eulerAngles = new Vector3(0f, 0f, 30f);
		// Leaving transform mode with true keeps the sticker at its scale and angle, which the
		// reload below expects to find saved.
		desk.ExitTransformMode(true);
		AlbumScrap placed = piece.myScrap;

		RestartGame();
		PlayerModule.Instance().LoadPlayer(0);
		AlbumScrap loaded = (AlbumScrap)Assert.Single(PlayerModule.Instance().GetAlbumScrapsForPage(0));
		Assert.Equal("stickersun", loaded.scrapName);
		Assert.Equal(placed.scrapId, loaded.scrapId);
		Assert.Equal(placed.pagePos, loaded.pagePos);
		// The first piece sits at depth -11, so the next front depth is -12, and page 0 is no
		// longer the free page.
		Assert.Equal(-11f, loaded.pagePos.z);
		Assert.Equal(new Vector2(0.8f, 0.8f), loaded.pageScale);
		Assert.Equal(30f, loaded.pageAngle, 3);
		Assert.Equal(-12f, PlayerModule.Instance().GetFrontScrapZForPage(0, null));
		Assert.Equal(1, PlayerModule.Instance().GetFreeAlbumPage());
	}

	[Fact]
	public void PageOverItsCapDropsItsOldestPieceAndAPhotoGoesBackToTheStack()
	{
		MakeHUD();
		PlayerModule.Instance().CreatePlayer(0, "Anna", true);
		// One fewer than the cap in stickers, and with the old photo below the page is full before
		// the new text piece is added.
		for (int i = 1; i < GameBalancing.Instance().allowedAlbumGearPerPage; i++)
		{
			AlbumScrap sticker = (AlbumScrap)ScriptableObject.CreateInstance(typeof(AlbumScrap));
			sticker.SetupAsNewFromAlbumGearScrap(Gear("stickershoe"), 0);
			PlayerModule.Instance().UserAddedAlbumScrap(sticker);
		}
		AlbumScrap oldPhoto = (AlbumScrap)ScriptableObject.CreateInstance(typeof(AlbumScrap));
		// The photo sits at depth -20 on page 0 and refers to a file path that the stack check
		// below expects to keep.
		oldPhoto.LoadInAlbum(AlbumScrap.ScrapType.Photo, "photoscrap", "0/albumPhotos/AlbumPhoto_1.png", false, 0, new Vector3(0f, 0f, -20f), new Vector2(1f, 1f), 0f, 1L, "photoscrap_1");
		PlayerModule.Instance().UserAddedAlbumScrap(oldPhoto);
		AlbumDesk desk = MakeAlbum();

		desk.StartAddNewAlbumScrapPiece(GearPiece(Gear("textomg")), new Vector2(600f, 400f));
		Assert.True(desk.FinishAddNewAlbumScrapPiece(Gear("textomg")));

		RestartGame();
		PlayerModule.Instance().LoadPlayer(0);
		AlbumScrap[] page = PlayerModule.Instance().GetAlbumScrapsForPage(0).Cast<AlbumScrap>().Where(scrap => !scrap.isPhotoStack).ToArray();
		Assert.Equal(GameBalancing.Instance().allowedAlbumGearPerPage, page.Length);
		// Over the cap, the page drops its oldest piece, and the photo is expected to go back to
		// the stack rather than be lost.
		Assert.DoesNotContain(page, scrap => scrap.scrapType == AlbumScrap.ScrapType.Photo);
		AlbumScrap stacked = (AlbumScrap)Assert.Single(PlayerModule.Instance().GetPhotoStackScraps());
		Assert.Equal("0/albumPhotos/AlbumPhoto_1.png", stacked.spriteName);
	}

	[Fact]
	public void PhotoStackKeepsTheTwentyNewestAndDeletesTheOldestsFiles()
	{
		MakeHUD();
		PlayerModule.Instance().CreatePlayer(0, "Anna", true);
		string oldest = PlayerModule.Instance().UserSavesNewPhoto(new Texture2D(40, 30));
		PlayerModule.Instance().UserAddedPhotoStackScrap(oldest, true);
		// Twenty newer names go on top of one real saved photo, which pushes that oldest entry
		// out.
		for (int i = 1; i <= 20; i++)
		{
			PlayerModule.Instance().UserAddedPhotoStackScrap("0/albumPhotos/AlbumPhoto_" + i + ".png", true);
		}

		Assert.Equal(20, PlayerModule.Instance().GetPhotoStackScraps().Count);
		// All three files of the pushed-out photo, original, medium and thumbnail, are expected to
		// be deleted.
		Assert.All(PhotoFiles(oldest), file => Assert.False(File.Exists(file)));
		RestartGame();
		PlayerModule.Instance().LoadPlayer(0);
		ArrayList stack = PlayerModule.Instance().GetPhotoStackScraps();
		Assert.Equal(20, stack.Count);
		Assert.DoesNotContain(stack.Cast<AlbumScrap>(), scrap => scrap.spriteName == oldest);
	}

	[Fact]
	public void OnlyAPhotoDroppedOnTheBinIsOfferedForDeletion()
	{
		MakeHUD();
		PlayerModule.Instance().CreatePlayer(0, "Anna", true);
		string photo = PlayerModule.Instance().UserSavesNewPhoto(new Texture2D(40, 30));
		PlayerModule.Instance().UserAddedPhotoStackScrap(photo, true);
		AlbumDesk desk = MakeAlbum();
		GameObject deletePopup = AlbumEditor.Instance.deletePhotoConfirmPopup.gameObject;

		AlbumScrapPiece sticker = PlaceOnPage(desk, Gear("stickersun"));
		DropOnBin(desk, sticker);
		// A sticker dropped on the bin opens no delete prompt.
		Assert.False(deletePopup.activeSelf);
		desk.ExitTransformMode(true);

		AlbumScrap stacked = (AlbumScrap)PlayerModule.Instance().GetPhotoStackScraps()[0];
		AlbumScrapPiece placedPhoto = PlaceOnPage(desk, stacked);
		// Placing the photo takes it off the stack.
		Assert.Empty(PlayerModule.Instance().GetPhotoStackScraps());
		DropOnBin(desk, placedPhoto);
		Assert.True(deletePopup.activeSelf);
		Press(AlbumEditor.Instance.deletePhotoConfirmPopup, "DeleteYes_Btn");

		// After Yes only the sticker is left in the album, and the photo's three files are gone.
		Assert.Equal(new[] { sticker.myScrap }, PlayerModule.Instance().albumScraps.Cast<AlbumScrap>());
		Assert.All(PhotoFiles(photo), file => Assert.False(File.Exists(file)));
	}

	[Fact]
	public void WardrobePhotoIsSavedInThreeSizesAndGoesOnTheStack()
	{
		MakeHUD();
		PlayerModule.Instance().CreatePlayer(0, "Anna", true);

		string photo = PlayerModule.Instance().UserSavesNewPhoto(new Texture2D(800, 600));
		// For example, at a screen height of 800 the medium copy is 400 by 300 and the thumbnail
		// is 120 by 90, since 800 × 0.15 = 120 and 120 × 0.75 = 90.
		int mediumSide = Screen.height / 2;
		float thumbSide = Screen.height * 0.15f;
		Assert.Equal((800, 600), PhotoSize(PhotoFiles(photo)[0]));
		Assert.Equal((mediumSide, mediumSide * 3 / 4), PhotoSize(PhotoFiles(photo)[1]));
		Assert.Equal((Mathf.RoundToInt(thumbSide), Mathf.RoundToInt(thumbSide * 0.75f)), PhotoSize(PhotoFiles(photo)[2]));

		// The popup stays inactive until its photo piece is set, so it wakes with every part in
		// place.
		WardrobePhotoPopup popup = Wired<WardrobePhotoPopup>("WardrobePhotoPopup", null, false);
		popup.photoScrapPiece = Wired<AlbumScrapPiece>("Photo", popup);
		popup.gameObject.SetActive(true);
		popup.SetupForPhoto(photo, false);
		Press(popup, "Album_Btn");
		AlbumScrap stacked = (AlbumScrap)Assert.Single(PlayerModule.Instance().GetPhotoStackScraps());
		Assert.Equal(photo, stacked.spriteName);
		Assert.True(PlayerModule.Instance().justMadePhoto);
		// Album_Btn is expected to put the photo on the stack, mark it as just made and load the
		// album scene.
		Assert.Equal("AlbumScene", Application.loadedLevelName);
	}

	private static MiniGameHUD MakeMiniGame()
	{
		// The catcher is made first because the tests reach it through
		// ShoeCatcherManager.Instance.
		Wired<ShoeCatcherManager>("ShoeCatcher");
		MiniGameHUD game = Wired<MiniGameHUD>("MiniGameHUD", null, false);
		game.resultPopup = Wired<ShoeCatcherResultScreen>("ResultPopup", game, false);
		game.gameObject.SetActive(true);
		return game;
	}

	private static CoinStoreManager MakeCoinStore(SharedHUDManager hud)
	{
		new GameObject("MainCamera").AddComponent<Camera>();
		// The store and its feedback popup are made inactive under the HUD and linked to it; the
		// tests open the store with CoinsPlus_Btn.
		CoinStoreManager store = Wired<CoinStoreManager>("CoinStore", hud, false);
		store.coinStoreFeedBackPopup = Wired<CoinStoreFeedBackPopup>("FeedbackPopup", store, false);
		hud.coinStoreManager = store;
		return store;
	}

	/// <summary>
	/// The album scene: its desk laid out for the saved scraps, and the editor beside it, woken but not enabled (its
	/// menus and bars are not part of these jobs).
	/// </summary>
	private static AlbumDesk MakeAlbum()
	{
		new GameObject("MainCamera").AddComponent<Camera>();
		AlbumEditor editor = Wired<AlbumEditor>("AlbumEditor", null, false);
		editor.enabled = false;
		// The delete popup and its photo piece are linked before the editor object is activated.
		editor.deletePhotoConfirmPopup = Wired<DeletePhotoConfirmPopup>("DeletePhotoPopup", editor, false);
		editor.deletePhotoConfirmPopup.albumScrapPiece = Wired<AlbumScrapPiece>("Photo", editor.deletePhotoConfirmPopup);
		editor.gameObject.SetActive(true);
		AlbumDesk desk = Wired<AlbumDesk>("AlbumDesk", null, false);
		// The desk copies this wired piece when it makes pieces for the page.
		desk.albumScrapPiecePrefab = Wired<AlbumScrapPiece>("AlbumScrapPiece").gameObject;
		desk.gameObject.SetActive(true);
		// One frame runs so that the desk lays out the saved scraps before the test uses it.
		PlayerLoop.RunFrame();
		return desk;
	}

	private static AlbumScrap Gear(string scrapName)
	{
		return WorldModule.Instance().GetAlbumScrapWithName(scrapName);
	}

	private static AlbumScrapPiece GearPiece(AlbumScrap gear)
	{
		AlbumScrapPiece piece = Wired<AlbumScrapPiece>("Gear");
		piece.SetupForAlbumGearScrap(gear);
		return piece;
	}

	/// <summary>
	/// Drags a piece of the gear menu or the photo stack onto the open page and lets go, leaving it selected.
	/// </summary>
	private static AlbumScrapPiece PlaceOnPage(AlbumDesk desk, AlbumScrap gear)
	{
		// The piece is dragged in at screen point (600, 400), and the finish result is ignored
		// here.
		AlbumScrapPiece piece = desk.StartAddNewAlbumScrapPiece(GearPiece(gear), new Vector2(600f, 400f));
		desk.FinishAddNewAlbumScrapPiece(gear);
		return piece;
	}

	private static void DropOnBin(AlbumDesk desk, AlbumScrapPiece piece)
	{
		piece.transform.position = desk.binAreaCollider.transform.position;
		// The piece is moved onto the bin's collider, and then an empty finger-up event is sent to
		// the desk as the release.
		desk.SendMessage("OnFingerUp", new FingerUpEvent());
	}

	private static string[] PhotoFiles(string photo)
	{
		// The original, medium and thumbnail names of a photo, turned into paths in the documents
		// folder.
		return new[] { photo, photo.Replace(".png", "_medium.png"), photo.Replace(".png", "_thumb.png") }.Select(UtilityFunctions.GetDocsPathForFileName).ToArray();
	}

	private static (int, int) PhotoSize(string file)
	{
		Texture2D decoded = new Texture2D(1, 1);
		// The file must decode as an image; its width and height are returned as a pair.
		Assert.True(decoded.LoadImage(File.ReadAllBytes(file)));
		return (decoded.width, decoded.height);
	}
}
