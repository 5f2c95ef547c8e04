/*
 * Covers entering, unlocking and buying in shops on top of StoreTest, which makes the player and
 * looks shops and items up by index in the first game package. Most tests start a fresh profile
 * with 50 coins and 16 diamonds, drive street or store components built by Part, and use Reload to
 * confirm what was saved. Balances are checked as the starting amounts minus what was spent.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ShopTests : StoreTest
{
	/// <summary>
	/// Entering shop 1 switches to the store scene and sets the current shop; visited and
	/// timesEntered are read after Reload, so they must have been saved.
	/// </summary>
	[Fact]
	public void EnteringAnOpenShopVisitsItAndOpensTheStore()
	{
		NewPlayer();
		MakeStreet().TryToGoToShop(ShopAt(1));

		Assert.Equal(NavModule.SceneType.Store, NavModule.Instance().currentScene);
		Assert.Equal("StoreScene", Application.loadedLevelName);
		Assert.Same(ShopAt(1), PlayerModule.Instance().GetCurrentShop());
		Reload();
		Assert.True(ShopAt(1).visited);
		Assert.Equal(1, ShopAt(1).timesEntered);
	}

	/// <summary>
	/// Shop 4 is locked for a new player, so the locked popup opens, the HUD popup flag is set and
	/// the scene stays on the street.
	/// </summary>
	[Fact]
	public void EnteringALockedShopOpensTheLockedPopupInstead()
	{
		SharedHUDManager hud = NewPlayer();
		StreetScreenMgr street = MakeStreet();

		street.TryToGoToShop(ShopAt(4));

		Assert.True(street.lockedStorePopup.gameObject.activeSelf);
		Assert.True(hud.CheckIsShowingPopup());
		Assert.False(ShopAt(4).visited);
		Assert.Equal(NavModule.SceneType.Street, NavModule.Instance().currentScene);
	}

	/// <summary>
	/// Unlocking shop 4 takes 8 of the 16 starting diamonds; after Reload shop 4 stays open, shop 7
	/// is still locked and 8 diamonds remain.
	/// </summary>
	[Fact]
	public void UnlockingAShopSpendsItsDiamondsAndIsSaved()
	{
		NewPlayer();
		Shop jewelz = ShopAt(4);

		Assert.True(PlayerModule.Instance().GetUserCanAffordShop(jewelz));
		PlayerModule.Instance().UserUnlockedShop(jewelz);

		Assert.Equal(16 - 8, PlayerModule.Instance().diamonds);
		Reload();
		Assert.False(ShopAt(4).locked);
		Assert.True(ShopAt(7).locked);
		Assert.Equal(8, PlayerModule.Instance().diamonds);
	}

	/// <summary>
	/// With 8 diamonds left after unlocking shop 4, confirming shop 7 swaps the locked popup for
	/// the afford popup and spends nothing.
	/// </summary>
	[Fact]
	public void ConfirmingAShopTooDearForTheDiamondsUnlocksNothing()
	{
		NewPlayer();
		PlayerModule.Instance().UserUnlockedShop(ShopAt(4));
		StreetScreenMgr street = MakeStreet();
		street.TryToGoToShop(ShopAt(7));

		Press(street.lockedStorePopup, "Confirm_Btn");

		Assert.True(street.affordPopup.gameObject.activeSelf);
		Assert.False(street.lockedStorePopup.gameObject.activeSelf);
		Assert.True(ShopAt(7).locked);
		Assert.Equal(8, PlayerModule.Instance().diamonds);
	}

	/// <summary>
	/// 50 starting coins plus 1150 give 1200; the two items together cost 100 coins and 1 diamond,
	/// leaving 1100 and 15. Those balances, the JustBought states and the framelace album scrap all
	/// survive Reload.
	/// </summary>
	[Fact]
	public void BuyingAnItemPaysForItAndIsKeptAfterARestart()
	{
		SharedHUDManager hud = NewPlayer();
		PlayerModule.Instance().UserGetsTutorialCoins(1150);
		ShopManager manager = MakeShopManager(hud);

		Assert.True(manager.TryBuyItem(ItemAt(2, 0)));
		Assert.True(manager.TryBuyItem(ItemAt(11, 4)));

		Assert.Equal(1200 - 100, PlayerModule.Instance().coins);
		Assert.Equal(16 - 1, PlayerModule.Instance().diamonds);
		Assert.True(hud.wardrobeShoppingIcon.gameObject.activeSelf);
		Reload();
		Assert.Equal(1100, PlayerModule.Instance().coins);
		Assert.Equal(15, PlayerModule.Instance().diamonds);
		Assert.Equal(Item.BoughtState.JustBought, ItemAt(2, 0).boughtState);
		Assert.Equal(Item.BoughtState.JustBought, ItemAt(11, 4).boughtState);
		Assert.True(WorldModule.Instance().GetAlbumScrapWithName("framelace").isBought);
	}

	/// <summary>
	/// Starting from 50 coins and 16 diamonds, the first failed buy raises the mini game tutorial
	/// popup and the second the coins afford popup. Unlocking shop 8 leaves too few diamonds for
	/// item 7 of shop 12, and buying item 7 of shop 8 then spends the rest, ending at 0.
	/// </summary>
	[Fact]
	public void OnlyWhatTheMoneyCoversIsBought()
	{
		SharedHUDManager hud = NewPlayer();
		ShopManager manager = MakeShopManager(hud);
		Item tshirt = ItemAt(2, 0);
		Item hair = ItemAt(12, 7);

		Assert.False(manager.TryBuyItem(tshirt));
		Assert.Equal(TutorialModule.TutorialStage.MiniGame_Store_Popup, TutorialModule.Instance().currentTutorialStage);
		Assert.True(manager.tutorialPopup.gameObject.activeSelf);
		// Finishing a mini game with all-zero arguments lets the next failed buy show the coins
		// afford popup instead of the tutorial.
		PlayerModule.Instance().UserFinishedMiniGame(0, 0, 0, 0);
		Assert.False(manager.TryBuyItem(tshirt));
		Assert.True(manager.affordPopupCoins.gameObject.activeSelf);
		PlayerModule.Instance().UserUnlockedShop(ShopAt(8));
		Assert.False(manager.TryBuyItem(hair));
		Assert.True(manager.affordPopupDiamonds.gameObject.activeSelf);
		Assert.True(manager.TryBuyItem(ItemAt(8, 7)));

		Assert.Equal(50, PlayerModule.Instance().coins);
		Assert.Equal(0, PlayerModule.Instance().diamonds);
		Assert.Equal(Item.BoughtState.Unowned, tshirt.boughtState);
		Assert.Equal(Item.BoughtState.Unowned, hair.boughtState);
		Assert.False(hair.isWorn);
	}

	/// <summary>
	/// Timed event dates are moved 30 days past today, so items exclusive to those events are not
	/// on sale yet. Pressing buy on one of them, or on an item already unpacked, leaves the 1200
	/// coins untouched.
	/// </summary>
	[Fact]
	public void TheStoreIgnoresOwnedItemsAndExclusivesWhoseStoreIsClosed()
	{
		SharedHUDManager hud = NewPlayer();
		PlayerModule.Instance().UserGetsTutorialCoins(1150);
		MakeShopManager(hud);
		DateTime live = PlayerModule.Instance().GetTodayDateTime().AddDays(30);
		foreach (EventTask eventTask in WorldModule.Instance().gamePackages[0].allEventTasks)
		{
			if (eventTask.eventType == EventTask.EventTaskType.Timed)
			{
				eventTask.timedEventYear = live.Year;
				eventTask.timedEventMonth = live.Month;
				eventTask.timedEventDay = live.Day;
			}
		}
		Item ownedTop = ItemAt(2, 2);
		Item exclusiveSocks = ItemAt(5, 1);

		Press(MakeStoreItem(ownedTop), "Buy_Btn");
		Press(MakeStoreItem(exclusiveSocks), "Buy_Btn");

		Assert.Equal(1200, PlayerModule.Instance().coins);
		Assert.Equal(Item.BoughtState.Unpacked, ownedTop.boughtState);
		Assert.Equal(Item.BoughtState.Unowned, exclusiveSocks.boughtState);
	}

	[Fact]
	public void SalonItemsAreWornOnceOwned()
	{
		SharedHUDManager hud = NewPlayer();
		PlayerModule.Instance().UserGetsTutorialCoins(1150);
		ShopManager manager = MakeShopManager(hud);
		// Item 0 of shop 12 starts owned, item 5 is unowned, and item 3 is bought here for 200
		// coins, taking 1200 to 1000.
		Item ownedEyes = ItemAt(12, 0);
		Item unownedHair = ItemAt(12, 5);
		Item boughtHair = ItemAt(12, 3);

		StoreItem eyesEntry = MakeStoreItem(ownedEyes);
		// Recorded so that selecting an owned salon item can be shown not to move its cost
		// display.
		float costY = eyesEntry.costDisplayHolder.localPosition.y;
		manager.ItemSelected(eyesEntry);
		manager.ItemSelected(MakeStoreItem(unownedHair));
		Assert.True(manager.TryBuyItem(boughtHair));

		Assert.True(ownedEyes.isWorn);
		Assert.False(ItemAt(12, 1).isWorn);
		Assert.False(unownedHair.isWorn);
		Assert.True(boughtHair.isWorn);
		Assert.False(ItemAt(12, 4).isWorn);
		Assert.Equal(1000, PlayerModule.Instance().coins);
		Assert.Equal(costY, eyesEntry.costDisplayHolder.localPosition.y);
	}

	/// <summary>
	/// Enabling the salon a second time must leave both arrows at 12000 rather than lifting them
	/// again.
	/// </summary>
	[Fact]
	public void SalonArrowsAreLiftedToTheHudCameraOnceHoweverOftenTheSalonOpens()
	{
		Part<Camera>("MainCamera");
		BeautySalonScroller scroller = Part<BeautySalonScroller>("Salon", null, false);
		scroller.eyesGroupHolder = scroller.hairGroupHolder = scroller.skinGroupHolder = Part<Transform>("Holder", scroller).gameObject;
		scroller.scrollLeftButton = Part<tk2dUIItem>("Left", scroller);
		scroller.scrollRightButton = Part<tk2dUIItem>("Right", scroller);
		scroller.gameObject.SetActive(true);
		PlayerLoop.RunFrame();

		// Disabling and re-enabling runs the salon's enable path a second time.
		scroller.gameObject.SetActive(false);
		scroller.gameObject.SetActive(true);
		PlayerLoop.RunFrame();

		Assert.Equal(12000f, scroller.scrollLeftButton.transform.localPosition.y);
		Assert.Equal(12000f, scroller.scrollRightButton.transform.localPosition.y);
	}

	private static StreetScreenMgr MakeStreet()
	{
		// Built inactive and woken once its arrow and popups are set; the popups stay inactive
		// until the street opens them.
		StreetScreenMgr street = Part<StreetScreenMgr>("Street", null, false);
		street.tutorialArrow = Part<TutorialArrow>("TutorialArrow", street);
		street.affordPopup = Part<AffordPopup>("AffordPopup", street, false);
		street.lockedStorePopup = Part<LockedStorePopup>("LockedStorePopup", street, false);
		street.lockedStorePopup.shopTitleLabel = Part<tk2dTextMesh>("Title", street.lockedStorePopup);
		street.lockedStorePopup.preTextMesh = Part<tk2dTextMesh>("Pre", street.lockedStorePopup);
		street.lockedStorePopup.postTextMesh = Part<tk2dTextMesh>("Post", street.lockedStorePopup);
		street.lockedStorePopup.coinsIcon = Part<tk2dSprite>("Diamond", street.lockedStorePopup);
		street.gameObject.SetActive(true);
		return street;
	}

	/// <summary>
	/// The store scene builds its interior from a prefab, which is not shipped, so an empty interior is handed in.
	/// </summary>
	private static ShopManager MakeShopManager(SharedHUDManager hud)
	{
		hud.wardrobeButton = Part<tk2dUIUpDownButton>("WardrobeButton", hud);
		hud.wardrobeShoppingIcon = Part<tk2dSprite>("ShoppingIcon", hud, false);
		// Store parts hang under an inactive manager that is woken only at the end.
		ShopManager manager = Part<ShopManager>("Store", null, false);
		manager.hudCamera = Part<Camera>("HudCamera", manager);
		manager.gameCamera = Part<Camera>("GameCamera", manager);
		manager.affordPopupCoins = Part<AffordPopup>("AffordCoins", manager, false);
		manager.affordPopupDiamonds = Part<AffordPopup>("AffordDiamonds", manager, false);
		manager.tutorialArrow = Part<TutorialArrow>("TutorialArrow", manager);
		manager.tutorialPopup = Part<TutorialPopup>("TutorialPopup", manager, false);
		manager.tutorialPopup.tutorialTitleLabel = Part<tk2dTextMesh>("Title", manager.tutorialPopup);
		manager.tutorialPopup.tutorialTextLabel = Part<tk2dTextMesh>("Text", manager.tutorialPopup);
		ShopInterior interior = Part<ShopInterior>("Interior", manager);
		interior.PlaceItemsInPositions(null, new Item[0]);
		// shopInterior is not public, so reflection sets it before the manager wakes.
		typeof(ShopManager).GetField("shopInterior", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(manager, interior);
		manager.gameObject.SetActive(true);
		return manager;
	}

	/// <summary>
	/// Creates a store entry with every sprite, label and holder it uses, and calls SetupForItem
	/// last so setup sees all of them.
	/// </summary>
	private static StoreItem MakeStoreItem(Item item)
	{
		StoreItem storeItem = Part<StoreItem>(item.itemName);
		storeItem.itemSprite = Part<tk2dSprite>("Sprite", storeItem);
		storeItem.itemSpriteBack = Part<tk2dSprite>("SpriteBack", storeItem);
		storeItem.coinSprite = Part<tk2dSprite>("Coin", storeItem);
		storeItem.salonOwnedSprite = Part<tk2dSprite>("SalonOwned", storeItem);
		storeItem.clockSprite = Part<tk2dSprite>("Clock", storeItem);
		storeItem.dressCodeIconHolderSprite = Part<tk2dSprite>("IconBack", storeItem);
		storeItem.costLabel = Part<tk2dTextMesh>("Cost", storeItem);
		storeItem.buyStrictButton = Part<StrictButton>("BuyButton", storeItem);
		storeItem.tutorialHighlight = Part<TutorialHighlight>("Highlight", storeItem);
		storeItem.itemGUIHolder = Part<Transform>("GUI", storeItem).gameObject;
		storeItem.costDisplayHolder = Part<Transform>("CostDisplay", storeItem);
		storeItem.ownedDisplayHolder = Part<Transform>("OwnedDisplay", storeItem);
		storeItem.buyButtonHolder = Part<Transform>("BuyHolder", storeItem);
		storeItem.dressCodeIconHolder = Part<Transform>("Icons", storeItem);
		DressCodeIcon icon = Part<DressCodeIcon>("Icon", storeItem);
		icon.iconSprite = Part<tk2dSprite>("IconSprite", icon);
		icon.label = Part<tk2dTextMesh>("Label", icon);
		icon.tickSprite = Part<tk2dSprite>("Tick", icon);
		// The icon object becomes the prefab for dress code icons.
		storeItem.dressCodeIconPrefab = icon.gameObject;
		storeItem.SetupForItem(item);
		return storeItem;
	}
}

/// <summary>
/// A fresh player, reloading, and the shops, items and scene parts the shop and wardrobe tests use.
/// </summary>
public abstract class StoreTest : GameTest
{
	/// <summary>
	/// A fresh player on the HUD.
	/// </summary>
	protected static SharedHUDManager NewPlayer()
	{
		SharedHUDManager hud = MakeHUD();
		PlayerModule.Instance().CreatePlayer(0, "Anna", true);
		return hud;
	}

	/// <summary>
	/// RestartGame followed by LoadPlayer(0) reads slot 0 again, so asserts after it check what was
	/// saved.
	/// </summary>
	protected static void Reload()
	{
		RestartGame();
		PlayerModule.Instance().LoadPlayer(0);
	}

	/// <summary>
	/// Shops are indexed within the first game package only.
	/// </summary>
	protected static Shop ShopAt(int shop)
	{
		return WorldModule.Instance().gamePackages[0].shops[shop];
	}

	protected static Item ItemAt(int shop, int index)
	{
		return ShopAt(shop).items[index];
	}

	/// <summary>
	/// Creates a named object, parents it if asked, and sets its active state before adding the
	/// component, so an inactive part defers Awake until it is activated. Transform is returned
	/// directly because every GameObject already has one and Unity does not add a second.
	/// </summary>
	protected static T Part<T>(string name, Component parent = null, bool active = true) where T : Component
	{
		GameObject part = new GameObject(name);
		if (parent != null)
		{
			part.transform.parent = parent.transform;
		}
		part.SetActive(active);
		return typeof(T) == typeof(Transform) ? part.transform as T : part.AddComponent<T>();
	}
}
