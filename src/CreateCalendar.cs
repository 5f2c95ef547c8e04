/*
 * Fills the daily-reward calendar for the current month: the month title, the count of topped-up
 * events, one numbered cell per day laid out from the weekday of the 1st, a highlight on today and
 * a tick on each day already rewarded. SetupCalendar runs the steps in order, and
 * PopulateDateTextMeshes must run before ApplyTicksToCalender because it sets dayStartIndex, the
 * cell offset both use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class CreateCalendar : MonoBehaviour
{
	private Calendar calendar;

	private DateTime dateToday;

	/// <summary>
	/// Cell offset of day 1, from 0 for Sunday to 6 for Saturday.
	/// </summary>
	private int dayStartIndex;

	public tk2dTextMesh todayDateShadowTextMesh;

	public tk2dTextMesh currentDateTextMesh;

	public tk2dTextMesh eventsToPlayTextMesh;

	public List<tk2dTextMesh> dateOfMonthTextMeshList;

	public tk2dTextMesh coinsAmountTextMesh;

	public tk2dSprite tickSpritePrefab;

	public tk2dSprite coinsSprite;

	public void SetupCalendar()
	{
		Localiser.DoTextLocalisations(base.gameObject);
		this.dateToday = PlayerModule.Instance().GetTodayDateTime();
		this.calendar = CultureInfo.InvariantCulture.Calendar;
		this.coinsAmountTextMesh.text = string.Empty + GameBalancing.Instance().dailyRewardCoins;
		this.coinsAmountTextMesh.Commit();
		this.SetCurrentDateTextMesh();
		this.SetNumberOfEventsTodayTextMesh();
		this.PopulateDateTextMeshes();
		this.ApplyTicksToCalender();
		// Gives the HUD the screen position of the coin icon, where the coin animation starts.
		WorldModule.Instance().currentHUDManager.animatedMoneyStartScreenPos = Camera.main.WorldToScreenPoint(this.coinsSprite.transform.position);
		AudioController.Play("Checkmark sound");
	}

	private void SetCurrentDateTextMesh()
	{
		// The key is MONTH_ plus the month number, e.g. MONTH_3 for March, and the year is placed
		// before the localised name.
		string monthName = Language.Get("MONTH_" + this.dateToday.Month);
		this.currentDateTextMesh.text = this.dateToday.Year + " " + monthName;
		this.currentDateTextMesh.Commit();
	}

	private void SetNumberOfEventsTodayTextMesh()
	{
		// Hidden when there are no topped-up events; otherwise [%num] in the localised text is
		// replaced by the count.
		if (PlayerModule.Instance().toppedUpEvents <= 0)
		{
			this.eventsToPlayTextMesh.gameObject.SetActive(false);
		}
		else
		{
			string text = Language.Get("DAILY_REWARD_NUM_EVENTS");
			text = text.Replace("[%num]", string.Empty + PlayerModule.Instance().toppedUpEvents);
			this.eventsToPlayTextMesh.text = text;
			this.eventsToPlayTextMesh.Commit();
			this.eventsToPlayTextMesh.gameObject.SetActive(true);
		}
	}

	private void PopulateDateTextMeshes()
	{
		int dayOfMonth = this.calendar.GetDayOfMonth(this.dateToday);
		// Steps back to the 1st of the month: on day 15 this is AddDays(-14).
		DateTime firstOfMonth = this.dateToday.AddDays(-(dayOfMonth - 1));
		DayOfWeek dayOfWeek = this.calendar.GetDayOfWeek(firstOfMonth);
		this.dayStartIndex = 0;
		switch (dayOfWeek)
		{
		case DayOfWeek.Sunday:
			this.dayStartIndex = 0;
			break;
		case DayOfWeek.Monday:
			this.dayStartIndex = 1;
			break;
		case DayOfWeek.Tuesday:
			this.dayStartIndex = 2;
			break;
		case DayOfWeek.Wednesday:
			this.dayStartIndex = 3;
			break;
		case DayOfWeek.Thursday:
			this.dayStartIndex = 4;
			break;
		case DayOfWeek.Friday:
			this.dayStartIndex = 5;
			break;
		case DayOfWeek.Saturday:
			this.dayStartIndex = 6;
			break;
		}
		int daysInMonth = this.calendar.GetDaysInMonth(this.dateToday.Year, this.dateToday.Month);
		// Example: a 30-day month starting on Wednesday gives dayStartIndex 3, so cells 3 to 32
		// show 1 to 30; the list needs dayStartIndex + daysInMonth cells, up to 37.
		for (int i = this.dayStartIndex; i < daysInMonth + this.dayStartIndex; i++)
		{
			int dayNumber = i - this.dayStartIndex + 1;
			this.dateOfMonthTextMeshList[i].text = dayNumber.ToString();
			if (dayNumber < dayOfMonth)
			{
				// About 1/255, turning 0 to 255 channel values into Unity's 0 to 1 range; days
				// before today get this muted colour.
				float colourScale = 0.003921569f;
				this.dateOfMonthTextMeshList[i].color = new Color(colourScale * 148f, colourScale * 152f, colourScale * 213f);
			}
			if (dayNumber == dayOfMonth)
			{
				this.dateOfMonthTextMeshList[i].scale = new Vector3(160f, 160f, 100f);
				this.todayDateShadowTextMesh.text = this.dateOfMonthTextMeshList[i].text;
				this.todayDateShadowTextMesh.scale = this.dateOfMonthTextMeshList[i].scale;
				// The shadow copy is parented under today's enlarged number and offset by (2, -2),
				// and the cell's parent sprite is switched to the today tile.
				this.todayDateShadowTextMesh.transform.parent = this.dateOfMonthTextMeshList[i].transform;
				this.todayDateShadowTextMesh.transform.localPosition = new Vector3(2f, -2f, 1f);
				this.todayDateShadowTextMesh.Commit();
				tk2dSprite tileSprite = this.dateOfMonthTextMeshList[i].transform.parent.GetComponent<tk2dSprite>();
				tileSprite.SetSprite("dailyRewards_Calendar_tile_today");
			}
			this.dateOfMonthTextMeshList[i].Commit();
		}
	}

	private void ApplyTicksToCalender()
	{
		bool[] dailyRewardsReceivedArray = PlayerModule.Instance().dailyRewardsReceivedArray;
		for (int i = 0; i < dailyRewardsReceivedArray.Length; i++)
		{
			if (dailyRewardsReceivedArray[i])
			{
				// Entry i stands for day i + 1, so it goes in cell i + dayStartIndex, the same
				// cell PopulateDateTextMeshes numbered.
				tk2dTextMesh dateTextMesh = this.dateOfMonthTextMeshList[i + this.dayStartIndex];
				tk2dSprite tickSprite = (tk2dSprite)UnityEngine.Object.Instantiate(this.tickSpritePrefab);
				tickSprite.transform.parent = dateTextMesh.transform;
				// A z of -1 places the tick in front of the date text.
				tickSprite.transform.localPosition = new Vector3(0f, 0f, -1f);
				tickSprite.gameObject.name = "TickSprite";
			}
		}
	}

	private IEnumerator DelayColourShadowText(tk2dTextMesh shadowText)
	{
		yield return new WaitForSeconds(0.01f);
		shadowText.color = Color.black;
		shadowText.Commit();
	}
}
