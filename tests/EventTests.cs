/*
 * Drives the event flow through the player and world modules: daily top-ups and the daily reward,
 * inviting, accepting, failing and completing events, dress codes and wearing enough, alarm
 * timing, timed events with their store windows and billboard, and the all-events-done popup. Each
 * test starts from a fresh profile 0 made by the base class. The helpers at the end put a player
 * on day one, fake a new day by moving the saved last play day back one, find events by name and
 * list the live non-timed ones. Tests that check saving call RestartGame and LoadPlayer(0), then
 * look every event up again from the rebuilt world.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class EventTests : GameTest
{
	[Fact]
	public void NewDayTopsUpEventsWithDressCodesTheShopsCarryAndPaysTheDailyReward()
	{
		MakeHUD();
		// NewPlayerOnDayOne has already run the first top-up, so play day 1 begins with the live
		// events filled up to the limit.
		PlayerModule player = NewPlayerOnDayOne();

		Assert.Equal(1, SaveModule.LoadNumPlayDays());
		EventTask[] live = LiveEvents();
		Assert.Equal(GameBalancing.Instance().eventsTopUpLimit, live.Length);
		Shop[] shops = WorldModule.Instance().gamePackages[0].shops;
		// Every tag of every live event's dress code must be sold by at least one shop of package
		// 0 that is unlocked and not exclusive.
		foreach (Item.ItemTag tag in live.SelectMany(e => e.itemTags))
		{
			Assert.Contains(shops, s => !s.locked && !s.CheckIfExclusive() && s.items.Any(i => i.CheckHasTag(tag)));
		}

		NextDay(player);

		Assert.Equal(2, SaveModule.LoadNumPlayDays());
		// The first check of a new day reports the reward as owed and uses it up, so the second
		// check on the same day reports false.
		Assert.True(player.CheckNeedDailyReward());
		Assert.False(player.CheckNeedDailyReward());
		player.GiveDailyRewardCoins(GameBalancing.Instance().dailyRewardCoins);
		Assert.Equal(850, player.coins);
		// The test expects the coins to be saved as soon as the reward is given, not later.
		Assert.Equal(850, SaveModule.LoadCoins());
	}

	[Fact]
	public void AnAcceptedEventLeftUndoneStaysAcceptedWhileLaterDaysTopUp()
	{
		MakeHUD();
		PlayerModule player = NewPlayerOnDayOne();
		EventTask dance = Event("SCHOOL_DANCE");
		Assert.Contains(dance, LiveEvents());
		player.UserSeesInviteForEventTask(dance);
		player.UserAcceptsEventTask(dance);
		Item.ItemTag[] dressCode = dance.itemTags;

		// Two passes move play from day 1 to day 3, finishing every other live event each day so
		// that each top-up has room to add new ones.
		for (int day = 2; day <= 3; day++)
		{
			foreach (EventTask eventTask in LiveEvents().Where(e => e != dance))
			{
				player.UserCompletedEventTask(eventTask);
			}
			NextDay(player);
		}

		Assert.Equal(EventTask.EventTaskState.Accepted, dance.state);
		Assert.Equal(dressCode, dance.itemTags);
		Assert.Equal(1, dance.timesSelected);
		// The accepted dance still counts among the live events, and the top-up fills the rest
		// back to the limit.
		Assert.Equal(GameBalancing.Instance().eventsTopUpLimit, LiveEvents().Length);
	}

	[Fact]
	public void DayZeroAndTheSameDayGiveNoRewardOrTopUp()
	{
		MakeHUD();
		PlayerModule player = NewPlayerOnDayOne();
		// On the day the profile is made, no daily reward is owed yet.
		Assert.False(player.CheckNeedDailyReward());

		player.UserFailsEventTask(Event("PARK_PICNIC"));
		player.CheckForDailyTopUps();

		Assert.False(player.CheckNeedDailyReward());
		Assert.Equal(1, player.playDay);
		// Failing the picnic frees one slot, but a second top-up on the same play day fills
		// nothing, so one fewer than the limit stays live.
		Assert.Equal(GameBalancing.Instance().eventsTopUpLimit - 1, LiveEvents().Length);
	}

	[Fact]
	public void AcceptingAnInvitationIsSavedWithItsDressCode()
	{
		MakeHUD();
		PlayerModule player = NewPlayerOnDayOne();
		EventTask picnic = Event("PARK_PICNIC");
		Item.ItemTag[] dressCode = picnic.itemTags;

		player.UserSeesInviteForEventTask(picnic);
		player.UserAcceptsEventTask(picnic);
		// After the restart the old event reference belongs to the dropped world, so the picnic is
		// fetched again before it is checked.
		RestartGame();
		PlayerModule.Instance().LoadPlayer(0);

		picnic = Event("PARK_PICNIC");
		Assert.Equal(EventTask.EventTaskState.Accepted, picnic.state);
		Assert.Equal(dressCode, picnic.itemTags);
		Assert.Equal(1, picnic.timesSelected);
	}

	[Fact]
	public void AMapButtonOfAnEventNoLongerActiveOpensNoInvitation()
	{
		SharedHUDManager hud = MakeHUD();
		new GameObject("Map").AddComponent<MapScreenMgr>();
		PlayerModule player = NewPlayerOnDayOne();
		EventTask picnic = Event("PARK_PICNIC");
		EventMapButton button = MakeMapButton(picnic);

		// The picnic is failed after its button was set up, so the button still points at an event
		// that is no longer active.
		player.UserFailsEventTask(picnic);
		Press(button, "Event_Btn");

		// The test expects the press to neither count a selection nor open a popup.
		Assert.Equal(0, picnic.timesSelected);
		Assert.False(hud.CheckIsShowingPopup());
	}

	[Fact]
	public void GoingInTheDressCodeCompletesTheEventForDiamondsAndLaundersTheClothes()
	{
		MakeHUD();
		// This is set before the player is made so that the day-one top-up builds the first normal
		// event's dress code from Top only.
		GameBalancing.Instance().normalEventBalancings[0].onlyUseTags = new Item.ItemTag[] { Item.ItemTag.Top };
		PlayerModule player = NewPlayerOnDayOne();
		EventTask picnic = Event("PARK_PICNIC");
		player.UserAcceptsEventTask(picnic);
		// OwnedItem asserts that these three are already in the new player's wardrobe, so nothing
		// has to be bought.
		Item top = OwnedItem("Basics_tanktop1");
		Item jeans = OwnedItem("DenimDepot_jeans3");
		Item sneakers = OwnedItem("Footprints_sneakers1");
		Assert.False(picnic.CheckAllTagsComplete());

		player.UserWearsItem(top);
		player.UserWearsItem(jeans);
		player.UserWearsItem(sneakers);
		Assert.True(picnic.CheckAllTagsComplete());
		Assert.True(player.CheckWearingEnough());
		player.UserGoesToEventTask(picnic);
		Assert.Equal(EventTask.EventTaskState.Visiting, picnic.state);
		player.UserCompletedEventTask(picnic);
		foreach (Item item in player.GetWornItems())
		{
			// Every worn item is reported as used at the event; the asserts below expect the top
			// and jeans to go to the laundry and come off, while the sneakers stay worn and clean.
			player.UserUsedItemAtEvent(item);
		}

		Assert.Equal(20, player.diamonds);
		Assert.True(top.isInLaundry && jeans.isInLaundry);
		Assert.False(top.isWorn || jeans.isWorn);
		Assert.True(sneakers.isWorn && !sneakers.isInLaundry);
		RestartGame();
		PlayerModule.Instance().LoadPlayer(0);
		// After the reload the completed picnic is expected to be Off and the 20 diamonds to have
		// been saved.
		Assert.Equal(EventTask.EventTaskState.Off, Event("PARK_PICNIC").state);
		Assert.Equal(20, PlayerModule.Instance().diamonds);
	}

	[Theory]
	[InlineData("Basics_tanktop1", false)]
	[InlineData("DenimDepot_jeans3", false)]
	[InlineData("Basics_tanktop1 DenimDepot_jeans3", true)]
	[InlineData("KooKooDresses_dress5a", true)]
	public void OnlyATopWithABottomOrADressIsWearingEnough(string itemIDs, bool enough)
	{
		MakeHUD();
		PlayerModule player = PlayerModule.Instance();
		// The player is made without a top-up, so no event is live and only the chosen items are
		// worn.
		player.CreatePlayer(0, "Ann", true);

		// The IDs are separated by spaces; any item not owned yet is bought first, and the
		// purchase must succeed.
		foreach (string itemID in itemIDs.Split(' '))
		{
			Item item = WorldModule.Instance().GetItemWithID(itemID);
			if (item.boughtState == Item.BoughtState.Unowned)
			{
				Assert.True(player.UserTryBuyItem(item));
			}
			player.UserWearsItem(item);
		}

		Assert.Equal(enough, player.CheckWearingEnough());
	}

	[Theory]
	[InlineData("PARK_PICNIC", 4)]
	[InlineData("ALARM_ICE_CREAM", 4)]
	[InlineData("TIMED_WINTER_BALL", 12)]
	public void CompletingAnEventPaysTheRewardOfItsType(string eventName, int reward)
	{
		MakeHUD();
		PlayerModule player = PlayerModule.Instance();
		player.CreatePlayer(0, "Ann", true);
		EventTask eventTask = Event(eventName);
		// Arguments 1 and 1 with package 0 make this one event live directly, without a daily
		// top-up.
		eventTask.SetAsNewLiveTask(1, 1, WorldModule.Instance().gamePackages[0]);

		player.UserCompletedEventTask(eventTask);

		Assert.Equal(EventTask.EventTaskState.Off, eventTask.state);
		// The test expects the saved diamonds to be 16 plus the reward for the event's type, for
		// example 16 + 12 = 28 for the winter ball.
		Assert.Equal(16 + reward, SaveModule.LoadDiamonds());
	}

	[Fact]
	public void AnAlarmEventFailsPastItsTimeButASimpleEventNeverExpires()
	{
		EventBalancing alarmBalancing = new EventBalancing(EventTask.EventTaskType.Alarm);
		alarmBalancing.activateMinsRange = new RangeAttribute(0, 0);
		alarmBalancing.expireMins = 0;
		// The alarm balancings are replaced before the player is made, so an alarm can activate at
		// once and expires after zero minutes.
		GameBalancing.Instance().alarmEventBalancings = new EventBalancing[] { alarmBalancing };
		NewPlayerOnDayOne();
		// The first Idle task of the world is taken to be the alarm from that balancing.
		EventTask alarm = (EventTask)WorldModule.Instance().GetEventTasksOfState(EventTask.EventTaskState.Idle)[0];
		EventTask picnic = Event("PARK_PICNIC");

		alarm.CheckActivateAlarm();
		Assert.Equal(EventTask.EventTaskState.Active, alarm.state);
		alarm.CheckExpireAlarm();
		// The same expiry check runs on the picnic, which the test expects to stay Active.
		picnic.CheckExpireAlarm();

		Assert.Equal(EventTask.EventTaskState.Off, alarm.state);
		Assert.Equal(EventTask.EventTaskState.Active, picnic.state);
	}

	[Theory]
	[InlineData(4, false, false)]
	[InlineData(2, true, false)]
	[InlineData(0, true, true)]
	[InlineData(-2, false, false)]
	public void ATimedEventOpensItsStoreThreeDaysAheadAndGoesLiveForItsDay(int daysAway, bool storeOpen, bool live)
	{
		PlayerModule.Instance().CreatePlayer(0, "Ann", true);
		EventTask ball = SetTimedEventDate("TIMED_WINTER_BALL", daysAway);
		// The other two timed events are pushed 100 and 200 days ahead so they cannot open a store
		// or go live during this check.
		SetTimedEventDate("TIMED_VALENTINES", 100);
		SetTimedEventDate("TIMED_HALLOWEEN", 200);
		StoreItem skates = new GameObject("Skates").AddComponent<StoreItem>();
		skates.myItem = WorldModule.Instance().GetItemWithID("VIPStore_skates1");

		PlayerModule.Instance().CheckStartTimedEvents();

		Assert.Equal(storeOpen, ball.IsTimedEventStoreOpenNow());
		Assert.Equal(live, ball.IsTimedEventLiveNow());
		Assert.Equal(live ? EventTask.EventTaskState.Active : EventTask.EventTaskState.Off, ball.state);
		// The VIP skates count as a closed exclusive exactly when the winter ball's store is not
		// open.
		Assert.Equal(!storeOpen, skates.CheckIsClosedExclusive());
	}

	[Fact]
	public void TheNextTimedEventIsFoundAfterAnEarlierOneHasClosed()
	{
		PlayerModule.Instance().CreatePlayer(0, "Ann", true);
		SetTimedEventDate("TIMED_WINTER_BALL", -10);
		SetTimedEventDate("TIMED_VALENTINES", 40);
		EventTask halloween = SetTimedEventDate("TIMED_HALLOWEEN", 20);

		// Winter ball is 10 days past, Halloween is 20 days ahead and Valentines 40 days ahead;
		// the nearest future date wins, not the list order.
		Assert.Same(halloween, WorldModule.Instance().GetNextLiveTimedEvent());
	}

	[Fact]
	public void TheStreetBillboardCountsDownToATimedEventThatComesAfterNoneAndAfterItWasHidden()
	{
		PlayerModule.Instance().CreatePlayer(0, "Ann", true);
		foreach (EventTask timed in WorldModule.Instance().gamePackages[0].allEventTasks.Where(e => e.eventType == EventTask.EventTaskType.Timed))
		{
			// With every timed event in the past, the board has nothing to count down to.
			SetTimedEventDate(timed.eventName, -10);
		}
		VIPBillboardMgr board = Wired<VIPBillboardMgr>("VIPBillboard");
		PlayerLoop.RunFrame();
		Assert.Equal(Language.Get("BILLBOARD_COMING_SOON_TEXT"), board.nowOpen1TextMesh.text);
		Assert.False(board.amount1TextMesh.gameObject.activeSelf);

		// The board is hidden and shown again before Halloween moves 20 days ahead, and then 30
		// frames run, so the countdown has to appear after both.
		board.gameObject.SetActive(false);
		board.gameObject.SetActive(true);
		SetTimedEventDate("TIMED_HALLOWEEN", 20);
		PlayerLoop.RunFrames(30);

		GameObject[] countdowns = { board.preText1TextMesh.gameObject, board.amount1TextMesh.gameObject, board.calendarIcon1.gameObject, board.preText2TextMesh.gameObject, board.amount2TextMesh.gameObject, board.calendarIcon2.gameObject };
		Assert.All(countdowns, part => Assert.True(part.activeSelf));
		Assert.False(board.nowOpen1TextMesh.gameObject.activeSelf);
		Assert.Equal(" " + Language.Get("DAYS_PLURAL"), board.postText1TextMesh.text);
		// This checks the time-and-unit text for one hour by itself, apart from the board.
		Assert.Equal("1 " + Language.Get("HOURS_PLURAL"), UtilityFunctions.GetTimeAndUnitStringFromTimeSpan(TimeSpan.FromHours(1), false));
	}

	[Fact]
	public void ALiveTimedEventAlreadyDoneBringsNoPopup()
	{
		MakeHUD();
		PlayerModule player = PlayerModule.Instance();
		player.CreatePlayer(0, "Ann", true);
		EventTask ball = SetTimedEventDate("TIMED_WINTER_BALL", 0);
		SetTimedEventDate("TIMED_VALENTINES", 100);
		SetTimedEventDate("TIMED_HALLOWEEN", 200);
		player.CheckStartTimedEvents();
		// The winter ball is live today and already finished before the map and its popup exist.
		player.UserCompletedEventTask(ball);
		MapScreenMgr map = new GameObject("Map").AddComponent<MapScreenMgr>();
		GameObject popup = new GameObject("TimedEventPopup");
		popup.SetActive(false);
		map.timedEventPopup = popup.AddComponent<TimedEventPopup>();
		player.UserVisitedGamePackage(0);

		map.HideDailyReward();

		Assert.False(popup.activeSelf);
		// Neither the popup nor its shown counter may change for an event that is already done.
		Assert.Equal(0, ball.exclusivePopupsShown);
	}

	[Fact]
	public void AllEventsDonePopupShowsAtMostOnceInThreePlayDaysUnlessForcedAndAfterARestart()
	{
		GameObject popup = MakeAllEventsDonePopup();
		PlayerModule player = NewPlayerOnDayOne();
		// Slot 0 is the check before any event is done, slots 1 to 4 are play days 1 to 4, and
		// slot 5 is the forced check.
		bool[] shown = new bool[6];

		player.CheckShowAllEventsDone();
		shown[0] = popup.activeSelf;
		for (int day = 1; day <= 4; day++)
		{
			if (day > 1)
			{
				NextDay(player);
			}
			// ToArray fixes which events are completed before completing them changes their
			// states.
			foreach (EventTask eventTask in WorldModule.Instance().gamePackages[0].allEventTasks.Where(e => e.state != EventTask.EventTaskState.Off).ToArray())
			{
				player.UserCompletedEventTask(eventTask);
			}
			if (day == 4)
			{
				// The player quits with every event done and continues the profile on the same day.
				RestartGame();
				popup = MakeAllEventsDonePopup();
				player = PlayerModule.Instance();
				player.LoadPlayer(0);
			}
			player.CheckShowAllEventsDone();
			shown[day] = popup.activeSelf;
			// The popup is hidden again after it is read, so each later check starts from hidden.
			popup.SetActive(false);
		}
		player.forceShowAllEventsDonePopup = true;
		player.CheckShowAllEventsDone();
		shown[5] = popup.activeSelf;

		// Expected: shown on day 1, held back on days 2 and 3, shown again on day 4 after the
		// restart, and shown whenever forced.
		Assert.Equal(new bool[] { false, true, false, false, true, true }, shown);
		Assert.Equal(4, SaveModule.LoadShownAllEventsPopup());
	}

	/// <summary>
	/// The overlay and popup start inactive, so the popup's activeSelf tells whether the code chose
	/// to show it.
	/// </summary>
	private static GameObject MakeAllEventsDonePopup()
	{
		SharedHUDManager hud = MakeHUD();
		GameObject overlay = new GameObject("EventOverlay");
		overlay.SetActive(false);
		hud.eventOverlayMgr = overlay.AddComponent<EventOverlayMgr>();
		GameObject popup = new GameObject("AllEventsDone");
		popup.SetActive(false);
		hud.eventOverlayMgr.allEventsDonePopup = popup.AddComponent<AllEventsDonePopup>();
		return popup;
	}

	private static PlayerModule NewPlayerOnDayOne()
	{
		PlayerModule player = PlayerModule.Instance();
		player.CreatePlayer(0, "Ann", true);
		player.CheckForDailyTopUps();
		return player;
	}

	private static void NextDay(PlayerModule player)
	{
		// The last play day is saved as yesterday, so the next top-up counts a new play day; one
		// call took LoadNumPlayDays from 1 to 2 in the first test.
		SaveModule.SaveLastPlayDay(player.GetTodayDaysSinceEpoch() - 1);
		player.CheckForDailyTopUps();
	}

	private static EventTask Event(string name)
	{
		return WorldModule.Instance().GetEventTaskWithName(name);
	}

	private static EventTask[] LiveEvents()
	{
		// Timed events are left out, as are events in the Off state.
		return WorldModule.Instance().gamePackages[0].allEventTasks.Where(e => e.eventType != EventTask.EventTaskType.Timed && e.state != EventTask.EventTaskState.Off).ToArray();
	}

	private static Item OwnedItem(string itemID)
	{
		Item item = WorldModule.Instance().GetItemWithID(itemID);
		Assert.NotEqual(Item.BoughtState.Unowned, item.boughtState);
		return item;
	}

	private static EventTask SetTimedEventDate(string name, int daysFromToday)
	{
		EventTask eventTask = Event(name);
		// The date is today at midnight plus the offset; for example -2 gives a date two days
		// before today, stored as year, month and day.
		DateTime date = PlayerModule.Instance().GetTodayDateTime().Date.AddDays(daysFromToday);
		eventTask.timedEventYear = date.Year;
		eventTask.timedEventMonth = date.Month;
		eventTask.timedEventDay = date.Day;
		return eventTask;
	}

	private static EventMapButton MakeMapButton(EventTask eventTask)
	{
		// Every part the button uses is given before SetupForEventTask links it to the event in
		// package 0.
		EventMapButton button = new GameObject(eventTask.eventName + "_Btn").AddComponent<EventMapButton>();
		button.mapEventButtonUpSprite = new GameObject("Up").AddComponent<tk2dSprite>();
		button.mapEventButtonDownSprite = new GameObject("Down").AddComponent<tk2dSprite>();
		button.timeIconObject = new GameObject("TimeIcon");
		button.timeLabel = new GameObject("Time").AddComponent<tk2dTextMesh>();
		button.uiItemSound = button.gameObject.AddComponent<tk2dUIItemSound>();
		button.tutorialHighlight = new GameObject("Highlight").AddComponent<TutorialHighlight>();
		button.SetupForEventTask(eventTask, 0);
		return button;
	}
}
