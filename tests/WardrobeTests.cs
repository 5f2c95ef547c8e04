/*
 * Tests the wardrobe behaviour of the player module and the wardrobe scene: unpacking purchases,
 * which clothes and underwear may be worn together, selling, the laundry after events, and photo
 * mode. Each test starts from NewPlayer, changes state through PlayerModule calls or by pressing
 * scene buttons, and often calls Reload to check that the state was saved and not only held in
 * memory. The two private builders assemble the room and the dresser by hand and assign their
 * references before they are activated.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class WardrobeTests : StoreTest
{
	[Fact]
	public void UnpackingAPurchaseIsSaved()
	{
		NewPlayer();
		// The purchase below needs these coins, because a new player's starting coins are not
		// assumed to cover it.
		PlayerModule.Instance().UserGetsTutorialCoins(1150);
		Item tshirt = ItemAt(2, 0);
		PlayerModule.Instance().UserTryBuyItem(tshirt);

		// A purchase is first held as just bought, and the room's unpacking is what clears it.
		Assert.Same(tshirt, Assert.Single(PlayerModule.Instance().GetJustBoughtItems()));
		WardrobeRoom room = MakeWardrobeRoom();
		PlayerLoop.RunFrame();
		// Controls stay off while the unpacking plays, one frame after the room wakes, and are
		// back on 30 frames later.
		Assert.False(room.controlsEnabled);
		PlayerLoop.RunFrames(30);
		Assert.True(room.controlsEnabled);

		Reload();
		Assert.Equal(Item.BoughtState.Unpacked, ItemAt(2, 0).boughtState);
		Assert.Empty(PlayerModule.Instance().GetJustBoughtItems());
	}

	[Fact]
	public void ADressTakesTheUnderwearsPlaceUntilItIsTakenOff()
	{
		NewPlayer();
		PlayerModule.Instance().UserGetsTutorialCoins(1150);
		PlayerModule.Instance().UserTryBuyItem(ItemAt(3, 2));

		PlayerModule.Instance().UserWearsItem(ItemAt(3, 2));
		// The reload comes before the asserts, so the underwear being off while the dress is worn
		// must also survive a save and load.
		Reload();

		Assert.True(ItemAt(3, 2).isWorn);
		Assert.Equal(Item.BoughtState.BeenWorn, ItemAt(3, 2).boughtState);
		Assert.False(ItemAt(2, 12).isWorn);
		Assert.False(ItemAt(2, 13).isWorn);
		// Taking the dress off puts both underwear pieces back on, and this is checked without a
		// reload.
		PlayerModule.Instance().UserUnwearsItem(ItemAt(3, 2));
		Assert.False(ItemAt(3, 2).isWorn);
		Assert.True(ItemAt(2, 12).isWorn);
		Assert.True(ItemAt(2, 13).isWorn);
	}

	[Theory]
	[InlineData(2, 0, false, true)]
	[InlineData(2, 4, true, true)]
	[InlineData(10, 0, true, false)]
	[InlineData(1, 2, true, false)]
	[InlineData(6, 7, false, false)]
	[InlineData(3, 10, true, true)]
	public void UnderwearComesOffOnlyWhereTheClothesCover(int shop, int index, bool topStaysOn, bool bottomStaysOn)
	{
		NewPlayer();
		PlayerModule.Instance().UserGetsTutorialCoins(1150);
		PlayerModule.Instance().UserTryBuyItem(ItemAt(shop, index));

		PlayerModule.Instance().UserWearsItem(ItemAt(shop, index));

		// Item (2, 12) is checked as the top and (2, 13) as the bottom, the same pair the dress
		// test uses.
		Assert.Equal(topStaysOn, ItemAt(2, 12).isWorn);
		Assert.Equal(bottomStaysOn, ItemAt(2, 13).isWorn);
	}

	[Theory]
	[InlineData(2, 0, 7, 5, true)]
	[InlineData(2, 0, 10, 0, true)]
	[InlineData(2, 0, 2, 1, false)]
	[InlineData(2, 4, 10, 6, false)]
	[InlineData(9, 7, 6, 4, false)]
	[InlineData(6, 2, 3, 0, false)]
	[InlineData(1, 0, 8, 5, false)]
	[InlineData(10, 3, 10, 0, false)]
	[InlineData(10, 0, 2, 6, false)]
	[InlineData(2, 5, 10, 0, false)]
	[InlineData(10, 0, 2, 5, false)]
	[InlineData(3, 0, 1, 2, false)]
	[InlineData(1, 2, 3, 0, false)]
	[InlineData(2, 6, 1, 2, false)]
	[InlineData(1, 2, 2, 6, false)]
	[InlineData(10, 0, 3, 4, false)]
	[InlineData(3, 4, 10, 0, false)]
	[InlineData(2, 6, 6, 2, false)]
	[InlineData(6, 2, 2, 6, false)]
	[InlineData(1, 0, 3, 0, false)]
	[InlineData(3, 6, 2, 3, false)]
	public void WearingAnItemTakesOffWhatCannotBeWornWithIt(int wornShop, int wornIndex, int newShop, int newIndex, bool stillWorn)
	{
		NewPlayer();
		PlayerModule.Instance().UserGetsTutorialCoins(1150);
		Item worn = ItemAt(wornShop, wornIndex);
		Item added = ItemAt(newShop, newIndex);
		PlayerModule.Instance().UserTryBuyItem(worn);
		PlayerModule.Instance().UserTryBuyItem(added);
		PlayerModule.Instance().UserWearsItem(worn);

		PlayerModule.Instance().UserWearsItem(added);

		Assert.True(added.isWorn);
		// Only one row keeps the first item on. Every other pairing expects the new item to push
		// the old one off.
		Assert.Equal(stillWorn, worn.isWorn);
	}

	[Fact]
	public void SellingPaysHalfThePriceAndTheItemStaysSoldAfterARestart()
	{
		NewPlayer();
		PlayerModule.Instance().UserTryBuyItem(ItemAt(0, 8));

		PlayerModule.Instance().UserSoldItem(ItemAt(2, 2));
		PlayerModule.Instance().UserSoldItem(ItemAt(0, 8));

		// These are the totals after both sales. The same values are checked again after the
		// reload, so the sale is saved.
		Assert.Equal(50 + 40, PlayerModule.Instance().coins);
		Assert.Equal(16 - 2 + 1, PlayerModule.Instance().diamonds);
		Reload();
		Assert.Equal(Item.BoughtState.Unowned, ItemAt(2, 2).boughtState);
		Assert.Equal(Item.BoughtState.Unowned, ItemAt(0, 8).boughtState);
		Assert.Equal(90, PlayerModule.Instance().coins);
		Assert.Equal(15, PlayerModule.Instance().diamonds);
	}

	[Fact]
	public void ClothesWornToAnEventAreInTheLaundryUntilTheirTimeIsOver()
	{
		NewPlayer();
		Item tanktop = ItemAt(2, 2);
		PlayerModule.Instance().UserWearsItem(tanktop);

		// True means the item went to the laundry, which also takes it off.
		Assert.True(PlayerModule.Instance().UserUsedItemAtEvent(tanktop));

		Assert.False(tanktop.isWorn);
		Assert.True(ItemAt(2, 12).isWorn);
		// The time left must fall between 899 and 900 seconds. The one-second margin allows for
		// time passing between the call and the check.
		Assert.InRange(tanktop.GetLaundryTimeRemaining().TotalSeconds, 0.25 * 3600 - 1, 0.25 * 3600);
		Reload();
		Assert.True(ItemAt(2, 2).CheckFinishedLaundry().TotalSeconds > 0);
		Assert.True(ItemAt(2, 2).isInLaundry);
		// Moves the saved laundry start back one hour, so after the next reload the item's laundry
		// time has passed.
		ES2.Save(UtilityFunctions.GetSecondsSinceEpoch() - 3600, "0/ownedItems/Basics_tanktop1?tag=laundryStart");
		Reload();
		Assert.True(ItemAt(2, 2).CheckFinishedLaundry().TotalSeconds <= 0);
		Reload();
		// A further reload shows the item is no longer in the laundry once its time has run out.
		Assert.False(ItemAt(2, 2).isInLaundry);
	}

	[Theory]
	[InlineData(12, 4)]
	[InlineData(4, 0)]
	[InlineData(0, 0)]
	[InlineData(2, 7)]
	[InlineData(9, 6)]
	[InlineData(2, 12)]
	[InlineData(1, 10)]
	[InlineData(1, 8)]
	public void SalonJewelleryMakeUpAndAccessoriesStayOutOfTheLaundry(int shop, int index)
	{
		NewPlayer();

		// False means these items are not sent to the laundry when used at an event.
		Assert.False(PlayerModule.Instance().UserUsedItemAtEvent(ItemAt(shop, index)));
		Assert.False(ItemAt(shop, index).isInLaundry);
	}

	[Fact]
	public void AnItemInTheLaundryCannotBeWorn()
	{
		NewPlayer();
		Item tanktop = ItemAt(2, 2);
		PlayerModule.Instance().UserWearsItem(tanktop);
		PlayerModule.Instance().UserUsedItemAtEvent(tanktop);
		WardrobeRoom room = MakeWardrobeRoom();

		// Selecting an item that is in the laundry does not put it on. It moves the tutorial to
		// the laundry popup and shows that popup.
		Press(MakeDresserLookingAt(tanktop), "SelectItem_Btn");

		Assert.False(tanktop.isWorn);
		Assert.Equal(TutorialModule.TutorialStage.Laundry_Wardrobe_Popup, TutorialModule.Instance().currentTutorialStage);
		Assert.True(room.tutorialPopup.gameObject.activeSelf);
	}

	[Fact]
	public void ThePhotoIsTakenAsTheFrameStandsAndThePopupsButtonsRetakeOrGoToTheAlbum()
	{
		SharedHUDManager hud = NewPlayer();
		// All four bars share one object so the HUD has something to show and hide.
		hud.topLeftButtonsBar = hud.topRightButtonsBar = hud.eventOverlay = hud.backButtonBar = Part<Transform>("Bars", hud).gameObject;
		hud.backButton = Part<tk2dUIUpDownButton>("Back", hud);
		Camera camera = Part<Camera>("MainCamera");
		camera.gameObject.tag = "MainCamera";
		// With an orthographic size of half the screen height, one world unit covers one screen
		// pixel vertically.
		camera.orthographicSize = Screen.height / 2f;
		WardrobeRoom room = MakeWardrobeRoom();
		PlayerLoop.RunFrame();

		Press(room, "PhotoMode_Btn");
		PlayerLoop.RunFrames(40);
		Press(room.screenshotTaker, "Photo_Btn");
		PlayerLoop.RunFrame();
		Assert.True(room.photoCompletePopup.gameObject.activeSelf);
		Texture2D taken = new Texture2D(1, 1);
		// Exactly one full-size PNG is expected. The medium and thumbnail copies are excluded by
		// their file names.
		taken.LoadImage(File.ReadAllBytes(Directory.GetFiles(saveFolder, "*.png", SearchOption.AllDirectories).Single(file => !file.Contains("_medium") && !file.Contains("_thumb"))));
		Assert.Equal((450, 600), (taken.width, taken.height));

		Press(room, "PhotoPopupRetake_Btn");
		Assert.False(room.photoCompletePopup.gameObject.activeSelf);
		Assert.False(hud.CheckIsShowingPopup());
		Press(room.screenshotTaker, "Photo_Btn");
		PlayerLoop.RunFrames(2);
		Texture preview = room.photoCompletePopup.photoScrapPiece.photoCube.renderer.material.mainTexture;
		// This uses Unity's overloaded equality rather than Assert.NotNull, so a destroyed texture
		// counts as null.
		Assert.True(preview != null);
		Press(room, "PhotoPopupOK_Btn");
		PlayerLoop.RunFrame();
		Assert.Equal("AlbumScene", Application.loadedLevelName);
		// Loading the album scene must leave the preview texture destroyed, which Unity's equality
		// reports as null.
		Assert.True(preview == null);
	}

	/// <summary>
	/// The wardrobe scene's room woken as its scene wakes it, with blank bag, item and photo parts.
	/// </summary>
	private static WardrobeRoom MakeWardrobeRoom()
	{
		// The room is activated last, after every reference below is assigned, so that whatever it
		// runs on activation finds its parts in place.
		WardrobeRoom room = Wired<WardrobeRoom>("WardrobeRoom", null, false);
		room.tutorialHiglight = Wired<TutorialHighlight>("Highlight", room);
		room.tutorialCoinsPopup = Wired<TutorialCoinsPopup>("CoinsPopup", room, false);
		room.tutorialPopup = Wired<TutorialPopup>("TutorialPopup", room, false);
		room.shoppingBagPrefab = Wired<ShoppingBag>("ShoppingBag").gameObject;
		room.shoppingItemPrefab = Wired<ShoppingItemFlyer>("ShoppingItem").gameObject;
		room.screenshotTaker = Wired<ScreenshotTaker>("ScreenshotTaker", room, false);
		room.screenshotTaker.tutorialHighlight = room.tutorialHiglight;
		room.screenshotTaker.messageObject = room.gameObject;
		// The screenshot taker is activated before the room, after its highlight and message
		// target are set.
		room.screenshotTaker.gameObject.SetActive(true);
		room.photoCompletePopup = Wired<WardrobePhotoPopup>("PhotoPopup", room, false);
		room.photoCompletePopup.photoScrapPiece = Wired<AlbumScrapPiece>("Photo", room.photoCompletePopup);
		room.gameObject.SetActive(true);
		return room;
	}

	/// <summary>
	/// The cupboard's carousel is built from prefabs, which are not shipped, so the item it shows is handed in.
	/// </summary>
	private static WardrobeDresser MakeDresserLookingAt(Item item)
	{
		WardrobeDresser dresser = Part<WardrobeDresser>("WardrobeDresser", null, false);
		dresser.tutorialArrow = Part<TutorialArrow>("TutorialArrow", dresser);
		WardrobeItem wardrobeItem = Part<WardrobeItem>(item.itemName, dresser);
		wardrobeItem.myItem = item;
		// The looked-at item is a private field, so reflection sets it. Renaming that field breaks
		// this at runtime, not at compile time.
		typeof(WardrobeDresser).GetField("lookingAtWardrobeItem", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(dresser, wardrobeItem);
		dresser.gameObject.SetActive(true);
		return dresser;
	}
}
