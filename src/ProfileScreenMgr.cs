/*
 * Runs the profile selection screen: it builds one avatar per saved profile slot, lets a
 * ProfileSwiper page between them, and links the create, play, delete and cheat buttons to the
 * save and player modules. ShowProfiles rebuilds the avatars from SaveModule, then gives the
 * swiper its scroll limits and snap spacing. Every frame the swiper's current page becomes
 * selectedIndex and drives the fade and scale of that avatar. Actions that change profiles call
 * ShowProfiles again and then snap the swiper to the selected index, and Instance lets the swiper
 * call back here.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProfileScreenMgr : MonoBehaviour
{
	public const int numSlots = 4;
	
	public static ProfileScreenMgr Instance {get; private set;}
		
	public GameObject profileSelecterPrefab;
	public Transform profileMover;
	public Transform profileHolder;
	
	public tk2dUIUpDownButton okButton;
	public tk2dUIUpDownButton createButton;
	public tk2dUIUpDownButton deleteButton;
	public GameObject deleteProfilePopup;
	
	private int selectedIndex;
	/// <summary>
	/// One past the highest occupied slot found by ShowProfiles; CreatePlayer writes the new
	/// profile at this index.
	/// </summary>
	private int freeIndex;
	
	
	//cheats
	public tk2dTextMesh cheatDateLabel;
	public tk2dTextMesh cheatDaysLabel;
	public tk2dTextMesh playDayLabel;
	public GameObject cheatHolder;
	
	public ProfileSwiper profileSwiper;
	private float profileMoverStartPosX;
		
	public List<ProfileDisplayer> activeProfiles;
	
	public float avatarDistanceApart = 300.0f;
	
	public Transform logosTrans;
	
	void Awake () 
	{
		Instance = this;
		NavModule.Instance ().currentScene = NavModule.SceneType.Profile;
		ScaleForDevice ();
	}
	
	void Start () 
	{
		activeProfiles = new List<ProfileDisplayer>();
		profileMoverStartPosX = profileMover.transform.localPosition.x;
		deleteProfilePopup.SetActive (false);
		
		Localiser.DoTextLocalisations(gameObject);
		
		selectedIndex = 0;
		
		cheatHolder.SetActive (false);
		
		ShowProfiles ();
	}
	
	void Update () 
	{
		if (activeProfiles.Count > 0) 
		{
			CalculateCurrentSelectedProfile ();
		}
		
		ScaleForDevice ();
	}
	
	private void ScaleForDevice()
	{
		float s = ResolutionHelper.ScaleUpWide (1.13f);
		logosTrans.localScale = new Vector3 (s, s, 1.0f);
	}
	
	private void ShowProfiles()
	{
		// Walks the children backwards with DestroyImmediate, so indices stay valid during removal
		// and the old avatars are gone before new ones are added.
		for (int i = profileHolder.childCount; i > 0; i--) 
		{
			GameObject avatar = profileHolder.GetChild(i-1).gameObject;	
			DestroyImmediate (avatar);
		}
		
		activeProfiles.Clear();
		
		freeIndex = 0;
		
		for (int i = 0; i < numSlots; i++) 
		{
			bool playerExists = SaveModule.CheckPlayerExistAtIndex(i);
			
			if (playerExists) 
			{
				string playerName = SaveModule.LoadNameForIndex (i);
				// Ends as one past the last occupied slot, e.g. slots 0 and 2 occupied gives 3.
				freeIndex = i + 1;
				
				GameObject loadedAvatar = (GameObject) Instantiate(profileSelecterPrefab);
				loadedAvatar.transform.parent = profileHolder;
				
				// Placed by slot index, so slot 0 sits at x 0 and each later slot sits
				// avatarDistanceApart further right.
				float x = 0.0f + (avatarDistanceApart*i);
				loadedAvatar.transform.localPosition = new Vector3(x, 0, 0);
				ProfileDisplayer profileDisplay = loadedAvatar.GetComponent<ProfileDisplayer>();
				profileDisplay.SetupForProfile(i, playerName);
				activeProfiles.Add(profileDisplay);
				
				// The player preload and selection buttons run while the list is built, once the
				// selected slot's avatar exists.
				if (i == selectedIndex) 
				{
					ShowProfileChosen();
				}
			}
		}
		
		if (freeIndex >= numSlots) 
		{
			createButton.ShowEnabled (false);
		}
		else
		{
			createButton.ShowEnabled (true);
		}
		
		//only allow dragging if there are more than 1 profile
		if (activeProfiles.Count <= 1) 
		{
			profileSwiper.AllowDragging(false);
		} 
		else 
		{
			profileSwiper.AllowDragging(true);
		}
		
		// With no profiles, cheats, delete and ok are hidden; ShowProfileChosen is what shows
		// delete and ok again.
		if (activeProfiles.Count == 0) 
		{
			cheatHolder.gameObject.SetActive (false);
			deleteButton.ShowEnabled(false);
			okButton.ShowEnabled(false);
		}
		
		// Limits and snap spacing depend on the new profile count, so they are set after the
		// rebuild.
		SetProfileDraggerScrollLimits();
		SetSnapLocations();
	}
	
	/// <summary>
	/// Hides delete and ok during a drag; ShowProfileChosen shows them again once a swipe settles.
	/// </summary>
	public void DraggingMoves()
	{
		deleteButton.ShowEnabled(false);
		okButton.ShowEnabled(false);	
	}
	
	public void ShowProfileChosen()
	{
		if (activeProfiles.Count == 0) 
		{
			return;
		}
		
		PlayerModule.Instance().LoadPreSelected (selectedIndex);
		deleteButton.ShowEnabled(true);	
		okButton.ShowEnabled(true);
		if(GameBalancing.Instance().profileCheatButtonsOn)
		{
			cheatHolder.SetActive (true);
			UpdateCheatLabels ();
		}
	}
	
	private void DoDelete()
	{
		int deletedIndex = selectedIndex;
		SaveModule.DeletePlayerAtIndex (selectedIndex);
		// The selection moves to the previous slot, except at slot 0 where it stays.
		if(selectedIndex > 0) {
			selectedIndex--;
		}
		// The rebuild comes before the snap, because the swiper's slot count and limits are set in
		// ShowProfiles.
		ShowProfiles();
		ResetProfileMoverToIndex(selectedIndex);
		
		// deal with resaving last played profile
		
		int lastPlayedIndex = SaveModule.LoadLastPlayedProfileID();
		
		int count = 0;
		
		// Counts the occupied slots after the delete, for the fallback below.
		for (int i = 0; i < numSlots; i++) 
		{
			bool playerExists = SaveModule.CheckPlayerExistAtIndex(i);
			if(playerExists) {
				count++;
			}
		}
		
		// A last played profile after the deleted one moved down a slot. When the deleted one (or
		// none) was last played, count - 1 is stored, which is -1 once no profiles remain.
		if (lastPlayedIndex > deletedIndex)
		{
			lastPlayedIndex--;
		}
		else if (lastPlayedIndex == deletedIndex || lastPlayedIndex < 0)
		{
			lastPlayedIndex = count-1;
		}
		SaveModule.SaveLastPlayedProfileID(lastPlayedIndex);
	}
	
	void SetProfileDraggerScrollLimits()
	{
		// Example: start x 0, spacing 300 and three profiles give min -600 and max 0, so the last
		// avatar can reach the start position.
		float min = profileMoverStartPosX - (avatarDistanceApart*((activeProfiles.Count-1)));
		float max = profileMoverStartPosX;
		profileSwiper.SetScrollLimits(min, max);
	}
	
	void SetSnapLocations()
	{
		profileSwiper.SetupSnapVariables(avatarDistanceApart, activeProfiles.Count);
	}
	
	void ResetProfileMoverToIndex(int index)
	{
		profileSwiper.ManualSnapToPage(index);
	}
	
	void CalculateCurrentSelectedProfile()
	{
		selectedIndex = profileSwiper.currentMenuPage;
		
		float x = profileMover.transform.localPosition.x;
		
		// Distance from the snap target as a percentage of half the avatar spacing, then inverted.
		// With spacing 300 and 75 away, 75/150*100 = 50, so 50 is passed on; on target gives 100,
		// and half a spacing or more gives 0 or less.
		float displacement = Mathf.Abs (profileSwiper.snapTargetX-x);
		
		float fadePercent = (displacement/(avatarDistanceApart*0.5f))*100;
		float fadePercentInv = 0;
		
		fadePercentInv = 100 - fadePercent;
		
		FadeProfileSelectedSprite(fadePercentInv, selectedIndex);
		ScaleProfileSelectedSprite(fadePercentInv, selectedIndex);
	}
	
	/// <summary>
	/// Applies the percentage to the selected avatar and sets every other one to 0; an index past
	/// the list only logs a warning.
	/// </summary>
	void FadeProfileSelectedSprite(float fadePercent, int indexOfElementToSnap)
	{
		if(activeProfiles.Count > indexOfElementToSnap) {
			activeProfiles[indexOfElementToSnap].FadeSelectedSprite(fadePercent);
		}
		else {
			Debug.LogWarning("fade index error: " + indexOfElementToSnap + "/" + activeProfiles.Count);
		}
		
		for (int i = 0; i < activeProfiles.Count; i++) 
		{
			if(i != indexOfElementToSnap) {
				activeProfiles[i].FadeSelectedSprite(0.0f);
			}
		}
	}
	
	/// <summary>
	/// Same pattern as the fade, for the selected sprite's scale.
	/// </summary>
	void ScaleProfileSelectedSprite(float scalePercent, int indexOfElementToSnap)
	{
		if(activeProfiles.Count > indexOfElementToSnap) {
			activeProfiles[indexOfElementToSnap].ScaleSelectedSprite(scalePercent);
		}
		else {
			Debug.LogWarning ("scale index error: " + indexOfElementToSnap + "/" + activeProfiles.Count);
		}
		
		for (int i = 0; i < activeProfiles.Count; i++) 
		{
			if(i != indexOfElementToSnap) {
				activeProfiles[i].ScaleSelectedSprite(0);
			}
		}
	}
	
	//Cheats
	
	void UpdateCheatLabels()
	{
		// Each tk2d label needs Commit to rebuild its mesh with the new text.
		cheatDaysLabel.text = string.Empty+PlayerModule.Instance().cheatAddDays +" cheatdays";
		cheatDaysLabel.Commit ();
		
		cheatDateLabel.text = string.Empty + PlayerModule.Instance().GetTodayDateTime().ToShortDateString();
		cheatDateLabel.Commit ();
		
		playDayLabel.text = "playday:" + PlayerModule.Instance().playDay;
		playDayLabel.Commit ();
	}
	
	//Button Functions

	void CreatePlayer()
	{
		// Runs through Invoke after the loading indicator is shown, and hides it once the list is
		// rebuilt and snapped.
		string name = Language.Get("NEW_PLAYER_NAME");
		PlayerModule.Instance().CreatePlayer(freeIndex, name, true);
		selectedIndex = freeIndex;
		
		Debug.Log ("Created player at index: " + freeIndex);
		
		ShowProfiles();
		ResetProfileMoverToIndex(selectedIndex);
		WorldModule.Instance().currentHUDManager.HideLoading();
	}
	
	void Play()
	{
		PlayerModule.Instance().ContinueGameForProfileIndex (selectedIndex);
	}
	
	void Create_Btn()
	{
		// Button presses are ignored while any HUD popup is showing.
		if(WorldModule.Instance().currentHUDManager.CheckIsShowingPopup()) 
		{
			return;
		}
		
		// A full set cannot create another profile.
		if (activeProfiles.Count == numSlots) 
		{
			return;
		}
		
		WorldModule.Instance().currentHUDManager.ShowLoading();
		// Waits 0.1 seconds after showing the loading indicator before creating the player.
		Invoke("CreatePlayer", 0.1f);
	}
	
	void Play_Btn()
	{
		if(WorldModule.Instance().currentHUDManager.CheckIsShowingPopup()) 
		{
			return;
		}
		
		WorldModule.Instance().currentHUDManager.ShowLoading();
		Invoke("Play", 0.1f);
	}
	
	void Delete_Btn()
	{
		if(WorldModule.Instance().currentHUDManager.CheckIsShowingPopup()) 
		{
			return;
		}
		
		if (activeProfiles.Count == 0) 
		{
			return;
		}
		
		// Registers the popup with the HUD, so the buttons and swiper input are blocked until a
		// confirm button clears it.
		WorldModule.Instance().currentHUDManager.SetIsShowingPopup(true, deleteProfilePopup);
		deleteProfilePopup.gameObject.SetActive(true);
	}
	
	void DeleteConfirmYes_Btn()
	{
		// Deletion and the rebuild run before the popup flag is cleared.
		DoDelete();
		WorldModule.Instance().currentHUDManager.SetIsShowingPopup(false);
		deleteProfilePopup.gameObject.SetActive (false);
	}
	
	void DeleteConfirmNo_Btn()
	{
		WorldModule.Instance().currentHUDManager.SetIsShowingPopup(false);
		deleteProfilePopup.gameObject.SetActive (false);
	}
	
	void CheatDaysIncrease_Btn()
	{
		if(WorldModule.Instance().currentHUDManager.CheckIsShowingPopup()) 
		{
			return;
		}
		
		// Moves the cheat day offset forward by one day; the month button adds 30.
		PlayerModule.Instance().UserIncreasedCheatDay(1);
		UpdateCheatLabels ();
	}
	
	void CheatMonthIncrease_Btn()
	{
		if(WorldModule.Instance().currentHUDManager.CheckIsShowingPopup()) 
		{
			return;
		}
		
		PlayerModule.Instance().UserIncreasedCheatDay(30);
		UpdateCheatLabels ();
	}
}
