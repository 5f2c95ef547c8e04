/*
 * Runs the album screen's edit mode: it slides a scrap-type sidebar and a top bar in and out,
 * swaps the wardrobe and exit buttons, and fills two scrollable menus of scrap pieces. One menu
 * holds the bought album gear for the selected tab, the other the player's photo stack. A drag on
 * a menu piece asks AlbumDesk to spawn a copy that follows the finger. On finger-up the copy is
 * added to the book, sent to the delete popup if it is a photo over the bin, or tweened back.
 * inEditMode only flips after a delay, so show and hide must alternate.
 */
using UnityEngine;
using System.Collections;

public class AlbumEditor : MonoBehaviour 
{
	/// <summary>
	/// Length of the sidebar and top bar slides, and the delay before inEditMode flips. The button
	/// swap's two 0.4 s tweens finish inside it.
	/// </summary>
	public const float editModeSwitchTime = 0.8f;
	
	//changes in album gear menu
	public Transform enterWardrobeButton, exitEditModeButton;
	public Transform helpButton;
	public Transform sideBarHolder,sideBarPlane;	
	public Transform topBarHolder;
	private const int photoStackMenuItemOffset = 175;// ie how much space is given to each album item in the menu, is different for stickers and ribbons etc
	private const int maxPhotoStackScrapsOnMenu = 3;// ie how many album gear items will fit onscreen in this menu
	public  GameObject albumGearMenuArrowsHolder, photoStackArrowsHolder;
	public DeletePhotoConfirmPopup deletePhotoConfirmPopup;
	public SharePhotoPopup sharePhotoPopup;
	public SharePhotoFinishedPopup sharePhotoFinishedPopup;
	/// <summary>
	/// Set when a drag spawns a new piece and cleared 0.5 s after finger-up by AllowCreate, so one
	/// gesture cannot spawn two pieces.
	/// </summary>
	private bool justCreatedNew;
	
	
	//editmode opencase button
	public Transform photoStackHolder,albumGearHolder;
	public GameObject albumScrapPiecePrefab;
	public static AlbumEditor Instance { get; private set; }
	public tk2dUIUpDownButton exitEditModeButtonSB;
	public StrictButton backgroundsTabSprite, bordersTabSprite, stickersTabSprite, textTabSprite;
	
	
	/// <summary>
	/// Recomputed from the main camera on every frame by PositionForScreen, so these world targets
	/// follow changes in screen size.
	/// </summary>
	Vector2 editModeButtonOnScreenPos,editModeButtonOffScreenPos, sideBarOnScreenPos,sideBarOffScreenPos, topBarOnScreenPos, topBarOffScreenPos;	
	/// <summary>
	/// Toggled by EditModeAnimationComplete rather than set, so during a non-instant show or hide
	/// it still holds the old value.
	/// </summary>
	public bool inEditMode {get;private set;}

		
	private int albumGearItemCount;
	private int photoStackItemCount;
	private int albumGearMenuItemOffset = 110;// ie how much space is given to each album item in the menu, is different for stickers and ribbons etc
	/// <summary>
	/// Overwritten with 4, or 3 for backgrounds, each time a tab's menu is built.
	/// </summary>
	private int maxAlbumGearScrapsOnMenu = 5;// ie how many album gear items will fit onscreen in this menu
	public AlbumGearDraggerMenu albumGearDraggerMenu;
	/// <summary>
	/// The holder's local y as read in Start; each rebuild of the gear menu returns to it, and
	/// scrolling never goes above it.
	/// </summary>
	float albumGearMenuDragStart;
	
	public PhotoStackDraggerMenu photoStackDraggerMenu;
	/// <summary>
	/// The photo stack holder's local x from Start; each rebuild resets to it, and it is the
	/// right-hand scroll limit.
	/// </summary>
	float photoStackDragStart;
	
	/// <summary>
	/// Copy spawned by AlbumDesk that follows the finger. While it is non-null, OnDrag moves it
	/// instead of spawning, and OnFingerUp resolves the drop.
	/// </summary>
	private AlbumScrapPiece newAlbumScrapPiece;
	/// <summary>
	/// Menu piece the latest drag started from. It is still read after the drop by the restore
	/// tween and by the delete popup's answer.
	/// </summary>
	private AlbumScrapPiece selectedAlbumGearScrapPiece;
	
	/// <summary>
	/// Finger that started the drag; finger-up events from any other finger are ignored.
	/// </summary>
	private FingerGestures.Finger newScrapFinger;
	
	void Awake()
	{
		Instance = this;
	}
	// Use this for initialization
	void Start () 
	{
		Localiser.DoTextLocalisations(gameObject);
		
		// Positions must exist before the buttons and bars are placed from them below.
		PositionForScreen();
		inEditMode = false;
		enterWardrobeButton.position = new Vector3(editModeButtonOnScreenPos.x, editModeButtonOnScreenPos.y, enterWardrobeButton.position.z);
		exitEditModeButton.position = new Vector3(editModeButtonOffScreenPos.x, editModeButtonOffScreenPos.y, exitEditModeButton.position.z);
		
		sideBarHolder.position = new Vector3(sideBarOffScreenPos.x, sideBarOffScreenPos.y, sideBarHolder.position.z);
		topBarHolder.position = new Vector3(topBarOffScreenPos.x, topBarOffScreenPos.y, topBarHolder.position.z);
		
		// Captured before any menu is built, as the holders' starting positions.
		albumGearMenuDragStart = albumGearHolder.localPosition.y;
		photoStackDragStart = photoStackHolder.localPosition.x;
		
		// Both item counts are still zero here, so these turn dragging off and reset both dragger
		// menus.
		AllowAlbumGearMenuDragging(false);
		AllowPhotoStackMenuDragging(false);
		
		deletePhotoConfirmPopup.gameObject.SetActive(false);
		sharePhotoPopup.gameObject.SetActive(false);
		sharePhotoFinishedPopup.gameObject.SetActive(false);
		
		// When the album opens right after a new photo, edit mode starts with the full animation
		// and the photo stack already built.
		if(PlayerModule.Instance().justMadePhoto)
		{
			// force edit mode on bookcase open, ensures user is putting a scrap on the page
			AlbumDesk.Instance.EnterEditMode(false);
			ShowEditMode(false);
			PlayerModule.Instance().UserSeenNewPhotos();
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		PositionForScreen();
	}
	
	public void Relocalise(){
		Localiser.DoTextLocalisations(enterWardrobeButton.gameObject);
		Localiser.DoTextLocalisations(exitEditModeButton.gameObject);	
	}
	
	void PositionForScreen()
	{
		Camera cam = Camera.main;
		// The button's on-screen point is 88% across and 4.7% up. The off-screen point uses a
		// negative height, below the bottom edge, so a tween between them drops the button out of
		// view.
		Vector2 relativeScreenPos = cam.ScreenToWorldPoint(new Vector3(Screen.width*0.88f, Screen.height*0.047f));
		editModeButtonOnScreenPos = new Vector2(relativeScreenPos.x, relativeScreenPos.y);
		relativeScreenPos = cam.ScreenToWorldPoint(new Vector3(Screen.width*0.88f, Screen.height*-0.045f));
		editModeButtonOffScreenPos = new Vector2(relativeScreenPos.x, relativeScreenPos.y);	
		relativeScreenPos = cam.ScreenToWorldPoint(new Vector3(Screen.width*0.05f, Screen.height*0.07f));
		helpButton.position = new Vector3(relativeScreenPos.x, relativeScreenPos.y, helpButton.position.z);		
		
		relativeScreenPos = cam.ScreenToWorldPoint(new Vector3(Screen.width*0.895f, Screen.height*0.5f));
		sideBarOnScreenPos =  new Vector2(relativeScreenPos.x, relativeScreenPos.y);
		// Plane width in world units, taken as ten times its x scale. Measured from the screen's
		// right edge, the bar's centre sits 0.49 widths in, so the bar lies against that edge.
		float sidebarWidth = sideBarPlane.transform.localScale.x*10f;
		relativeScreenPos = cam.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height*0.5f));
		sideBarOnScreenPos = new Vector2(relativeScreenPos.x-(sidebarWidth*0.49f), relativeScreenPos.y);
		// Hidden positions lie beyond the screen: the sidebar at 120% of the width, the top bar at
		// 150% of the height.
		relativeScreenPos = cam.ScreenToWorldPoint(new Vector3(Screen.width*1.2f, Screen.height*0.5f));
		sideBarOffScreenPos =  new Vector2(relativeScreenPos.x, relativeScreenPos.y);		
		
		relativeScreenPos = cam.ScreenToWorldPoint(new Vector3(Screen.width*0.4f, Screen.height*(editModeSwitchTime)));
		topBarOnScreenPos =  new Vector2(relativeScreenPos.x, relativeScreenPos.y);
		relativeScreenPos = cam.ScreenToWorldPoint(new Vector3(Screen.width*0.4f, Screen.height*1.5f));
		topBarOffScreenPos =  new Vector2(relativeScreenPos.x, relativeScreenPos.y);
	}
	
	public void ShowEditMode(bool instant)
	{
		// An instant show sets the flag at once. Otherwise EditModeAnimationComplete flips it from
		// false to true once the slide time has passed.
		if(instant) inEditMode = true;
		else Invoke("EditModeAnimationComplete", editModeSwitchTime);
		
		SwapEditModeButtons(true, instant);
		SlideSideBar(true, instant);
		SlideTopBar(true, instant);
		
		//show first menu
		ShowScrapMenuForType(AlbumScrap.ScrapType.Background);
		
		//set arrows for photo stack menu at bottom
		SetupPhotoStack();
	}
	
	void HideEditMode()
	{
		// Hide has no instant path; the flag flips from true to false after the same delay.
		Invoke("EditModeAnimationComplete", editModeSwitchTime);
		SwapEditModeButtons(true, false);
		SlideSideBar(false, false);
		SlideTopBar(false, false);
	}
	
	void ShowTabHighlight(AlbumScrap.ScrapType scrapType){
		backgroundsTabSprite.DeselectButton();
		bordersTabSprite.DeselectButton();
		stickersTabSprite.DeselectButton();
		textTabSprite.DeselectButton();
		
		if (scrapType == AlbumScrap.ScrapType.Background) backgroundsTabSprite.SelectButton();
		else if (scrapType == AlbumScrap.ScrapType.Border) bordersTabSprite.SelectButton();
		else if (scrapType == AlbumScrap.ScrapType.Sticker) stickersTabSprite.SelectButton();
		else if (scrapType == AlbumScrap.ScrapType.Text) textTabSprite.SelectButton();
	}
	
	
	
	public void SetupPhotoStack()
	{
		// Scroll is reset to the start before the items are rebuilt.
		photoStackHolder.localPosition = new Vector3(photoStackDragStart, photoStackHolder.localPosition.y, albumGearHolder.localPosition.z);
		
		//destroy any scrap menu items, ie not the add button
		for(int i = photoStackHolder.childCount; i > 0; i--)
		{
			GameObject toDelete = photoStackHolder.GetChild(i-1).gameObject;
			Object.DestroyImmediate(toDelete);
		}	
		photoStackItemCount = 0;
		
		//setup scraps in albumScrapsOnPhotoStack
		ArrayList scrapsOnStack = PlayerModule.Instance().GetPhotoStackScraps();
		
		AlbumScrapTimeComparer  timeComparer = new AlbumScrapTimeComparer();
		// Sorted with AlbumScrapTimeComparer; each piece's slot index is its place after sorting.
		scrapsOnStack.Sort(timeComparer);
		
		foreach(AlbumScrap albumScrap in scrapsOnStack)
		{
			Debug.Log("Adding photoStackScrap "+albumScrap.scrapId+", timestamp:"+albumScrap.createdTimeStamp) ;
			GameObject go = (GameObject)Instantiate(albumScrapPiecePrefab);
			go.transform.parent = photoStackHolder;
			
			// Items run left to right, 175 apart: slot 0 at x 0, slot 2 at x 350.
			float xPos = photoStackItemCount*photoStackMenuItemOffset;
			go.transform.localPosition = new Vector3(xPos, 0f, 0f);
			AlbumScrapPiece albumScrapPiece = go.GetComponent<AlbumScrapPiece>();
			albumScrapPiece.SetupForPhotoStackScrap(albumScrap, photoStackItemCount);
			
			photoStackItemCount++;
		}
		
		CheckPhotoStack();
	}
	
	/// <summary>
	/// After the selected photo is deleted, every piece in a later slot tweens 175 left and drops
	/// its menuIndex by one. Deleting slot 1 of 4 moves slots 2 and 3 to 1 and 2. The selected
	/// piece itself keeps its place. photoStackItemCount must already be decremented, because
	/// CheckPhotoStack reads it.
	/// </summary>
	void AdjustPositionsOnPhotoStack()
	{
		for(int i = 0; i < photoStackHolder.childCount; i++)
		{
			AlbumScrapPiece aPiece = photoStackHolder.GetChild(i).gameObject.GetComponent<AlbumScrapPiece>();
			if(aPiece.menuIndex > selectedAlbumGearScrapPiece.menuIndex)
			{
				aPiece.menuIndex--;
				Hashtable args = new Hashtable();
				args.Add("name", "EnterEditMode");
				args.Add("x", -photoStackMenuItemOffset);
				args.Add("easetype", "EaseInSine");
				args.Add("time", 0.3f);
				args.Add("isLocal", true);
				iTween.MoveBy(aPiece.gameObject, args);
			}
		}
		
		CheckPhotoStack();
		// note caller to destroy selectedAlbumGearScrapPiece
	}
	
	/// <summary>
	/// Tweens the dragged copy back to the world position of its source piece. Only when the tween
	/// ends does RestoreToPhotoStackComplete show the source again and destroy the copy, so a
	/// hidden photo-stack piece reappears as the copy lands.
	/// </summary>
	void RestoreNewAlbumScrapPieceToSelectedPiece()
	{
		Debug.Log("RestoreNewAlbumScrapPieceToSelectedPiece");
		Hashtable args = new Hashtable();
		args.Add("name", "EnterEditMode");
		args.Add("x", selectedAlbumGearScrapPiece.transform.position.x);
		args.Add("y", selectedAlbumGearScrapPiece.transform.position.y);
		args.Add("easetype", "EaseInSine");
		args.Add("time", 0.3f);
		args.Add("isLocal", false);
		args.Add("oncomplete", "RestoreToPhotoStackComplete");
		args.Add("oncompletetarget", gameObject);
		
		iTween.MoveTo(newAlbumScrapPiece.gameObject, args);
	}
	
	void RestoreToPhotoStackComplete()
	{
		selectedAlbumGearScrapPiece.gameObject.SetActive(true);
		Object.Destroy(newAlbumScrapPiece.gameObject);
		newAlbumScrapPiece = null;
	}
	
	void CheckPhotoStack()
	{
		// Up to three items fit, so the arrows hide, dragging stops and the strip snaps back to
		// its start.
		if(photoStackItemCount <= maxPhotoStackScrapsOnMenu)
		{
			photoStackArrowsHolder.SetActive(false);
			AllowPhotoStackMenuDragging(false);
			photoStackHolder.localPosition = new Vector3(photoStackDragStart, photoStackHolder.localPosition.y, albumGearHolder.localPosition.z);
		}
		else
		{
			photoStackArrowsHolder.SetActive(true);
			AllowPhotoStackMenuDragging(true);
			
			// The left limit brings the last item to where the first one started. With 5 items the
			// end is 4 × -175 = -700. The end is clamped so it never lies right of the start.
			float photoStackMenuDragEnd = (photoStackItemCount-1)*-photoStackMenuItemOffset;
			if(photoStackMenuDragEnd > photoStackDragStart) photoStackMenuDragEnd = photoStackDragStart;
			photoStackDraggerMenu.SetScrollLimits(photoStackMenuDragEnd, photoStackDragStart);
			
			photoStackDraggerMenu.ResetMove(photoStackMenuDragEnd);
		}
	}
	
	void ShowScrapMenuForType(AlbumScrap.ScrapType scrapType)
	{
		if(AlbumDesk.Instance.inTransformMode) AlbumDesk.Instance.ExitTransformMode(true);
		
		albumGearDraggerMenu.Reset();
		// Slot spacing is reset on every call: 110, or 150 for backgrounds. Ribbon items then
		// override the step one item at a time.
		albumGearMenuItemOffset = 110;
		if(scrapType==AlbumScrap.ScrapType.Background) albumGearMenuItemOffset = 150;
		
		ShowTabHighlight(scrapType);
		
		albumGearHolder.localPosition = new Vector3(albumGearHolder.localPosition.x, albumGearMenuDragStart, albumGearHolder.localPosition.z);
		
		//destroy any scrap menu items, ie not the add button
		for(int i = albumGearHolder.childCount; i > 0; i--)
		{
			GameObject toDelete = albumGearHolder.GetChild(i-1).gameObject;
			Object.DestroyImmediate(toDelete);
		}		
		albumGearItemCount = 0;
		
		// The first item sits half a slot below the holder's origin; posOffset then tracks the
		// depth of the next item.
		float posOffset = albumGearMenuItemOffset*0.5f;
		ArrayList scrapsInMenus = WorldModule.Instance().GetBoughtAlbumGearScrapsOfType(scrapType);
		foreach(AlbumScrap albumScrap in scrapsInMenus)
		{
			GameObject go = (GameObject)Instantiate(albumScrapPiecePrefab);
			go.transform.parent = albumGearHolder;
			go.transform.localPosition = new Vector3(0,-posOffset,0);
			AlbumScrapPiece albumScrapPiece = go.GetComponent<AlbumScrapPiece>();
			albumScrapPiece.SetupForAlbumGearScrap(albumScrap);
			
			albumGearItemCount++;
			
			// The step is added only between items, so after the loop posOffset is the last item's
			// depth. Three borders, the first a ribbon, sit at 55, 275 (+220) and 385 (+110).
			if(albumGearItemCount < scrapsInMenus.Count){
				float itemOffsetUpdate = albumGearMenuItemOffset;
				if(albumScrap.scrapName.Contains("ribbon")) itemOffsetUpdate = 220;
				
				posOffset += itemOffsetUpdate;
			}
		}	
		
		// Must be set before AllowAlbumGearMenuDragging, which compares the item count with this
		// limit.
		maxAlbumGearScrapsOnMenu = 4;
		if(scrapType==AlbumScrap.ScrapType.Background) maxAlbumGearScrapsOnMenu = 3;
		if(albumGearItemCount <= maxAlbumGearScrapsOnMenu)
		{
			albumGearMenuArrowsHolder.SetActive(false);
			AllowAlbumGearMenuDragging(false);
		}
		else
		{
			albumGearMenuArrowsHolder.SetActive(true);
			AllowAlbumGearMenuDragging(true);
			// Scrolling down by posOffset brings the last item up to where the first sat. The
			// limit is clamped to at least the start.
			float albumGearMenuDragEnd = posOffset;
			if(albumGearMenuDragEnd < albumGearMenuDragStart) albumGearMenuDragEnd = albumGearMenuDragStart;
			albumGearDraggerMenu.SetScrollLimits(albumGearMenuDragStart, albumGearMenuDragEnd);
		}
	}
	
	/// <summary>
	/// The non-instant swap chains two tweens. drop=true moves one button off screen; on completion
	/// SwapEditModeButtonsComplete calls back with drop=false to bring the other on. Which button
	/// moves depends on drop against inEditMode, which has not flipped yet because 0.4 s &lt; 0.8
	/// s. On entering (false), the wardrobe button drops, then the exit button rises. On exiting
	/// (true), the exit button drops, then the wardrobe button rises.
	/// </summary>
	void SwapEditModeButtons(bool drop, bool instant)
	{
		if(instant){
			
			exitEditModeButton.transform.position = editModeButtonOnScreenPos;
			enterWardrobeButton.transform.position = editModeButtonOffScreenPos;
		}else{
			GameObject button = exitEditModeButton.gameObject;
			if(drop!=inEditMode) button = enterWardrobeButton.gameObject;

			Hashtable args = new Hashtable();
			args.Add("name", "EnterEditMode");
			args.Add("x", (drop)? editModeButtonOffScreenPos.x : editModeButtonOnScreenPos.x);
			args.Add("y", (drop)? editModeButtonOffScreenPos.y : editModeButtonOnScreenPos.y);
			args.Add("easetype", "EaseInSine");
			args.Add("time",0.4f);
			if(drop) {
				args.Add("oncomplete", "SwapEditModeButtonsComplete");
                args.Add("oncompletetarget", gameObject);
			}
			args.Add("isLocal", false);
			
			iTween.MoveTo(button, args);
		}
	}
	
	void SwapEditModeButtonsComplete()
	{
		SwapEditModeButtons(false, false);
	}
	/// <summary>
	/// Only x changes here; SlideTopBar below changes only y.
	/// </summary>
	void SlideSideBar(bool moveIn, bool instant)
	{
		if(instant){
			Vector3 sideBarPos = sideBarHolder.transform.position;
			sideBarPos.x = (moveIn)? sideBarOnScreenPos.x : sideBarOffScreenPos.x;
			sideBarHolder.transform.position = sideBarPos;
		}else{
			Hashtable args = new Hashtable();
			args.Add("name", "EnterEditMode");
			args.Add("x", (moveIn)? sideBarOnScreenPos.x : sideBarOffScreenPos.x);
			args.Add("easetype", "EaseInSine");
			args.Add("time", editModeSwitchTime);
			args.Add("isLocal", false);
			
			iTween.MoveTo(sideBarHolder.gameObject, args);
		}
	}
		
	void SlideTopBar(bool moveIn, bool instant)
	{
		if(instant){
			Vector3 topBarPos = topBarHolder.transform.position;
			topBarPos.y = (moveIn)? topBarOnScreenPos.y : topBarOffScreenPos.y;
			topBarHolder.transform.position = topBarPos;
		}else{
			Hashtable args = new Hashtable();
			args.Add("name", "EnterEditMode");
			args.Add("y", (moveIn)? topBarOnScreenPos.y : topBarOffScreenPos.y);
			args.Add("easetype", "EaseInSine");
			args.Add("time", editModeSwitchTime);
			args.Add("isLocal", false);
			
			iTween.MoveTo(topBarHolder.gameObject, args);
		}
	}
	
	/// <summary>
	/// Toggles rather than sets, so each delayed call must pair with exactly one show or hide.
	/// </summary>
	void EditModeAnimationComplete()
	{
		inEditMode = !inEditMode;
	}
	
	
	
	public void ShowForDeskTransformMode(bool on)
	{
		// While the desk is in transform mode, the exit button is shown disabled.
		if(on) exitEditModeButtonSB.ShowEnabled(false);
		else exitEditModeButtonSB.ShowEnabled(true);
	}
	
	public void ShowDeletePhotoPopupForAlbumScrap(AlbumScrap albumScrap, bool fromPhotoStack)
	{
		// Registers the popup with the HUD manager. Its CheckIsShowingPopup guard then makes the
		// input handlers here return early until the popup is hidden.
		WorldModule.Instance().currentHUDManager.SetIsShowingPopup(true, deletePhotoConfirmPopup.gameObject);
		deletePhotoConfirmPopup.gameObject.SetActive(true);
		deletePhotoConfirmPopup.SetupForScrap(albumScrap, fromPhotoStack);
	}
	public void HideDeletePhotoPopup()
	{
		WorldModule.Instance().currentHUDManager.SetIsShowingPopup(false);
		deletePhotoConfirmPopup.gameObject.SetActive(false);
	}
	/// <summary>
	/// Answer to the delete popup for a photo dropped on the bin. On yes, the count is decremented
	/// before AdjustPositionsOnPhotoStack, whose CheckPhotoStack reads it. Then the source piece
	/// that was hidden at drag start is destroyed. On no, that piece is shown again. Either way
	/// selectedAlbumGearScrapPiece must still be the piece from that drag.
	/// </summary>
	public void DeletePhotoConfirmationChosen(bool chosen, AlbumScrap albumScrap)
	{
		if(chosen){
			PlayerModule.Instance().UserRemovedAlbumScrap(albumScrap, true);
			photoStackItemCount--;
			AdjustPositionsOnPhotoStack();
			
			Object.Destroy(selectedAlbumGearScrapPiece.gameObject);
		}else{
			selectedAlbumGearScrapPiece.gameObject.SetActive(true);
		}
	}
	
	public void ShowSharePhotoPopup(AlbumScrap scrap)
	{
		WorldModule.Instance().currentHUDManager.SetIsShowingPopup(true, sharePhotoPopup.gameObject);
		sharePhotoPopup.gameObject.SetActive(true);
		sharePhotoPopup.SetupForScrap(scrap);
	}
	public void HideSharePhotoPopup()
	{
		WorldModule.Instance().currentHUDManager.SetIsShowingPopup(false);
		sharePhotoPopup.gameObject.SetActive(false);
	}
	public void ShowSharePhotoFinishedPopup(string message)
	{
		WorldModule.Instance().currentHUDManager.SetIsShowingPopup(true, sharePhotoFinishedPopup.gameObject);
		// Replaces the share popup with the finished popup under a single registration.
		sharePhotoPopup.gameObject.SetActive(false);
		sharePhotoFinishedPopup.gameObject.SetActive(true);
		sharePhotoFinishedPopup.SetupWithTitle(message);
	}
	public void HideSharePhotoFinishedPopup()
	{
		WorldModule.Instance().currentHUDManager.SetIsShowingPopup(false);
		sharePhotoFinishedPopup.gameObject.SetActive(false);
	}
	
	
	
	
	void EnterWardrobe_Btn()
	{
		if(WorldModule.Instance().currentHUDManager.CheckIsShowingPopup()) return;
		if(AlbumDesk.Instance.inTransformMode) return;
		
        // Goes to the wardrobe only when GoToPreEventScene returns false.
        if(!NavModule.Instance().GoToPreEventScene())
            NavModule.Instance().GoToScene(NavModule.SceneType.Wardrobe);
	}
	
	void EnterEditMode_Btn()
	{
		// Blocked while a popup is open or the desk is in transform mode.
		if(WorldModule.Instance().currentHUDManager.CheckIsShowingPopup()) return;
		if(AlbumDesk.Instance.inTransformMode) return;
		
		AlbumDesk.Instance.EnterEditMode(false);
		ShowEditMode(false);
	}
	void ExitEditMode_Btn()
	{
		if(WorldModule.Instance().currentHUDManager.CheckIsShowingPopup()) return;
		if(AlbumDesk.Instance.inTransformMode) return;
		
		AlbumDesk.Instance.ExitEditMode();
		HideEditMode();
	}
	void BackgroundTab_Btn()
	{
		if(WorldModule.Instance().currentHUDManager.CheckIsShowingPopup()) return;
		
		AudioController.Play("Tab click");
		ShowScrapMenuForType(AlbumScrap.ScrapType.Background);
	}
	void BorderTab_Btn()
	{
		if(WorldModule.Instance().currentHUDManager.CheckIsShowingPopup()) return;
		
		AudioController.Play("Tab click");
		ShowScrapMenuForType(AlbumScrap.ScrapType.Border);
	}
	void StickerTab_Btn()
	{
		if(WorldModule.Instance().currentHUDManager.CheckIsShowingPopup()) return;
		
		AudioController.Play("Tab click");
		ShowScrapMenuForType(AlbumScrap.ScrapType.Sticker);
	}
	void TextTab_Btn()
	{
		if(WorldModule.Instance().currentHUDManager.CheckIsShowingPopup()) return;
		
		AudioController.Play("Tab click");
		ShowScrapMenuForType(AlbumScrap.ScrapType.Text);
	}
	void SavePhoto_Btn()
	{
		if(WorldModule.Instance().currentHUDManager.CheckIsShowingPopup()) return;
		
		Debug.Log("Save photo!");
	}
	
	
	
	
	
	
	
	
	
	
	
	/// <summary>
	/// on is only a request: it is forced off when all items fit, and turning off also resets the
	/// dragger.
	/// </summary>
	public void AllowAlbumGearMenuDragging(bool on)
	{
		if(albumGearItemCount <= maxAlbumGearScrapsOnMenu) on = false;
		
		albumGearDraggerMenu.AllowDragging(on);
		if(on==false) albumGearDraggerMenu.Reset();
	}
	
	public void AllowPhotoStackMenuDragging(bool on)
	{
		if(photoStackItemCount <= maxPhotoStackScrapsOnMenu) on = false;	
		
		photoStackDraggerMenu.AllowDragging(on);
		if(on==false) photoStackDraggerMenu.Reset();
	}
	
	void OnDrag(DragGesture gesture) 
	{
		if(WorldModule.Instance().currentHUDManager.CheckIsShowingPopup()) return;
		// Only single-finger drags count. While a copy exists, it follows the finger in world x
		// and y but keeps its own z.
		if(gesture.Fingers.Count != 1) return;
		
		if(newAlbumScrapPiece != null)
		{
			Vector3 worldPos = Camera.main.ScreenToWorldPoint(gesture.Position);
			
			// if moving a background scrap, check if over the bin
			if(newAlbumScrapPiece.myScrap.scrapType == AlbumScrap.ScrapType.Background)
			{
				bool overBin = AlbumDesk.Instance.CheckScreenPositionInsideBin(gesture.Position);
				if(overBin==true) newAlbumScrapPiece.ShowHoverBin(true);
				else newAlbumScrapPiece.ShowHoverBin(false);
			}	
			
			newAlbumScrapPiece.gameObject.transform.position = new Vector3(worldPos.x, worldPos.y, newAlbumScrapPiece.gameObject.transform.position.z);
		}
		else
		{
			// With no copy yet, a drag can spawn one. The parent of the touched object must carry
			// the menu's tag, and the total move must pass 60: negative x for album gear, negative
			// y for the photo stack.
			if(gesture.StartSelection == null) return;
			
			if(justCreatedNew==false)
			{
				if ((gesture.TotalMove.x < -60f) && 
					(gesture.StartSelection.gameObject.transform.parent.gameObject.tag.Contains("AlbumGearScrapPiece"))) 
				{	
					CreateNewScrapFromDragGesture(gesture, false);
				}
			}
			
			// Checked again because the first branch may have just set justCreatedNew, so one
			// gesture spawns at most one copy.
			if(justCreatedNew==false)
			{
				if ((gesture.TotalMove.y < -60f) && 
					(gesture.StartSelection.gameObject.transform.parent.gameObject.tag.Contains("PhotoStackScrapPiece"))) 
				{	
					CreateNewScrapFromDragGesture(gesture, true);
				}
			}
		}
	}
	
	
	void CreateNewScrapFromDragGesture(Gesture gesture, bool photoStack)
	{
		// A photo-stack source is hidden while its copy moves; gear pieces stay visible. Both
		// menus stop dragging so the same finger does not scroll them during the drag.
		albumGearDraggerMenu.Reset();
		justCreatedNew = true;
		
		AlbumScrapPiece albumScrapPiece = gesture.StartSelection.gameObject.transform.parent.gameObject.GetComponent<AlbumScrapPiece>();
		newScrapFinger = gesture.Fingers[0];
		
		if(photoStack) albumScrapPiece.gameObject.SetActive(false);
		
		AllowAlbumGearMenuDragging(false);
		AllowPhotoStackMenuDragging(false);
		if(AlbumDesk.Instance.inTransformMode) AlbumDesk.Instance.ExitTransformMode(true);
		
		
		selectedAlbumGearScrapPiece = albumScrapPiece;
		newAlbumScrapPiece = AlbumDesk.Instance.StartAddNewAlbumScrapPiece(albumScrapPiece, gesture.Position);
	}
	
	void OnFingerUp(FingerUpEvent e) 
	{
		if(WorldModule.Instance().currentHUDManager.CheckIsShowingPopup()) return;
		if(newAlbumScrapPiece == null) return;
		
		if(e.Finger.Index != newScrapFinger.Index) return;
		
		// A drop is resolved in order: inside the book, then the bin (photo pieces only),
		// otherwise back to the menu.
		bool insideBook = AlbumDesk.Instance.CheckScreenPositionInsideBook(e.Position);
		bool overBin = false;
		if(newAlbumScrapPiece.IsPhotoScrapPiece())
			overBin = AlbumDesk.Instance.CheckScreenPositionInsideBin(e.Position);
		
		if(insideBook) // try add
		{
			bool success = AlbumDesk.Instance.FinishAddNewAlbumScrapPiece(selectedAlbumGearScrapPiece.myScrap);
			// The photo stack is rebuilt on success, and for any photo-stack scrap even on
			// failure. The rebuild recreates the hidden source from GetPhotoStackScraps. Here only
			// the reference to the copy is cleared.
			if(success || selectedAlbumGearScrapPiece.myScrap.isPhotoStack) SetupPhotoStack();
			
			newAlbumScrapPiece = null;
		}
		else if(overBin)
		{
			// The copy is destroyed now; the source stays hidden until the delete popup answers.
			AlbumDesk.Instance.ExitTransformMode(false);
			Object.Destroy(newAlbumScrapPiece.gameObject);
			newAlbumScrapPiece = null;
			
			ShowDeletePhotoPopupForAlbumScrap(selectedAlbumGearScrapPiece.myScrap, true);
		}
		else
		{
			AlbumDesk.Instance.ExitTransformMode(false);
			// restore newAlbumScrapPiece to old position
			RestoreNewAlbumScrapPieceToSelectedPiece();
		}
		
		// Both menus ask for dragging again; each request is refused if its items fit.
		AllowAlbumGearMenuDragging(true);//resets to allow duragging
		AllowPhotoStackMenuDragging(true);
		
		
		// New copies stay blocked for 0.5 s more, so a drag lingering after finger-up cannot spawn
		// one.
		Invoke("AllowCreate", 0.5f);
	}
	
	void AllowCreate()
	{
		justCreatedNew = false;
	}
}
