/*
 * Scene controller for the wardrobe, reachable through the static Instance set in Awake. Start
 * unpacks just-bought items as one shopping bag per shop, whose items fly one after another to
 * their cupboards while controls stay disabled. It then sets the tutorial highlight for the
 * current stage. Album, photo-mode and cupboard buttons all check controlsEnabled and the HUD's
 * popup flag first. Photo mode slides the room sideways and turns on screenshotTaker only when the
 * slide ends, and SavePhoto then opens the photo popup.
 */
using System;
using System.Collections;
using UnityEngine;

public class WardrobeRoom : MonoBehaviour
{
    /// 
    /// Represents the scene containing the player's wardrobe.
    /// 

    public static WardrobeRoom Instance { get; private set; }

    public Transform cupboardButtonsHolder;
    public GameObject shoppingBagPrefab;
    public GameObject shoppingItemPrefab;
    public Transform shoppingBagsHolder;
    public Transform hatCupboardMarker;
    public Transform bagsBeltsCupboardMarker;
    public Transform clothesCupboardMarker;
    public Transform shoeCupboardMarker;
    public Transform makeupCupboardMarker;
    public Transform jewelleryCupboardMarker;
    public Transform albumMarker;
    public TutorialHighlight tutorialHiglight;
    public TutorialCoinsPopup tutorialCoinsPopup;
    public TutorialPopup tutorialPopup;
    public ScreenshotTaker screenshotTaker;
    public WardrobePhotoPopup photoCompletePopup;
    public Cupboard.CupboardType tutorialCupboardType;
    public ParticleSystem sparkleConstantPrefab;

    public bool inPhotoMode { get; private set; }
    public bool controlsEnabled { get; private set; }

    private void Awake()
    {
        // Set in Awake so the instance exists before other scripts' Start methods look for it.
        Instance = this;

        NavModule.Instance().currentScene = NavModule.SceneType.Wardrobe;
    }

    //
    // Main
    //

    // Use this for initialization
    void Start()
    {
        // Also run in every Update, so the room's scale keeps following ResolutionHelper.
        ScaleForDevice();

        ShowCupboardButtons();

        // Enabled before the check, which turns them off while purchases are unpacked.
        controlsEnabled = true;
        CheckForJustBoughtItems();

        // The photo popup and all tutorial popups start hidden; stage checks below may show
        // highlights again.
        inPhotoMode = false;
        photoCompletePopup.gameObject.SetActive(false);

        tutorialHiglight.gameObject.SetActive(false);
        tutorialCoinsPopup.gameObject.SetActive(false);
        tutorialPopup.gameObject.SetActive(false);

        // The regression check and resume push run before any stage is read, so the checks below
        // see the final stage.
        TutorialModule.Instance().CheckNeedRegressTutorial();
        TutorialModule.Instance().PushOnResume();

        if (TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Starting_Wardrobe_ClothesCupboardHighlight)
        {
            // In the three item-based starting stages, the player's starting item of that type
            // becomes the tutorial item, and its cupboard is highlighted; the New and Events
            // stages reuse the tutorial item already set.
            TutorialModule.Instance().SetTutorialItem(PlayerModule.Instance().GetStartTutorialItemOfType(Item.ItemType.Top));
            HighlightCupboardForItemType(TutorialModule.Instance().GetTypeOfTutorialItem());
        }

        if (TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Starting_Wardrobe_PantsTabHighlight)
        {
            TutorialModule.Instance().SetTutorialItem(PlayerModule.Instance().GetStartTutorialItemOfType(Item.ItemType.Pants));
            HighlightCupboardForItemType(TutorialModule.Instance().GetTypeOfTutorialItem());
        }

        if (TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Starting_Wardrobe_ShoesCupboardHighlight)
        {
            TutorialModule.Instance().SetTutorialItem(PlayerModule.Instance().GetStartTutorialItemOfType(Item.ItemType.Shoes));
            HighlightCupboardForItemType(TutorialModule.Instance().GetTypeOfTutorialItem());
        }

        if (TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Starting_Wardrobe_ClothesCupboardHighlightNew)
        {
            HighlightCupboardForItemType(TutorialModule.Instance().GetTypeOfTutorialItem());
        }

        if (TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Events_Wardrobe_CupboardHighlight)
        {
            // The HUD method is invoked by name after 1 second, while the cupboard highlight
            // appears at once.
            WorldModule.Instance().currentHUDManager.Invoke("OpenEventSideBar",1.0f);
            HighlightCupboardForItemType(TutorialModule.Instance().GetTypeOfTutorialItem());
        }

        if (TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Starting_Wardrobe_MapHighlight)
        {
            // Map highlights are delayed 0.5 seconds through the HUD manager, in both the old and
            // the new map stage.
            WorldModule.Instance().currentHUDManager.Invoke("TutorialHighlightMap",0.5f);
        }
        
        if (TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Starting_Wardrobe_MapHighlightNew)
        {
            WorldModule.Instance().currentHUDManager.Invoke("TutorialHighlightMap",0.5f);
        }
    }

    // Update is called once per frame
    void Update()
    {
        ScaleForDevice();
    }

    void ScaleForDevice()
    {
        // The room is scaled evenly in x and y by ResolutionHelper's result for 1.11, with z kept
        // at 1.
        float extraScale = ResolutionHelper.ScaleUpWide(1.11f);
        this.transform.localScale = new Vector3(extraScale,extraScale, 1);
    }

    //
    // Helpers
    //
    public void AllowInteraction(bool allow)
    {
        // controlsEnabled gates the album, photo-mode and cupboard buttons; the photo popup
        // buttons do not check it.
        controlsEnabled = allow;
    }

    public void ShowCupboardButtons()
    {
        cupboardButtonsHolder.gameObject.SetActive(true);
    }

    public void HideCupboardButtons()
    {
        cupboardButtonsHolder.gameObject.SetActive(false);
    }

    public void HighlightCupboardForItemType(Item.ItemType itemType)
    {
        // The item type maps to a category, and WorldModule gives that category's cupboard, whose
        // type is kept for the Events-stage check in CupboardButtonPressed.
        Cupboard.CupboardCategory cat = Cupboard.GetCategoryForType(itemType);
        tutorialCupboardType = WorldModule.Instance().GetCupboardForCategory(cat).cupboardType;

        Debug.Log("Tutorial cupboard type is " + tutorialCupboardType + " for itemType " + itemType);

        // Clothes gets a radius of 100 and every other cupboard 50; a type matching no branch
        // leaves the previous target, but the highlight is still turned on.
        if (tutorialCupboardType == Cupboard.CupboardType.Clothes)
        {
            tutorialHiglight.StartWithCircleRadius(100, clothesCupboardMarker.transform);
        }
        else if (tutorialCupboardType == Cupboard.CupboardType.BagsBelts)
        {
            tutorialHiglight.StartWithCircleRadius(50, bagsBeltsCupboardMarker.transform);
        }
        else if (tutorialCupboardType == Cupboard.CupboardType.Hats)
        {
            tutorialHiglight.StartWithCircleRadius(50, hatCupboardMarker.transform);
        }
        else if (tutorialCupboardType == Cupboard.CupboardType.Jewellery)
        {
            tutorialHiglight.StartWithCircleRadius(50, jewelleryCupboardMarker.transform);
        }
        else if (tutorialCupboardType == Cupboard.CupboardType.Makeup)
        {
            tutorialHiglight.StartWithCircleRadius(50, makeupCupboardMarker.transform);
        }
        else if (tutorialCupboardType == Cupboard.CupboardType.Shoes)
        {
            tutorialHiglight.StartWithCircleRadius(50, shoeCupboardMarker.transform);
        }
        tutorialHiglight.gameObject.SetActive(true);
    }

    void CheckForJustBoughtItems()
    {
        ArrayList boughtItems = PlayerModule.Instance().GetJustBoughtItems();

        // With nothing to unpack, controls are re-enabled at once and no bags are made.
        if (boughtItems.Count == 0)
        {
            FinishedUnpacking();
            return;
        }

        AllowInteraction(false);
        // Flags are reset so each cupboard gets at most one sparkle in this pass, however many of
        // its items were bought.
        WorldModule.Instance().ResetCupboardFXFlags();

        foreach (Item item in boughtItems)
        {
            Cupboard.CupboardCategory cat = Cupboard.GetCategoryForType(item.itemType);
            Cupboard cupboard = WorldModule.Instance().GetCupboardForCategory(cat);

            if (!cupboard.hasNewItemFX)
            {
                cupboard.hasNewItemFX = true;

                Vector3 markerPosition;

                // Album-art items put their sparkle at the album marker, though the flag still
                // belongs to their category's cupboard.
                if (item.CheckIsAlbumArt())
                {
                    markerPosition = albumMarker.position;
                }
                else
                {
                    markerPosition = GetCupboardPositionForCupboardType(cupboard.cupboardType);
                }

                ParticleSystem fxParticleSystem = (ParticleSystem)Instantiate(sparkleConstantPrefab, markerPosition, Quaternion.identity);
                // Kept on the cupboard so CupboardButtonPressed can destroy it when that cupboard
                // is opened.
                cupboard.sparkleConstantParticleSystem = fxParticleSystem;
            }

        }

        // create distinct list of shops
        ArrayList boughtItemShops = new ArrayList();
        foreach (Item item in boughtItems)
        {
            // ArrayList.Contains removes duplicates while keeping the order in which shops were
            // first seen.
            if (!boughtItemShops.Contains(item.itemShop))
            {
                boughtItemShops.Add(item.itemShop);
            }
        }

        // drop in a bag for each shop
        int numBags = boughtItemShops.Count;
        GameObject[] shoppingBags = new GameObject[numBags];
        for (int i = 0; i < numBags; i ++)
        {
            Shop shop = (Shop)boughtItemShops[i];
            GameObject bagObject = Instantiate(shoppingBagPrefab) as GameObject;
            bagObject.transform.parent = shoppingBagsHolder;
            bagObject.name = "shoppingBag_" + shop.shopName;

            int bagsRange = 200;
            int bagOffsetX = bagsRange / boughtItemShops.Count;
            // Bags spread over 200 units in integer steps: with 3 shops, step = 66, so x = -100,
            // -34, 32. A z of -i gives each bag its own depth.
            int posOffsetX = (-bagsRange / 2) + (i * bagOffsetX);
            bagObject.transform.localPosition = new Vector3(posOffsetX, 0, -i);
            shoppingBags[i] = bagObject;
        }

        // spawn pack items controller
        // drop in a packItem for each item
        float flyDelay = 0.0f;

        // We go back to front so the foreground bags have their contents nearest the front too
        for (int i = numBags-1; i >= 0; i--)
        {
            GameObject bagObj = shoppingBags[i];
            Shop shop = (Shop)boughtItemShops[i];

            foreach (Item item in boughtItems)
            {
                if (item.itemShop == shop)
                {
                    // Create shopping item object
                    Cupboard.CupboardType cupboardType = WorldModule.Instance().GetCupboardForCategory(item.cupboardCategory).cupboardType;
                    GameObject itemObject = Instantiate(shoppingItemPrefab) as GameObject;
                    itemObject.transform.parent = bagObj.transform;
                    itemObject.name = item.itemName;
                    // Each item starts at its bag's origin at 0.2 scale before flying.
                    itemObject.transform.localPosition = new Vector3(0,0,0);

                    float itemScaling = 0.2f;
                    itemObject.transform.localScale = new Vector3(itemScaling, itemScaling, 1);

                    ShoppingItemFlyer itemFlyer = itemObject.GetComponent<ShoppingItemFlyer>();

                    Vector3 cupboardPosition;

                    if (item.CheckIsAlbumArt())
                    {
                        cupboardPosition = albumMarker.position;
                    }
                    else
                    {
                        cupboardPosition = GetCupboardPositionForCupboardType(cupboardType);
                    }

                    itemFlyer.SetupForItem(item, cupboardPosition);
                    // Delays accumulate across all bags, so items leave one at a time: three items
                    // fly at 0, 0.6 and 1.2 seconds, leaving flyDelay at 1.8.
                    itemFlyer.Invoke("Fly",flyDelay);
                    flyDelay += 0.6f;

                    // The item is marked unpacked as soon as its flight is scheduled, not when it
                    // lands.
                    PlayerModule.Instance().UserUnpackedItem(item);
                }
            }

            ShoppingBag sb = bagObj.GetComponent<ShoppingBag>();
            // Each bag fades 1 second after the delay reached once its own items are scheduled, so
            // bags handled earlier fade earlier.
            sb.Invoke("Fade", flyDelay+1.0f);
        }

        // Controls return once the final flyDelay has passed, which is 0.6 seconds after the last
        // item's flight starts and before the last bag fades.
        Invoke("FinishedUnpacking",flyDelay);
    }

    void FinishedUnpacking()
    {
        AllowInteraction(true);
    }

    /// <summary>
    /// Maps a cupboard type to its marker's world position; an unknown type logs a warning and
    /// falls back to the clothes marker.
    /// </summary>
    Vector3 GetCupboardPositionForCupboardType(Cupboard.CupboardType cupboardType)
    {
        if (cupboardType == Cupboard.CupboardType.Clothes)
        {
            return clothesCupboardMarker.transform.position;
        }
        if (cupboardType == Cupboard.CupboardType.Hats)
        {
            return hatCupboardMarker.transform.position;
        }
        if (cupboardType == Cupboard.CupboardType.BagsBelts)
        {
            return bagsBeltsCupboardMarker.transform.position;
        }
        if (cupboardType == Cupboard.CupboardType.Shoes)
        {
            return shoeCupboardMarker.transform.position;
        }
        if (cupboardType == Cupboard.CupboardType.Makeup)
        {
            return makeupCupboardMarker.transform.position;
        }
        if (cupboardType == Cupboard.CupboardType.Jewellery)
        {
            return jewelleryCupboardMarker.transform.position;
        }

        Debug.LogWarning("Unexpected cupboard type for position " + cupboardType);

        return clothesCupboardMarker.transform.position;
    }

    //
    // Photo mode
    //

    void EnterPhotoMode()
    {
        // Interaction is disabled here, and the camera stays off until the slide tween completes.
        inPhotoMode = true;
        AllowInteraction(false);
        AnimatePhotoMode(true);
    }

    public void ExitPhotoMode()
    {
        inPhotoMode = false;
        AllowInteraction(true);
        AnimatePhotoMode(false);
        // The camera is turned off at once on exit, so it cannot fire while the room slides back.
        screenshotTaker.AllowPhoto(false);
    }

    void AnimatePhotoMode(Boolean toPhotoMode)
    {
        // The tween moves the room in local space to x 380 when entering photo mode or 0 when
        // leaving, over 1 second with EaseInSine, then calls back on this object.
        Hashtable iTweenAction = new Hashtable();
        iTweenAction.Add("name", "PhotoMode");
        iTweenAction.Add("x", toPhotoMode ? 380 : 0);
        iTweenAction.Add("easetype", "EaseInSine");
        iTweenAction.Add("time", 1.0);
        iTweenAction.Add("oncomplete", "AnimateTogglePhotoModeComplete");
        iTweenAction.Add("oncompletetarget", gameObject);
        iTweenAction.Add("isLocal", true);
        iTween.MoveTo(gameObject, iTweenAction);
    }

    void AnimateTogglePhotoModeComplete()
    {
        // inPhotoMode is read when the tween ends, so the mode current at that moment decides
        // whether the camera is enabled.
        if (inPhotoMode)
        {
            screenshotTaker.AllowPhoto(true);
        }
        else
        {
            screenshotTaker.AllowPhoto(false);
        }
    }

    public void SavePhoto(Texture2D tex)
    {
        // PlayerModule stores the texture and returns the filename the popup uses.
        string photoFilename = PlayerModule.Instance().UserSavesNewPhoto(tex);

        // Check is portrait OR landscape
        bool isPortrait = false;
        // Orientation is portrait only when height exceeds width, so a square photo is treated as
        // landscape.
        if (tex.width < tex.height)
        {
            isPortrait = true;
        }

        // Marking the popup as showing makes CheckIsShowingPopup block the other buttons.
        WorldModule.Instance().currentHUDManager.SetIsShowingPopup(true,photoCompletePopup.gameObject);
        photoCompletePopup.gameObject.SetActive(true);
        photoCompletePopup.SetupForPhoto(photoFilename,isPortrait);
    }

    /// <summary>
    /// inPhotoMode stays true: the popup is closed, the HUD is set back to its photo-taking layout,
    /// and the camera is re-enabled without another tween.
    /// </summary>
    public void RetakePhoto()
    {
        WorldModule.Instance().currentHUDManager.SetIsShowingPopup(false);
        WorldModule.Instance().currentHUDManager.ShowForTakingPhoto();

        photoCompletePopup.gameObject.SetActive(false);
        screenshotTaker.AllowPhoto(true);
    }

    public void ShowTutorialPopup()
    {
        WorldModule.Instance().currentHUDManager.SetIsShowingPopup(true,tutorialPopup.gameObject);
        tutorialPopup.gameObject.SetActive(true);
        tutorialPopup.SetupForTutorialStage();
    }

    public void CloseTutorialPopup()
    {
        WorldModule.Instance().currentHUDManager.SetIsShowingPopup(false);
        tutorialPopup.gameObject.SetActive(false);

        // Closing the popup in this stage ends the tutorial.
        if (TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Laundry_Wardrobe_PopupClosed)
        {
            TutorialModule.Instance().FinishTutorial();
        }
    }

    public void ShowTutorialCoinsPopup()
    {
        WorldModule.Instance().currentHUDManager.SetIsShowingPopup(true, tutorialCoinsPopup.gameObject);
        tutorialCoinsPopup.gameObject.SetActive(true);
        tutorialCoinsPopup.SetupForTutorialStage();
    }

    public void CloseTutorialCoinsPopup()
    {
        WorldModule.Instance().currentHUDManager.SetIsShowingPopup(false);
        tutorialCoinsPopup.gameObject.SetActive(false);

        // In either map-highlight stage, closing the coins popup hands the highlight to the HUD
        // map and hides the cupboard circle.
        if (TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Starting_Wardrobe_MapHighlightNew)
        {
            WorldModule.Instance().currentHUDManager.TutorialHighlightMap();
            tutorialHiglight.gameObject.SetActive(false);
        }
        
        if (TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Starting_Wardrobe_MapHighlight)
        {
            WorldModule.Instance().currentHUDManager.TutorialHighlightMap();
            tutorialHiglight.gameObject.SetActive(false);
        }
    }

    public void ShowTutorialCupboardHighlight()
    {
        // Only in the closing stage does this highlight the shoes cupboard.
        if (TutorialModule.Instance().currentTutorialStage ==
            TutorialModule.TutorialStage.Starting_Wardrobe_CloseHighlight)
        {
            HighlightCupboardForItemType(Item.ItemType.Shoes);
        }
    }

    //
    // Button callbacks
    //

    void Album_Btn()
    {
        // Interaction not allowed
        if (!controlsEnabled)
        {
            return;
        }

        // A popup is open
        if (WorldModule.Instance().currentHUDManager.CheckIsShowingPopup())
        {
            return;
        }

        NavModule.Instance().GoToScene(NavModule.SceneType.Album);
    }

    void PhotoMode_Btn()
    {
        // Interaction not allowed
        if (!controlsEnabled)
        {
            return;
        }

        // A popup is open
        if (WorldModule.Instance().currentHUDManager.CheckIsShowingPopup())
        {
            return;
        }

        EnterPhotoMode();
    }

    void ClothesCupboard_Btn()
    {
        CupboardButtonPressed(Cupboard.CupboardType.Clothes);
    }

    void HatsCupboard_Btn()
    {
        CupboardButtonPressed(Cupboard.CupboardType.Hats);
    }

    void BagsBeltsCupboard_Btn()
    {
        CupboardButtonPressed(Cupboard.CupboardType.BagsBelts);
    }

    void ShoesCupboard_Btn()
    {
        CupboardButtonPressed(Cupboard.CupboardType.Shoes);
    }

    void MakeupCupboard_Btn()
    {
        CupboardButtonPressed(Cupboard.CupboardType.Makeup);
    }

    void JewelleryCupboard_Btn()
    {
        CupboardButtonPressed(Cupboard.CupboardType.Jewellery);
    }

    void PhotoPopupOK_Btn()
    {
        // A popup other than the photo popup is open
        if (WorldModule.Instance().currentHUDManager.CheckIsShowingPopup() && !photoCompletePopup.gameObject.activeSelf)
        {
            return;
        }

        NavModule.Instance().GoToScene(NavModule.SceneType.Album);
    }

    void PhotoPopupRetake_Btn()
    {
        // A popup other than the photo popup is open
        if (WorldModule.Instance().currentHUDManager.CheckIsShowingPopup() && !photoCompletePopup.gameObject.activeSelf)
        {
            return;
        }

        // Unlike the popup's own retake button, this path keeps the saved photo.
        RetakePhoto();
    }

    /// <summary>
    /// Runs after the same gating as the other room buttons. It removes the cupboard's new-item
    /// sparkle, advances the tutorial when the right cupboard was pressed, and always opens the
    /// cupboard view, even when a wrong cupboard is pressed during a tutorial stage.
    /// </summary>
    void CupboardButtonPressed(Cupboard.CupboardType cupboardType)
    {
        // Interaction not allowed
        if (!controlsEnabled)
        {
            return;
        }

        // A popup is open
        if (WorldModule.Instance().currentHUDManager.CheckIsShowingPopup())
        {
            return;
        }

        Cupboard cupboard = WorldModule.Instance().GetCupboardForType(cupboardType);

        // Remove the constant particle fx for this cupboard
        if (cupboard.hasNewItemFX &&
            cupboard.sparkleConstantParticleSystem != null)
        {
            // The flag and reference are cleared together, so a later press finds nothing to
            // destroy.
            Destroy(cupboard.sparkleConstantParticleSystem.gameObject);
            cupboard.hasNewItemFX = false;
            cupboard.sparkleConstantParticleSystem = null;
        }

        if (TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Starting_Wardrobe_ClothesCupboardHighlight)
        {
            if (cupboardType == Cupboard.CupboardType.Clothes)
            {
                // Opening the clothes cupboard moves the highlight to the pants cupboard before
                // the tutorial advances.
                HighlightCupboardForItemType(Item.ItemType.Pants);
                TutorialModule.Instance().TutorialActionCompleted();
            }
        }
        else if (TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Starting_Wardrobe_ShoesCupboardHighlight)
        {
            if (cupboardType == Cupboard.CupboardType.Shoes)
            {
                HighlightCupboardForItemType(Item.ItemType.Shoes);
                TutorialModule.Instance().TutorialActionCompleted();
            }
        }
        else if (TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Starting_Wardrobe_ClothesCupboardHighlightNew)
        {
            if (cupboardType == Cupboard.CupboardType.Clothes)
            {
                TutorialModule.Instance().TutorialActionCompleted();
                tutorialHiglight.gameObject.SetActive(false);
            }
        }
        else if (TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Events_Wardrobe_CupboardHighlight)
        {
            // The Events stage compares against the cupboard type stored by
            // HighlightCupboardForItemType.
            if (tutorialCupboardType == cupboardType)
            {
                tutorialHiglight.gameObject.SetActive(false);
                TutorialModule.Instance().TutorialActionCompleted();
            }
        }

        WardrobeDresser.Instance.ShowCupboardType(cupboardType);
    }
}
