/*
 * Switches the beauty salon between its skin, hair and eyes tabs. Each switch highlights one tab
 * sprite, turns on only that tab's content holder and hands the holder to the BeautySalonScroller
 * on the same object, so the scroller works on the visible content. The eyes tab is selected on
 * start, and tab presses are ignored while the HUD reports a popup.
 */
using UnityEngine;

public class BeautySalonManager : MonoBehaviour 
{
	public GameObject skinContentHolder;
	public GameObject hairContentHolder;
	public GameObject eyesContentHolder;

	public tk2dSprite skinTabSprite;
	public tk2dSprite hairTabSprite;
	public tk2dSprite eyesTabSprite;

	private BeautySalonScroller salonScroller;

	void Start()
	{
		// The scroller must be fetched before SetForEyes runs, because SetForEyes passes the eyes
		// holder to it.
		salonScroller = GetComponent<BeautySalonScroller>();
		SetForEyes();
	}

	#region Button Actions
	private void SkinButtonTabPressed() 
	{ 
		// Returning before the click sound means a press behind a popup has no effect at all, not
		// even audio.
		if (WorldModule.Instance().currentHUDManager.CheckIsShowingPopup()) { return; }

		AudioController.Play("Tab click");
		skinTabSprite.SetSprite("salon_tab_selected");
		hairTabSprite.SetSprite("salon_tab_unselected");
		eyesTabSprite.SetSprite("salon_tab_unselected");
		
		skinContentHolder.SetActive(true);
		hairContentHolder.SetActive(false);
		eyesContentHolder.SetActive(false);
		
		salonScroller.SetNewActiveHolder(skinContentHolder);
	}
	
	private void HairButtonTabPressed() 
	{ 
		if (WorldModule.Instance().currentHUDManager.CheckIsShowingPopup()) { return; }

		AudioController.Play("Tab click");
		skinTabSprite.SetSprite("salon_tab_unselected");
		hairTabSprite.SetSprite("salon_tab_selected");
		eyesTabSprite.SetSprite("salon_tab_unselected");
		
		skinContentHolder.SetActive(false);
		hairContentHolder.SetActive(true);
		eyesContentHolder.SetActive(false);
		
		salonScroller.SetNewActiveHolder(hairContentHolder);
	}
	
	private void EyesButtonTabPressed() 
	{ 
		if (WorldModule.Instance().currentHUDManager.CheckIsShowingPopup()) { return; }

		AudioController.Play("Tab click");
		Debug.Log("Eyes Tab Pressed");
		SetForEyes();
	}
	#endregion

	#region Utility
	private void SetForEyes()
	{
		skinTabSprite.SetSprite("salon_tab_unselected");
		hairTabSprite.SetSprite("salon_tab_unselected");
		eyesTabSprite.SetSprite("salon_tab_selected");
		
		skinContentHolder.SetActive(false);
		hairContentHolder.SetActive(false);
		eyesContentHolder.SetActive(true);
		
		salonScroller.SetNewActiveHolder(eyesContentHolder);
	}
	#endregion
	
}
