/*
 * Tracks the player's tutorial progress as a TutorialStage, plus a pre-branch stage to return to,
 * and saves each change through SaveModule. The shared instance loads the saved values when it is
 * first created. Popups move the stage forward one step with TutorialActionCompleted. Side
 * tutorials are entered with StartTutorial and left with FinishTutorial. Range checks on the enum
 * decide what is shown and which scene to resume into. An item can also be remembered for the
 * event tutorial, but only its ID is saved.
 */
using UnityEngine;

public class TutorialModule 
{
	
	//Singleton Pattern
	private static TutorialModule _instance;
	
	public TutorialModule() {
		
		// Reset runs first and LoadTutorial then overwrites both stages with the saved ones. Only
		// the item ID is restored, so eventTutorialItem stays null after a restart until
		// SetTutorialItem is called.
		ResetTutorial();
		LoadTutorial();
	}
	
	public TutorialStage currentTutorialStage { get; private set; }
	/// <summary>
	/// Holds the stage that FinishTutorial returns to; it is None when no branch is open.
	/// </summary>
	public TutorialStage preBranchTutorialStage { get; private set; }
	
	public Item eventTutorialItem { get; private set; }
	public string tutorialItemID { get; private set; }
	
	
	
	////////// public
	
	public static TutorialModule Instance()
	{
		if(_instance == null)
		{
			_instance = new TutorialModule();
		}
		return _instance;
	}
	
	public void ResetTutorial()
	{
		preBranchTutorialStage = TutorialStage.None;
		currentTutorialStage = TutorialStage.None;
	}
	
	public void LoadTutorial()
	{
		currentTutorialStage = SaveModule.LoadCurrentTutorialStage();
		preBranchTutorialStage = SaveModule.LoadPreBranchTutorialStage();
		
		tutorialItemID = SaveModule.LoadTutorialItemID();
	}
	
	public void StartTutorial(TutorialStage tutorialStage)
	{
		//if same, do nothing (restore from popup)
		if(tutorialStage == currentTutorialStage) {
			return;
		}
		
		//copy to branch value
		preBranchTutorialStage = currentTutorialStage;
		currentTutorialStage = tutorialStage;
		//save
		SaveModule.SaveCurrentTutorialStage(currentTutorialStage);		
		SaveModule.SavePreBranchTutorialStage(preBranchTutorialStage);	
		
		Debug.Log("Starting tutorial. Current:" + currentTutorialStage + ", preBranch:" + preBranchTutorialStage);
	}
	
	//ex when switching from salon to tutorial-needs changing to a different stage
	public void ResumeTutorial(TutorialStage tutorialStage)
	{				
		// Because the branch is cleared, a later FinishTutorial sets the stage to None instead of
		// returning to an earlier stage.
		preBranchTutorialStage = TutorialStage.None;
		currentTutorialStage = tutorialStage;
		
		//save
		SaveModule.SaveCurrentTutorialStage(currentTutorialStage);		
		SaveModule.SavePreBranchTutorialStage(preBranchTutorialStage);		
		
		Debug.Log("Resuming tutorial. Current:" + currentTutorialStage + ", preBranch:" + preBranchTutorialStage);
	}
	
	
	public void FinishTutorial()
	{
		
		// Returns to the stage stored by StartTutorial, or to None if nothing was stored, in which
		// case IsTutorial becomes false.
		currentTutorialStage = preBranchTutorialStage;
		preBranchTutorialStage = TutorialStage.None;
		
		tutorialItemID = string.Empty;
		eventTutorialItem = null;
		
		//save
		SaveModule.SaveCurrentTutorialStage(currentTutorialStage);		
		SaveModule.SavePreBranchTutorialStage(preBranchTutorialStage);		
		SaveModule.SaveTutorialItemID(tutorialItemID);
		
		Debug.Log("Finished tutorial. Current:" + currentTutorialStage);
		
	}
	
	public void TutorialActionCompleted()
	{
		if(IsTutorial() == false) {
			return;
		}
			
		// Moves to the next enum value; for example, Starting_Salon_NamePopup (3) becomes
		// Starting_Map_HomeHighlight (4).
		currentTutorialStage = (TutorialStage)((int)currentTutorialStage + 1);
		
		//save
		SaveModule.SaveCurrentTutorialStage(currentTutorialStage);		
	}
	
	public void SkipToStage(TutorialStage stage)
	{
		// Unlike StartTutorial, this leaves the pre-branch stage unchanged.
		currentTutorialStage = stage;
		//save
		SaveModule.SaveCurrentTutorialStage(currentTutorialStage);
		
	}
	
	public void SetTutorialItem(Item item) {
		// A null item is ignored, so the previous item and its saved ID stay in place.
		if(item == null) {
			return;
		}
		
		eventTutorialItem = item;
		tutorialItemID = item.itemID;
		
		SaveModule.SaveTutorialItemID(tutorialItemID);
	}
	
	////////////////// queries
	public bool IsTutorial()
	{
		if(currentTutorialStage != TutorialStage.None) {
			return true;
		}
		
		return false;
	}
	
	public bool CanStartMiniGameTutorial(){
		Debug.Log("Can start mini game tutorial?" + TutorialModule.Instance().currentTutorialStage);
		// Returns true when no tutorial is running or the stage is
		// Starting_Wardrobe_MapHighlightNew (13) or later; stages 1 to 12 block it.
		if(TutorialModule.Instance().currentTutorialStage == TutorialStage.None){
			return true;
		}
		if(TutorialModule.Instance().currentTutorialStage < TutorialStage.Starting_Wardrobe_MapHighlightNew){
			return false;
		}
		return true;
	}
	
	public bool IsStartTutorial()
	{
		// Covers stages 1 to 20. IsEventTutorial covers 21 to 32 and IsMiniGameTutorial covers 33
		// to 35, so the laundry stages 36 and 37 match none of them.
		if(Instance().currentTutorialStage >= TutorialStage.Starting_Salon_Popup 
			&& Instance().currentTutorialStage <= TutorialStage.Starting_Wardrobe_MapHighlight)
		{
			return true;
		}
		return false;
	}
	
	public bool IsMiniGameTutorial()
	{
		if(Instance().currentTutorialStage >= TutorialStage.MiniGame_Store_Popup
			&& Instance().currentTutorialStage <= TutorialStage.MiniGame_Map_Factory_Highlight)
		{
			return true;
		}
		return false;
	}
	
	public bool IsEventTutorial()
	{
		if(Instance().currentTutorialStage >= TutorialStage.Events_Map_Popup
			&& Instance().currentTutorialStage <= TutorialStage.Events_WornDresscode)
		{
			return true;
		}
		return false;
	}
	
	public bool IsTutorialItem() {
		// LoadTutorial does not restore eventTutorialItem, so these getters log a warning and
		// return a default (false, 0, null or None) while it is unset.
		if(eventTutorialItem == null) {
			Debug.LogWarning("EventTutorialItem is null for IsTutorialItem");
			return false;
		}
		
		return true;
	}
	
	public float GetXPosOfTutorialItem() {
		if(eventTutorialItem == null) {
			Debug.LogWarning("EventTutorialItem is null for GetXPosOfTutorialItem");
			return 0f;
		}
		
		return eventTutorialItem.itemShop.exteriorPos.x;
	}
	
	public Shop GetShopOfTutorialItem() {
		if(eventTutorialItem == null) {
			Debug.LogWarning("EventTutorialItem is null for GetShopOfTutorialItem");
			return null;
		}
		
		return eventTutorialItem.itemShop;
	}
	
	public Item.ItemType GetTypeOfTutorialItem() {
		if(eventTutorialItem == null) {
			Debug.LogWarning("EventTutorialItem is null for GetTypeOfTutorialItem");
			return Item.ItemType.None;
		}		
		
		return eventTutorialItem.itemType;
	}
	
	/// <summary>
	/// Each check matches only one starting stage, and no target stage is matched by a later check,
	/// so one call changes the stage at most once. For example, Events_Map_Popup (21) goes to 22
	/// and stops there. Nothing here is saved through SaveModule.
	/// </summary>
	public void PushOnResume() //once or twice
	{
		//once
		if(currentTutorialStage == TutorialStage.Starting_Wardrobe_CoinsPopup) {
			currentTutorialStage = TutorialStage.Starting_Wardrobe_MapHighlightNew;
		}
		
		if(currentTutorialStage == TutorialStage.MiniGame_Store_Popup) {
			currentTutorialStage = TutorialStage.MiniGame_Store_MapHighlight;
		}
		//twice
		if(currentTutorialStage == TutorialStage.Events_Map_Popup) {
			currentTutorialStage = TutorialStage.Events_Map_EventHighlight;
		}
		if(currentTutorialStage == TutorialStage.Events_Map_Popup2) {
			currentTutorialStage = TutorialStage.Events_Map_StreetHighlight;
		}
		
		if(currentTutorialStage == TutorialStage.Starting_Wardrobe_CloseHighlight) {
			currentTutorialStage = TutorialStage.Starting_Wardrobe_ShoesCupboardHighlight;
		}
	}
	
	/// <summary>
	/// Steps each item-highlight stage back to the highlight that leads to it; for example,
	/// Starting_Wardrobe_ItemHighlight3 (11) goes back to ShoesCupboardHighlight (10). No target is
	/// matched by a later check, and, as with PushOnResume, nothing is saved.
	/// </summary>
	public void CheckNeedRegressTutorial() 
	{
		
		if(currentTutorialStage == TutorialStage.Starting_Wardrobe_ItemHighlight) {
			currentTutorialStage = TutorialStage.Starting_Wardrobe_ClothesCupboardHighlight;
		}
		
		if(currentTutorialStage == TutorialStage.Starting_Wardrobe_ItemHighlight2) {
			currentTutorialStage = TutorialStage.Starting_Wardrobe_PantsTabHighlight;
		}
		
		if(currentTutorialStage == TutorialStage.Starting_Wardrobe_ItemHighlight3) {
			currentTutorialStage = TutorialStage.Starting_Wardrobe_ShoesCupboardHighlight;
		}
		
		if(currentTutorialStage == TutorialStage.Starting_Wardrobe_ItemHighlight4) {
			currentTutorialStage = TutorialStage.Starting_Wardrobe_ClothesCupboardHighlightNew;
		}
		
		if(currentTutorialStage == TutorialStage.Events_Wardrobe_ItemHighlight) {
			currentTutorialStage = TutorialStage.Events_Wardrobe_CupboardHighlight;
		}
		
		if(currentTutorialStage == TutorialStage.Events_Map_AcceptHighlight) {
			currentTutorialStage = TutorialStage.Events_Map_EventHighlight;
		}
		
	}
	
	public NavModule.SceneType GetResumeSceneForCurrentStage()
	{
		if(currentTutorialStage == TutorialStage.None) {
			return NavModule.SceneType.Map;
		}
		
		
		// Stages 1 to 3 resume in Store, stage 4 on Map, and stages 5 to 13 and 18 to 20 in
		// Wardrobe.
		if(currentTutorialStage >= TutorialStage.Starting_Salon_Popup
			&& currentTutorialStage <= TutorialStage.Starting_Salon_NamePopup)
		{
			return NavModule.SceneType.Store;
		}
		
		if(currentTutorialStage == TutorialStage.Starting_Map_HomeHighlight) {
			return NavModule.SceneType.Map;
		}
		if(currentTutorialStage >= TutorialStage.Starting_Wardrobe_ClothesCupboardHighlight
			&& currentTutorialStage <= TutorialStage.Starting_Wardrobe_MapHighlightNew)
		{
			return NavModule.SceneType.Wardrobe;
		}
		if(currentTutorialStage >= TutorialStage.Starting_Wardrobe_ClothesCupboardHighlightNew
			&& currentTutorialStage <= TutorialStage.Starting_Wardrobe_MapHighlight)
		{
			return NavModule.SceneType.Wardrobe;
		}
		// The order of these checks matters. This one catches stages 35 to 37 first, so the next
		// check only sees 34 and sends it to Store. Stages 14 to 17 and 26 to 33 match no check
		// and fall through to the Map default.
		if(currentTutorialStage >= TutorialStage.MiniGame_Map_Factory_Highlight) { //KEEP my landing page on map if mini game tutorial started
			return NavModule.SceneType.Map;
		}
		if(currentTutorialStage >= TutorialStage.MiniGame_Store_MapHighlight) { //KEEP  if mini game tutorial started
			return NavModule.SceneType.Store;
		}
		if(currentTutorialStage >= TutorialStage.Events_Map_Popup
			&& currentTutorialStage <= TutorialStage.Events_Map_StreetHighlight)
		{
			return NavModule.SceneType.Map;
		}
		
		return NavModule.SceneType.Map;
	}
	
	/// <summary>
	/// The range checks and the +1 step in TutorialActionCompleted depend on these numbers and
	/// their order, so a new stage placed inside a range becomes part of that range.
	/// </summary>
	public enum TutorialStage
	{
		None = 0,
		Starting_Salon_Popup = 1,
		Starting_Salon_MapHighlight = 2,
		Starting_Salon_NamePopup = 3,
		Starting_Map_HomeHighlight = 4,
		Starting_Wardrobe_ClothesCupboardHighlight = 5,
		Starting_Wardrobe_ItemHighlight = 6,
		Starting_Wardrobe_PantsTabHighlight = 7,
		Starting_Wardrobe_ItemHighlight2 = 8,
		Starting_Wardrobe_CloseHighlight = 9,
		Starting_Wardrobe_ShoesCupboardHighlight = 10,
		Starting_Wardrobe_ItemHighlight3 = 11,
		Starting_Wardrobe_CoinsPopup = 12,
		Starting_Wardrobe_MapHighlightNew = 13,
		Starting_Map_StreetHighlightNew = 14,
		Starting_Street_BohoHighlight = 15,
		Starting_Boho_VestHighlight = 16,
		Starting_Boho_WardrobeHighlight = 17,
		Starting_Wardrobe_ClothesCupboardHighlightNew = 18,
		Starting_Wardrobe_ItemHighlight4 = 19,
		Starting_Wardrobe_MapHighlight = 20,
		Events_Map_Popup = 21,
		Events_Map_EventHighlight = 22,
		Events_Map_AcceptHighlight = 23,
		Events_Map_Popup2 = 24,
		Events_Map_StreetHighlight = 25,
		Events_Street_StoreHighlight = 26,
		Events_Store_ItemHighlight = 27,
		Events_Store_WardrobeHighlight = 28,
		Events_Wardrobe_CupboardHighlight = 29,
		Events_Wardrobe_ItemHighlight = 30,
		Events_Wardrobe_WaitingForDresscode = 31,
		Events_WornDresscode = 32,
		MiniGame_Store_Popup = 33,
		MiniGame_Store_MapHighlight = 34,
		MiniGame_Map_Factory_Highlight = 35,
		Laundry_Wardrobe_Popup = 36,
		Laundry_Wardrobe_PopupClosed = 37
	}
}
