/*
 * Shows the daily-reward calendar as a HUD popup and, when it is closed, credits the daily coins
 * and hides the window after the coin animation has had time to play.
 */
using UnityEngine;

public class DailyRewardManager : MonoBehaviour
{
	public CreateCalendar calanderCreator;

	public tk2dUIItem closeButton;

	private tk2dUIUpDownButton closeButtonUpDown;

	private void OnEnable()
	{
	}

	private void Start()
	{
		Localiser.DoTextLocalisations(base.gameObject);
		this.calanderCreator.gameObject.SetActive(false);
		this.closeButtonUpDown = this.closeButton.GetComponent<tk2dUIUpDownButton>();
	}

	public void ShowCalendar()
	{
		WorldModule.Instance().currentHUDManager.SetIsShowingPopup(true, this.calanderCreator.gameObject);
		this.calanderCreator.gameObject.SetActive(true);
		this.calanderCreator.SetupCalendar();
	}

	public void CloseButtonPressed()
	{
		// The button is disabled and held in its down state until CloseWindow restores it, so the
		// reward cannot be claimed twice during the delay.
		this.closeButton.enabled = false;
		this.closeButtonUpDown.downStateGO.SetActive(true);
		this.closeButtonUpDown.upStateGO.SetActive(false);
		PlayerModule.Instance().GiveDailyRewardCoins(GameBalancing.Instance().dailyRewardCoins);
		base.Invoke("CloseWindow", WorldModule.Instance().currentHUDManager.diamondCoinAnimationTime);
	}

	private void CloseWindow()
	{
		this.calanderCreator.gameObject.SetActive(false);
		MapScreenMgr.Instance.HideDailyReward();
		this.closeButton.enabled = true;
		this.closeButtonUpDown.downStateGO.SetActive(false);
		this.closeButtonUpDown.upStateGO.SetActive(true);
	}
}
