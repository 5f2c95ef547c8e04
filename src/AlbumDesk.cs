/*
 * Runs the album scene: it shows one two-page spread of placed scraps, flips between spreads,
 * moves the desk into and out of edit mode, and lets the player move, scale, rotate, bin or send
 * back one scrap at a time with touch gestures. The gesture handlers share a set of flags
 * (animating, canTurnPage, canTranslate, inTransformMode, justFinishedTransformMode) and the
 * single selected piece in transformingAlbumScrapPiece. Invoke timers and tween callbacks reset
 * those flags later. A scrap dragged in from the side bar goes through StartAddNewAlbumScrapPiece
 * and then FinishAddNewAlbumScrapPiece, which can evict the oldest piece when a page holds too
 * many. After changes, AdjustScrapsZ renumbers the depth of the non-background pieces and saves
 * it, using the depth comparer at the end of the file.
 */
using UnityEngine;
using System.Collections;

public class AlbumDesk : MonoBehaviour
{
    public GameObject albumScrapPiecePrefab;
    public Transform scrapHolder;
    public tk2dTextMesh pageNumberLeftLabel;
    public tk2dTextMesh pageNumberRightLabel;
    public Collider bookAreaCollider;
    public Collider binAreaCollider;
    public Transform editSideBarTrans;
    public Transform editPhotoStackTrans;
    public Transform centerPageLeftMarker;
    public Transform centerPageRightMarker;

    /// <summary>
    /// Set in Awake, so anything reaching the desk through Instance before this object wakes gets
    /// null; OnTap and OnDrag also call through it.
    /// </summary>
    public static AlbumDesk Instance { get; private set; }

    /// <summary>
    /// Index of the shown spread, not a printed page number; each index shows two printed pages
    /// (see SetupForPage).
    /// </summary>
    private int pageIndex;
    /// <summary>
    /// Despite the name, this is the highest reachable pageIndex, so valid indices run from 0 to
    /// maxPages inclusive.
    /// </summary>
    private int maxPages;
    /// <summary>
    /// True while the edit-mode tween runs; taps, drags and pinches are ignored until
    /// AnimateToggleEditModeComplete clears it.
    /// </summary>
    private bool animating;

    [HideInInspector]
    public bool inTransformMode;
    /// <summary>
    /// Stays true for 0.5 s after ExitTransformMode so that a drag still in progress does not
    /// re-select a scrap at once.
    /// </summary>
    private bool justFinishedTransformMode;

    /// <summary>
    /// Recomputed every frame in Update; it is the scale the desk returns to when leaving edit
    /// mode.
    /// </summary>
    private float deviceScaler;

    private AlbumScrapPiece transformingAlbumScrapPiece;
    /// <summary>
    /// Set on each finger down and on entering transform mode; pinch and twist clear it, so a
    /// two-finger gesture neither moves the piece nor triggers the drop logic in OnFingerUp.
    /// </summary>
    private bool canTranslate;
    /// <summary>
    /// Cooldown flag: a page turn clears it and allowPageTurn sets it again 0.5 s later.
    /// </summary>
    private bool canTurnPage;

    /// <summary>
    /// Live pieces on the shown spread, excluding photo-stack scraps; it is null until the first
    /// SetupForPage and is rebuilt on every page change.
    /// </summary>
    private ArrayList currentPageScrapPieces;

    private void Awake()
    {
        Instance = this;

        // Tells the navigation module that the album scene is active as soon as this object wakes.
        NavModule.Instance().currentScene = NavModule.SceneType.Album;
    }

    private void Start()
    {
        ScaleForDevice();
        // The scale is applied to the transform only here; later changes to deviceScaler take
        // effect only when AnimateToggleEditMode returns the desk from edit mode.
        transform.localScale = new Vector3(deviceScaler, deviceScaler, 1);

        currentPageScrapPieces = null;

        CheckMaxPageIndex();
        // Opens on the spread before the first empty one. Example: pagesInAlbum 10 and highest
        // scrap page 3 give maxPages 4 and pageIndex 3. When maxPages hits the cap of pagesInAlbum
        // - 1, the increment below lands on maxPages itself: with highest page 8, maxPages is 9
        // and pageIndex becomes 9.
        pageIndex = maxPages - 1;
        if (maxPages == GameBalancing.Instance().pagesInAlbum - 1) {
            pageIndex++;
        }
        ActivateBinArea(false);

        // Must be true before SetupForPage so that the first turn after loading is not blocked.
        canTurnPage = true;
        SetupForPage(pageIndex);
    }

    #region Update
    private void Update()
    {
        ScaleForDevice();
    }

    private void ScaleForDevice()
    {
        deviceScaler = ResolutionHelper.ScaleUpWide();
    }
    #endregion
    
    #region Page functions
    public void NextPage()
    {
        // With maxPages 0, index 0 is the only spread, so the method returns before playing the
        // sound or starting the cooldown.
        if (maxPages == 0) return; //no need to check if we only have one page

        if (!canTurnPage) {
            Debug.Log("Block next page");
            return;
        }
        canTurnPage = false;
        // Invoke looks the method up by name, so renaming allowPageTurn would leave page turns
        // blocked for good.
        Invoke("allowPageTurn", 0.5f);

        AudioController.Play("Album flip through page sound");
        pageIndex++;
        // Wraps past the last reachable spread. Example: with maxPages 4, index 4 becomes 5 and
        // then 0.
        if (pageIndex > maxPages)
            pageIndex = 0;

        SetupForPage(pageIndex);
    }

    public void PrevPage()
    {
        if (maxPages == 0) return; //no need to check if we only have one page

        if (!canTurnPage) {
            Debug.Log("Block prev page");
            return;
        }
        canTurnPage = false;
        Invoke("allowPageTurn", 0.5f);

        AudioController.Play("Album flip through page sound");
        // Mirror of NextPage: from 0 it wraps to maxPages, so both directions cycle over the same
        // inclusive range.
        pageIndex--;
        if (pageIndex < 0)
            pageIndex = maxPages;
        SetupForPage(pageIndex);
    }

    public void CheckMaxPageIndex()
    {
        // Allows one spread beyond the highest page holding scraps, capped at pagesInAlbum - 1;
        // FinishAddNewAlbumScrapPiece calls this again so that filling the last page opens the
        // next one.
        maxPages = PlayerModule.Instance().GetHighestAlbumScrapPage() + 1;
        maxPages = Mathf.Min(maxPages, GameBalancing.Instance().pagesInAlbum - 1);
    }

    private void allowPageTurn()
    {
        canTurnPage = true;
    }

    private void SetupForPage(int page)
    {
        // Spread index 0 shows pages 1 and 2, and index 3 shows pages 7 and 8.
        int pageLeftNum = (page * 2) + 1;
        
        pageNumberLeftLabel.text = "" + pageLeftNum;
        // The tk2d text mesh is rebuilt only on Commit, so the new number would not show without
        // it.
        pageNumberLeftLabel.Commit();
        pageNumberRightLabel.text = "" + (pageLeftNum + 1);
        pageNumberRightLabel.Commit();
        
        //delete all the indexes
        for (int i = scrapHolder.childCount; i > 0; i--)
        {
            // The loop walks children from last to first because DestroyImmediate detaches each
            // child at once; counting upward would skip every other child as the indices shift.
            GameObject childObject = scrapHolder.GetChild(i-1).gameObject;
            DestroyImmediate(childObject);
        }

        ArrayList albumScrapsForPage = PlayerModule.Instance().GetAlbumScrapsForPage(page);
        
        currentPageScrapPieces = new ArrayList();

        foreach (AlbumScrap albumScrap in albumScrapsForPage)
        {
            // Photo-stack scraps are shown in the editor's stack tray, not on the page.
            if (albumScrap.isPhotoStack) continue; //only show stuff that's not in stack

            // Each stored scrap gets a fresh piece under scrapHolder; no piece is reused across
            // page changes.
            GameObject newAlbumScrapObject = Instantiate(albumScrapPiecePrefab) as GameObject;
            newAlbumScrapObject.transform.parent = scrapHolder;
            AlbumScrapPiece newAlbumScrapPiece = newAlbumScrapObject.GetComponent<AlbumScrapPiece>();
            newAlbumScrapPiece.transform.localScale = new Vector3(1, 1, 1); //this stops all new created pieces of becoming harder to grab each time
            newAlbumScrapPiece.SetupForAlbumBookScrap(albumScrap, false);

            currentPageScrapPieces.Add(newAlbumScrapPiece);
        }
    }

    private void LeftPage_Btn()
    {
        PrevPage();
    }

    private void RightPage_Btn()
    {
        NextPage();
    }
    #endregion
    
    #region Gestures
    private void OnTap(TapGesture gesture)
    {

        // Each tap is ignored while any HUD popup is open.
        if (WorldModule.Instance().currentHUDManager.CheckIsShowingPopup()) //ignore stuff if popup is on screen
            return;

        // Taps lasting longer than 1 are treated as holds and ignored.
        if (gesture.ElapsedTime > 1)
            return;
        

        if (gesture.Selection != null && gesture.Selection.tag == "ShareButton")
            return; //blocking taps on share button

        // Outside edit mode, a tap inside the book zooms the desk into edit mode. Once edit mode
        // is on, or a tween is running, a tap that started on a scrap selects it, and a tap
        // elsewhere saves and deselects the current piece.
        if (!AlbumEditor.Instance.inEditMode && !animating)
        {
            if (AlbumDesk.Instance.CheckScreenPositionInsideBook(gesture.Position))
            {
                EnterEditMode(false);
                AlbumEditor.Instance.ShowEditMode(false);
            }
        }
        else if (gesture.Selection != null && 
            gesture.StartSelection.gameObject.transform.parent.gameObject != null &&
            gesture.StartSelection.gameObject.transform.parent.gameObject.tag == "AlbumBookScrapPiece")
        { //we're in edit mode, and we've tapped down on a book scrap piece
            EnterTransformModeWithGesture(gesture);
        }
        else if (inTransformMode)
        { //we just tapped outside, save and exit transform mode
            ExitTransformMode(true);
        }
    }

    private void EnterTransformModeWithGesture(Gesture gesture)
    {
        // Colliders sit on a child of each scrap piece, so the tag and the AlbumScrapPiece
        // component are looked up on the parent of the touched object.
        if (gesture.StartSelection.gameObject.transform.parent.gameObject.tag == "AlbumBookScrapPiece")
        {
            if (inTransformMode)
            { //we're already in transform mode, but have we selected another scrap
                // Tapping the piece that is already selected changes nothing; tapping another
                // piece saves the first one before switching.
                if (gesture.StartSelection.gameObject.transform.parent.gameObject != transformingAlbumScrapPiece.gameObject)
                {
                    ExitTransformMode(true);
                    EnterTransformMode(gesture.StartSelection.gameObject.transform.parent.gameObject.GetComponent<AlbumScrapPiece>());
                }
            }
            else
            {
                EnterTransformMode(gesture.StartSelection.gameObject.transform.parent.gameObject.GetComponent<AlbumScrapPiece>());
            }
        }
    }

    private void OnDrag(DragGesture gesture)
    {
        if (WorldModule.Instance().currentHUDManager.CheckIsShowingPopup()) //ignore stuff if popup is on screen
            return;

        // The drag is judged by where it started, so a finger may leave the book while carrying a
        // piece (needed to reach the bin or the side bar).
        if (!CheckScreenPositionInsideBook(gesture.StartPosition))
            return; //we can only drag inside the book area

        if (!AlbumEditor.Instance.inEditMode || animating)
            return;
	    
	    //check for a transform type and then apply based on which type of gesture it is
	    if (gesture.StartSelection != null && gesture.StartSelection.gameObject.transform.parent.gameObject.tag == "AlbumBookScrapPiece")
	    {
		    // A drag that starts on a scrap selects it without a separate tap, except during the
		    // 0.5 s block after leaving transform mode.
		    if (!justFinishedTransformMode)
				EnterTransformModeWithGesture(gesture);
		   
            if (!canTranslate)
                return;
	        
            if (transformingAlbumScrapPiece == null)
                return; //safetey net
                
            if (transformingAlbumScrapPiece.myScrap.scrapType == AlbumScrap.ScrapType.Photo) { //only a photo can be removed
	            // Only photos can be binned, so only they show the hover state; the final decision
	            // is made in OnFingerUp.
	            if (AlbumDesk.Instance.CheckScreenPositionInsideBin(gesture.Position))
	                transformingAlbumScrapPiece.ShowHoverBin(true);
	            else
	                transformingAlbumScrapPiece.ShowHoverBin(false);
            }

            // The finger delta is in screen pixels, so the piece is moved in screen space and
            // converted back. Example: a piece at screen (400, 300) with DeltaMove (12, -5) goes
            // to (412, 295).
            Vector3 screenPoint = Camera.main.WorldToScreenPoint(transformingAlbumScrapPiece.transform.position);
            screenPoint.x += gesture.DeltaMove.x;
            screenPoint.y += gesture.DeltaMove.y;
            Vector3 newPosition = Camera.main.ScreenToWorldPoint(screenPoint);
            // Keeping z preserves the lifted depth set by EnterTransformMode.
            transformingAlbumScrapPiece.transform.position = new Vector3(newPosition.x, newPosition.y, transformingAlbumScrapPiece.transform.position.z); // we dont want to update the z!

        }
    }

    private void OnPinch(PinchGesture gesture)
    {
        if (WorldModule.Instance().currentHUDManager.CheckIsShowingPopup()) //ignore stuff if popup is on screen
            return;

        if (!AlbumEditor.Instance.inEditMode || animating)
            return;

		if (!inTransformMode)
			return;
		
	    if (transformingAlbumScrapPiece.myScrap.scrapType == AlbumScrap.ScrapType.Background)
		    return; //ignore pinching on backgrounds

        // Blocks dragging and the drop logic until the next finger down, so lifting one pinch
        // finger does not move or drop the piece.
        canTranslate = false;

        Vector3 s = transformingAlbumScrapPiece.scrapHolderTrans.localScale;
        // Scale is read from the x component and written to both axes, on the piece's inner
        // scrapHolderTrans rather than its root. Example: scale 0.9 and a pinch Delta of 30 give
        // 1.2, which is clamped to 1 (or 1.1 for a border).
        float ns = s.x + gesture.Delta * 0.01f;
        
        //have a bigger upper scale bound for frames, so they can be big
        float upperBound = 1f;
        if(transformingAlbumScrapPiece.myScrap.scrapType == AlbumScrap.ScrapType.Border) {
            upperBound = 1.1f;
        }
        
        ns = Mathf.Clamp(ns, .5f, upperBound);
        transformingAlbumScrapPiece.scrapHolderTrans.localScale = new Vector3(ns, ns, 1);
    }

    private void OnTwist(TwistGesture gesture) {
        if (WorldModule.Instance().currentHUDManager.CheckIsShowingPopup()) //ignore stuff if popup is on screen
            return;

        if (!inTransformMode)
			return;
		
	    if (transformingAlbumScrapPiece.myScrap.scrapType == AlbumScrap.ScrapType.Background)
		    return; //ignore twisting on backgrounds
			
        // Twisting, like pinching, stops the same touch from being taken as a drag or a drop.
        canTranslate = false;
        Debug.Log("Album desk twist "+transformingAlbumScrapPiece.myScrap.scrapName);

        Vector3 rot = transformingAlbumScrapPiece.scrapHolderTrans.eulerAngles;
        // DeltaRotation is added to the z Euler angle of the inner holder, so rotation accumulates
        // across twist events.
        rot.z += gesture.DeltaRotation;
        transformingAlbumScrapPiece.scrapHolderTrans.eulerAngles = rot;
    }

    private void OnFingerUp(FingerUpEvent e)
    {
        if (WorldModule.Instance().currentHUDManager.CheckIsShowingPopup()) //ignore stuff if popup is on screen
            return;

        if (!inTransformMode)
            return;
        
        if (transformingAlbumScrapPiece == null)
            return; //safetey net
        
        if (e.Selection != null && e.Selection.tag == "ShareButton")
            return; //blocking taps on share button

        // Acts only on a plain drag; after a pinch or twist canTranslate is false until the next
        // finger down. The drop is judged by the piece's own screen position, not by where the
        // finger lifted.
        if (canTranslate) {
            
            Vector3 screenPoint = Camera.main.WorldToScreenPoint(transformingAlbumScrapPiece.transform.position);
            if (transformingAlbumScrapPiece.IsPhotoScrapPiece()) {
                if (CheckScreenPositionInsideBin(screenPoint)) { //we are putting back to the pool
                    // The popup's answer comes back through DeletePhotoConfirmationChosen, which
                    // finishes or undoes the drop.
                    AlbumEditor.Instance.ShowDeletePhotoPopupForAlbumScrap(transformingAlbumScrapPiece.myScrap, false);
                }
                else if (!CheckScreenPositionInsideBook(screenPoint)) { //we are putting back to the pool
                    AudioController.Play("Placed outside album sound");
                    // The scrap is marked as a stack item first, so the photo stack rebuilt when
                    // the return tween ends includes it.
                    PlayerModule.Instance().UserSwitchedAlbumScrapToPhotoStack(transformingAlbumScrapPiece.myScrap);
                    AnimateAlbumBookScrapBackToGear();
                }
                else {
                    // A photo dropped inside the book stays selected; this only records its new
                    // position.
                    transformingAlbumScrapPiece.SetNewTranslatingPos();
                }
            }
            else {
                if (!CheckScreenPositionInsideBook(screenPoint)) { //we are putting back to the pool
                    AudioController.Play("Placed outside album sound");
                    AnimateAlbumBookScrapBackToGear();
                }
                else if (transformingAlbumScrapPiece.myScrap.scrapType == AlbumScrap.ScrapType.Background) {
					SnapAlbumScrapPieceToCenterPage(transformingAlbumScrapPiece);
                    ExitTransformMode(true);
                }
            }
        }
    }
    
    private void OnFingerDown(FingerDownEvent e)
    {
        if (WorldModule.Instance().currentHUDManager.CheckIsShowingPopup()) //ignore stuff if popup is on screen
            return;

        // Each new touch re-enables translation; this is what undoes the block set by a previous
        // pinch or twist.
        canTranslate = true;
    }

    #endregion
    
    #region Toggle edit mode
    public void EnterEditMode(bool instant)
    {
        AnimateToggleEditMode(true, instant);
        if (FrameworkRunner.Instance != null)
        {
            // Starts a timed analytics event; ExitEditMode reports the same event name to close
            // it.
            FrameworkRunner.Instance.TrackStartTimedEvent("game.albumdeco.enter");
        }

        // The back button is hidden while editing and shown again by ExitEditMode.
        WorldModule.Instance().currentHUDManager.ToggleBackButtonInAlbumEdit(false);
    }

    public void ExitEditMode()
    {
        AnimateToggleEditMode(false, false);
        if (FrameworkRunner.Instance != null)
        {
            FrameworkRunner.Instance.TrackEvent("game.albumdeco.enter", true);
        }

        WorldModule.Instance().currentHUDManager.ToggleBackButtonInAlbumEdit(true);
    }

    private void AnimateToggleEditMode(bool toEditMode, bool instant)
    {
        if (instant) {
            Vector3 pos = gameObject.transform.localPosition;
            // In edit mode the desk moves to local (-115, -110) and shrinks to 0.95; leaving
            // returns it to the origin at deviceScaler.
            pos.x = toEditMode ? -115 : 0;
            pos.y = toEditMode ? -110 : 0;
            gameObject.transform.localPosition = pos;

            Vector3 s = gameObject.transform.localScale;
            s.x = toEditMode ? 0.95f : deviceScaler;
            s.y = toEditMode ? 0.95f : deviceScaler;
            gameObject.transform.localScale = s;

        }
        else {
            // Only the move tween has a completion callback, so animating is cleared when the move
            // ends; the scale tween has the same 0.8 s length.
            animating = true;

            Hashtable args = new Hashtable();
            args.Add("name", "EnterEditMode");
            args.Add("x", toEditMode ? -115 : 0);
            args.Add("y", toEditMode ? -110 : 0);
            args.Add("easetype", "EaseInSine");
            args.Add("time", 0.8f);
            // iTween calls this method by name on oncompletetarget, which here is the desk itself.
            args.Add("oncomplete", "AnimateToggleEditModeComplete");
            args.Add("oncompletetarget", gameObject);
            args.Add("isLocal", true);
            iTween.MoveTo(gameObject, args);

            Hashtable args2 = new Hashtable();
            args2.Add("name", "EnterEditMode");
            args2.Add("x", toEditMode ? 0.95f : deviceScaler);
            args2.Add("y", toEditMode ? 0.95f : deviceScaler);
            args2.Add("easetype", "EaseInSine");
            args2.Add("time", 0.8f);
            args2.Add("isLocal",true);
            iTween.ScaleTo(gameObject, args2);
        }
    }

    private void AnimateToggleEditModeComplete()
    {
        animating = false;
    }

    #endregion

    #region Transform mode
    public void EnterTransformMode(AlbumScrapPiece transformingPiece)
    {
        EnterTransformMode(transformingPiece, true);
    }

    public void EnterTransformMode(AlbumScrapPiece transformingPiece, bool withSound)
    {
        AlbumEditor.Instance.ShowForDeskTransformMode(true);
        inTransformMode = true;
        canTranslate = true;
        transformingAlbumScrapPiece = transformingPiece;

        Vector3 curPos = transformingAlbumScrapPiece.transform.position;
        // Lifts the piece to 510 below the holder's z, well apart from the -10 - n depths that
        // AdjustScrapsZ gives resting scraps.
        Vector3 newPos = new Vector3(curPos.x, curPos.y, scrapHolder.position.z - 510);
		if(transformingPiece.myScrap.scrapType == AlbumScrap.ScrapType.Background) {
			//backgrounds are behind other scraps, except border
			newPos.z = scrapHolder.position.z - 5;
		}
        transformingAlbumScrapPiece.transform.position = newPos;

        transformingAlbumScrapPiece.StartTransformMode(withSound);

        // The bin collider is enabled only while a photo is selected, so
        // CheckScreenPositionInsideBin cannot match for other scrap types.
        if (transformingPiece.IsPhotoScrapPiece())
            ActivateBinArea(true);
        else
            ActivateBinArea(false);
    }

    public void ExitTransformMode(bool save)
    {
        AlbumEditor.Instance.ShowForDeskTransformMode(false);
        // transformingAlbumScrapPiece is not cleared here. DeletePhotoConfirmationChosen and
        // AnimateAlbumBookScrapBackToGearFinished call this with save false and then still use
        // that piece.
        inTransformMode = false;
        justFinishedTransformMode = true;
        Invoke("EndJustFinishedTransformMode", 0.5f); //block pinch, rotate from swapping
        ActivateBinArea(false);
        // Only a saving exit writes anything: it ends the piece's transform state, sets its depth
        // for the page, copies the transform into the scrap, stores it and renumbers the page.
        if (save && transformingAlbumScrapPiece != null) {
			transformingAlbumScrapPiece.StopTransformMode();
			
			transformingAlbumScrapPiece.PushToZForPage(pageIndex);
			
			//always save, since z might have changed when changing pages
            transformingAlbumScrapPiece.ApplyTransformationsOnScrap(true);
            SaveModule.SaveScrapTransformation(transformingAlbumScrapPiece.myScrap);
            
            //and set the z on all the scraps on the page
            AdjustScrapsZ();
        }
    }

    private void EndJustFinishedTransformMode()
    {
        justFinishedTransformMode = false;
    }
    #endregion

    #region Delete
    private void AnimateAlbumBookScrapBackToGear()
    {
        Debug.Log("AnimateAlbumBookScrapBackToGear");
        // Photos fly back to the photo stack; every other type flies to the side bar.
        Vector3 target = editSideBarTrans.position;
        if (transformingAlbumScrapPiece.myScrap.scrapType == AlbumScrap.ScrapType.Photo)
            target = editPhotoStackTrans.position;
        
        Hashtable args = new Hashtable();
        args.Add("name", "RemoveAlbumScrap");
        args.Add("x", target.x);
        args.Add("y", target.y);
        args.Add("easetype", "EaseInOutSine");
        args.Add("time", 0.3f);
        args.Add("isLocal", false);
        args.Add("oncomplete", "AnimateAlbumBookScrapBackToGearFinished");
        args.Add("oncompletetarget", gameObject);
        // The tween moves in world space for 0.3 s and reports back to the desk, whose callback
        // then deletes the piece.
        iTween.MoveTo(transformingAlbumScrapPiece.gameObject, args);
    }

    private void AnimateAlbumBookScrapBackToGearFinished()
    {
        Debug.Log("AnimateAlbumBookScrapBackToGearFinished");
        // The stack is rebuilt so the photo switched to the stack in OnFingerUp now shows there.
        if (transformingAlbumScrapPiece.myScrap.scrapType == AlbumScrap.ScrapType.Photo)
            AlbumEditor.Instance.SetupPhotoStack();
        // Exits without saving before removal, because the piece is about to be destroyed.
        ExitTransformMode(false);

        RemoveTransformingScrap(false);
    }

    public void RemoveTransformingScrap(bool deletePhoto)
    {
        Debug.Log("RemoveTransformingScrap, deletePhoto:"+deletePhoto);
        // The method needs a selected piece: it removes that piece from the page list, the player
        // data and the scene, then drops the reference.
        currentPageScrapPieces.Remove(transformingAlbumScrapPiece);

        PlayerModule.Instance().UserRemovedAlbumScrap(transformingAlbumScrapPiece.myScrap, deletePhoto);
        Destroy(transformingAlbumScrapPiece.gameObject);
        transformingAlbumScrapPiece = null;
        
        Debug.Log("remove complete");
    }

    public void DeletePhotoConfirmationChosen(bool chosen, AlbumScrap albumScrap)
    {
        // Exiting without saving keeps transformingAlbumScrapPiece set, which both branches below
        // depend on.
        ExitTransformMode(false);

        if (chosen) {
            RemoveTransformingScrap(true);
        }
        else { //snap back
            // On cancel the photo stays on the page and glides back to where it was before the
            // drag.
            transformingAlbumScrapPiece.ShowHoverBin(false);
            transformingAlbumScrapPiece.StopTransformMode();
            
            Hashtable args = new Hashtable();
            args.Add("name", "RemoveAlbumScrap");
            args.Add("x", transformingAlbumScrapPiece.preDragPosition.x);
            args.Add("y", transformingAlbumScrapPiece.preDragPosition.y);
            args.Add("easetype", "EaseInOutSine");
            args.Add("time", 0.3f);
            args.Add("isLocal", false);
            iTween.MoveTo(transformingAlbumScrapPiece.gameObject, args);
        }
    }

    #endregion
    
    #region Add from temp tray
    public AlbumScrapPiece StartAddNewAlbumScrapPiece(AlbumScrapPiece albumGearScrapPiece, Vector2 fingerPos)
    {
        Debug.Log("StartAddNewAlbumScrapPiece from gear: "+albumGearScrapPiece.myScrap.scrapId);

        // A fresh AlbumScrap asset is created for the current page, so the side-bar scrap it was
        // copied from is not changed.
        AlbumScrap scrap = (AlbumScrap)ScriptableObject.CreateInstance(typeof(AlbumScrap));
        scrap.SetupAsNewFromAlbumGearScrap(albumGearScrapPiece.myScrap, pageIndex);

        GameObject newAlbumScrapObject = (GameObject)Instantiate(albumScrapPiecePrefab);
        newAlbumScrapObject.transform.parent = scrapHolder;

        // Only x and y of the converted point are kept; the depth comes from the holder, as in
        // EnterTransformMode.
        Vector2 fingerPos2d = (Vector2)Camera.main.ScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 0)); //get 2d world pos from screen pos
        Vector3 newPosition = new Vector3(fingerPos2d.x, fingerPos2d.y, scrapHolder.position.z - 510); //but with our z dimension

        //backgrounds are behind other scraps, except border
		if(scrap.scrapType == AlbumScrap.ScrapType.Background) {
			newPosition.z = scrapHolder.position.z - 5;
		} 
        
        newAlbumScrapObject.transform.position = newPosition;
        // Copying the side-bar piece's scale keeps the new piece the same size under the finger as
        // the one it was dragged from.
        newAlbumScrapObject.transform.localScale = albumGearScrapPiece.gameObject.transform.localScale;

        AlbumScrapPiece newAlbumScrapPiece = newAlbumScrapObject.GetComponent<AlbumScrapPiece>();
        newAlbumScrapPiece.SetupForAlbumBookScrap(scrap, true);
        // The piece is put in transform state and stored as the selected piece, but
        // inTransformMode stays false until FinishAddNewAlbumScrapPiece selects it properly.
        newAlbumScrapPiece.StartTransformMode(true);
        transformingAlbumScrapPiece = newAlbumScrapPiece;

        ActivateBinArea(transformingAlbumScrapPiece.IsPhotoScrapPiece());

        return newAlbumScrapPiece;
    }

    public bool FinishAddNewAlbumScrapPiece(AlbumScrap fromGearScrap)
    {
        // Assumes StartAddNewAlbumScrapPiece ran first and that transformingAlbumScrapPiece is
        // still the new piece.
        Debug.Log("FinishAddNewAlbumScrapPiece: "+transformingAlbumScrapPiece.myScrap.scrapId);
        
        //finalize stuff
		if(transformingAlbumScrapPiece.myScrap.scrapType == AlbumScrap.ScrapType.Background) {
	        // Snapping a background also deletes any other background on the same side.
	        SnapAlbumScrapPieceToCenterPage(transformingAlbumScrapPiece);
		} 
		
        transformingAlbumScrapPiece.PushToZForPage(pageIndex);
        transformingAlbumScrapPiece.StopTransformMode();

        transformingAlbumScrapPiece.ApplyTransformationsOnScrap(true);

        //make sure we adjust all the other elements on the page to be in the right order
        AdjustScrapsZ();

        currentPageScrapPieces.Add(transformingAlbumScrapPiece);
        
        PlayerModule.Instance().UserAddedAlbumScrap(transformingAlbumScrapPiece.myScrap);
        // A scrap dragged from the photo stack is moved rather than copied: the stack's copy is
        // removed from the player.
        if (fromGearScrap.isPhotoStack) //the original came from a photo stack
            PlayerModule.Instance().UserRemovedAlbumScrap(fromGearScrap, false); //and remove it from the user
        
        bool showAutoSwitchedToStackPopup = false;
        // Eviction happens only when the page is over the limit. Example: with an allowed count of
        // 8, adding a ninth piece removes the oldest; the result says whether that piece was a
        // photo returned to the stack.
        if (currentPageScrapPieces.Count > GameBalancing.Instance().allowedAlbumGearPerPage) {
            showAutoSwitchedToStackPopup = DeleteOldestScrapOnPageIndex(pageIndex);
        }

        ActivateBinArea(false);
        // The new scrap may be on the last reachable spread, so the reachable range is
        // recalculated.
        CheckMaxPageIndex();

        // New backgrounds stay unselected after placement; other new scraps are selected at once,
        // without a sound.
        if (transformingAlbumScrapPiece.myScrap.scrapType != AlbumScrap.ScrapType.Background) { //automatic enter transform mode for all new scraps
            EnterTransformMode(transformingAlbumScrapPiece, false);
        }

        return showAutoSwitchedToStackPopup;
    }
    #endregion

    #region Utility functions
    public bool CheckScreenPositionInsideBook(Vector3 screenPos)
    {
        // Both checks take a screen position and test it against a collider, so world positions
        // must be converted first.
        return UtilityFunctions.IsScreenPointWithinCollider(screenPos, bookAreaCollider);
    }

    public bool CheckScreenPositionInsideBin(Vector3 screenPos)
    {
        return UtilityFunctions.IsScreenPointWithinCollider(screenPos, binAreaCollider);
    }

    public void ActivateBinArea(bool activate)
    {
        if (activate)
            binAreaCollider.gameObject.SetActive(true);
        else
            binAreaCollider.gameObject.SetActive(false);
    }

    public void SnapAlbumScrapPieceToCenterPage(AlbumScrapPiece asp)
    {
        if (asp.myScrap.scrapType == AlbumScrap.ScrapType.Background) {
	        // Backgrounds snap to whichever page-centre marker is nearer in world space; an exact
	        // tie goes to the left page.
	        float leftDist = Vector3.Distance(asp.transform.position, centerPageLeftMarker.position);
	        float rightDist = Vector3.Distance(asp.transform.position, centerPageRightMarker.position);
	
	        if (rightDist < leftDist) { //closer to the right, snap to right
	            // Only x and y are taken from the marker, so the background keeps its depth.
	            asp.transform.position = new Vector3(centerPageRightMarker.position.x, centerPageRightMarker.position.y, asp.transform.position.z);
	            DeleteBkrdScrapOnPage(false, asp);
	        }
	        else { //closer to the left
	            asp.transform.position = new Vector3(centerPageLeftMarker.position.x, centerPageLeftMarker.position.y, asp.transform.position.z);
	            DeleteBkrdScrapOnPage(true, asp);
	        }
		}
    }

    public void DeleteBkrdScrapOnPage(bool left, AlbumScrapPiece notMe)
    {
        Debug.Log("Looking for bkrd to delete on left? "+left+". "+currentPageScrapPieces.Count+" scraps to check");
        // A page side is judged by the sign of the piece's local x within scrapHolder; a
        // background at exactly 0 matches neither side. The piece being placed is skipped via
        // notMe.
        foreach (AlbumScrapPiece albumScrapPiece in currentPageScrapPieces) {
            if (albumScrapPiece == null) continue; //safety net
            if (albumScrapPiece == notMe) continue; 
            if (albumScrapPiece.myScrap.scrapType == AlbumScrap.ScrapType.Background) {
                if (left && albumScrapPiece.transform.localPosition.x < 0 || //is in left page 
                    !left && albumScrapPiece.transform.localPosition.x > 0) { //is in right page
                    Debug.Log("Deleting existing bkrd "+albumScrapPiece.myScrap.scrapName);
                    currentPageScrapPieces.Remove(albumScrapPiece);
                    PlayerModule.Instance().UserRemovedAlbumScrap(albumScrapPiece.myScrap, false);
                    Destroy(albumScrapPiece.gameObject);
                    // Returning right after Remove also ends the foreach, since changing an
                    // ArrayList during enumeration makes the enumerator throw.
                    return; //stop looking
                }
            }
        }
    }

    public bool DeleteOldestScrapOnPageIndex(int pageIndex)
    {
        long oldestTimestamp = 0;
        bool autoSwitchedToStack = false;
        AlbumScrapPiece oldestScrapPiece = null;
        foreach (AlbumScrapPiece scrapPiece in currentPageScrapPieces) {
            // The parameter hides the pageIndex field; only pieces whose scrap records this page
            // are considered.
            if (scrapPiece.myScrap.pageNumber != pageIndex) continue; //only stuff on the current page
            // A timestamp of 0 also means no candidate yet, so a piece stamped 0 is replaced by
            // the next matching piece.
            if ((oldestTimestamp == 0) || (scrapPiece.myScrap.createdTimeStamp < oldestTimestamp)) {
                oldestTimestamp = scrapPiece.myScrap.createdTimeStamp;
                oldestScrapPiece = scrapPiece;
            }
        }
        if (oldestScrapPiece != null) {
            Debug.Log("Should remove odl scrap:" + oldestScrapPiece.myScrap.scrapId+". Isphoto?"+oldestScrapPiece.IsPhotoScrapPiece());
            // A photo is switched to the stack before it is removed, so it goes back to the tray
            // instead of being lost; the returned flag lets the caller show a popup.
            if (oldestScrapPiece.IsPhotoScrapPiece()) { //if this is a photo, move it back into the stack
                PlayerModule.Instance().UserSwitchedAlbumScrapToPhotoStack(oldestScrapPiece.myScrap);
                autoSwitchedToStack = true;
            }
            currentPageScrapPieces.Remove(oldestScrapPiece);

            PlayerModule.Instance().UserRemovedAlbumScrap(oldestScrapPiece.myScrap, false);
            Destroy(oldestScrapPiece.gameObject);

            // Renumbers the remaining pieces so the gap left by the evicted one closes.
            AdjustScrapsZ();
        }

        return autoSwitchedToStack;
    }

    private void AdjustScrapsZ()
    {
        // After sorting, pieces run from largest z to smallest; ArrayList.Sort is not stable, so
        // pieces with equal z may come out in either order.
        currentPageScrapPieces.Sort(new AlbumScrapPieceZDepthComparer()); //make sure they are sorted on zdepth (page order)

        int track = 0;
        foreach (AlbumScrapPiece scrapPiece in currentPageScrapPieces) {
            // Backgrounds keep their own depth and do not use a number in the sequence.
            if (scrapPiece.myScrap.scrapType == AlbumScrap.ScrapType.Background) {
                continue;
            }
            track++;
            Vector3 lp = scrapPiece.transform.localPosition;

            // Non-background pieces get -11, -12, -13 and so on in sorted order. Example: pieces
            // at -11, -12 and a just-edited -510 sort as -11, -12, -510 and become -11, -12, -13.
            lp.z = -10 - (track); //set the new z
            Debug.Log("Scrap " + scrapPiece.myScrap.scrapName + " adjusted from " + scrapPiece.transform.localPosition.z + " to " + lp.z);

            scrapPiece.transform.localPosition = lp;
            //also save the new z
            scrapPiece.ApplyTransformationsOnScrap(false);
            SaveModule.SaveScrapPosition(scrapPiece.myScrap);
        }
    }
    #endregion

    private enum TransformType
    {
        None,
        Translate,
        Scale,
        Rotate
    }
}

#region ZComparer
public class AlbumScrapPieceZDepthComparer : IComparer
{
    // Implements IComparer to have pieces sorted after zDepths (page order)
    public int Compare(System.Object x, System.Object y)
    {
        AlbumScrapPiece a = (AlbumScrapPiece)x;
        AlbumScrapPiece b = (AlbumScrapPiece)y;

        // Comparing b to a puts larger z values first.
        return (b.transform.localPosition.z).CompareTo(a.transform.localPosition.z); //decreasing order
    }
}

public class AlbumScrapTimeComparer : IComparer
{
    // Implements IComparer
    public int Compare(System.Object x, System.Object y)
    {
        // Both arguments must be AlbumScrap, otherwise the cast throws.
        AlbumScrap a = (AlbumScrap)x;
        AlbumScrap b = (AlbumScrap)y;

        // Sorts by creation time, earliest first.
        return a.createdTimeStamp.CompareTo(b.createdTimeStamp);
    }
}
#endregion
