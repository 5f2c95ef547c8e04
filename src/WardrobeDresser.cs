/*
 * Runs the wardrobe cupboard popup. It builds one tab per cupboard category and a sideways
 * carousel of the player's bought items for the chosen category. It tracks which item sits at the
 * popup's centre, and it wears, takes off or sells that item. ShowCupboardType starts the flow,
 * first zooming the avatar for makeup, and ShowCupboard builds the tabs and restores the saved
 * category and scroll. ChangeCategory rebuilds the items, and the swiper's CarouselMoves and
 * CarouselStopsSnap callbacks hide the selection during a drag and pick the centred item again
 * once it stops. Tutorial stages limit which categories show items and move forward on button
 * presses, and every button handler returns early while the HUD reports a popup.
 */
using UnityEngine;
using System.Collections;
using System;

public class WardrobeDresser : MonoBehaviour
{
	/// <summary>
	/// Spacing between neighbouring items in the carousel's local space. It is also handed to the
	/// swiper as the snap step, so positions and snapping stay in step.
	/// </summary>
	private const float itemGapX = 250f;
    /// <summary>
    /// Set in Awake, so it points at whichever instance woke last.
    /// </summary>
    public static WardrobeDresser Instance { get; private set; }
    public Transform categoryItemsHolder;
    public GameObject wardrobeItemObjectPrefab;
    public Transform cupboardPopup;
    public Transform categoryButtonsHolder;
    public GameObject categoryButtonPrefab;
    public AvatarDresser avatarDresser;
    public TweenTo avatarTweenTo;
	public GameObject lookingAtItemBar;
    public Transform dressCodeIconHolder;
	public GameObject dressCodeIconPrefab;
    public SellPopup sellPopup;
    public GameObject sellButton;
    /// <summary>
    /// Set by MakeCategoryButtons to the second tab's transform, which the tutorial uses as the
    /// pants tab target.
    /// </summary>
    Transform pantsTabTutorialMarker;
    
    public Transform closeButtonMarker;
    
    public WardrobeSwiper wardrobeSwiper;
    public GameObject selectionArea;
    public Collider selectionCollider;

    public GameObject laundryHolder;
    public tk2dTextMesh laundryLabel;
    /// <summary>
    /// Filled in SelectItem_Btn with the selected item's remaining laundry time just before the
    /// laundry tutorial popup is shown, so the popup can read it.
    /// </summary>
    public System.TimeSpan laundryPopupTime{get;private set;}

    public TutorialArrow tutorialArrow;
    public TutorialHighlight tutorialHighlight;

    /// <summary>
    /// Set only by ShowCupboardType. ShowCupboard and ChangeCategory read this field rather than
    /// their own argument, so ShowCupboardType has to run first.
    /// </summary>
    Cupboard currentCupboard;
    Cupboard.CupboardType currentCupboardType;
    int currentCupboardCategoryIndex;

    
    GameObject currentCategoryTabObj;

    Vector3 avatarStartPos;

    /// <summary>
    /// WardrobeItem components for the current category, in left-to-right order. MakeCategoryItems
    /// empties and refills it, and the other methods only iterate it.
    /// </summary>
    ArrayList currentWardrobeItems;
    /// <summary>
    /// The item last passed to ItemSelected. It becomes null only through ItemUnselected, and the
    /// wear, sell and laundry code all act on it.
    /// </summary>
    WardrobeItem lookingAtWardrobeItem;
    public tk2dTextMesh wearButtonTextMesh;
    public tk2dTextMesh wearButtonShadowTextMesh;

    /// <summary>
    /// False until 0.4 s after ShowCupboard and reset by HideCupboard. A tap in that window does
    /// not wear or remove an item.
    /// </summary>
    bool allowTapSelectItem;

    void Awake()
    {
        Instance = this;
        // The arrow is hidden here in Awake, so it starts off before any Start runs.
        tutorialArrow.gameObject.SetActive(false);
    }

    void Start()
    {
        Localiser.DoTextLocalisations(this.gameObject);
        currentWardrobeItems = new ArrayList();
        wardrobeSwiper.AllowDragging(false);
        // The avatar's position must be cached before HideCupboard below, because HideCupboard
        // zooms the avatar back to this position.
        avatarStartPos = avatarDresser.transform.localPosition;
        // Start calls the same close path used at runtime, so the popup starts hidden and the item
        // bar is dropped at once.
        HideCupboard();
        HideSellPopup();
        // The sell button is hidden during a tutorial unless it is the mini-game tutorial.
        if (TutorialModule.Instance().IsTutorial() && !TutorialModule.Instance().IsMiniGameTutorial()) {
            sellButton.gameObject.SetActive(false);
        }
    }

    public void Relocalise()
    {
        Localiser.DoTextLocalisations(lookingAtItemBar.gameObject);
    }

    /// <summary>
    /// Makeup cupboards first hide big hats and tween the avatar to a fixed close-up point. The
    /// popup then opens from the ZoomToMakeupComplete callback. Other cupboard types open at once.
    /// </summary>
    public void ShowCupboardType(Cupboard.CupboardType cupboardType)
    {
        WardrobeRoom.Instance.HideCupboardButtons();
        currentCupboard = WorldModule.GetCupboard(cupboardType);
        currentCupboardType = cupboardType;
        if (cupboardType == Cupboard.CupboardType.Makeup) {
            avatarDresser.HideBigHatsForMakeup(true);
			avatarTweenTo.ZoomTo(new Vector3(-325f, -920f, avatarStartPos.z), 4f, gameObject, "ZoomToMakeupComplete");
        }
        else
        {
            ShowCupboard(currentCupboard);
        }
    }

    public void ShowCupboard(Cupboard cupboard)
    {
        cupboardPopup.gameObject.SetActive(true);
        MakeCategoryButtons(cupboard);
        RaiseLookingAtItemBar(false);

        // The start state comes from the cupboard's stored values, which ChangeCategory and the
        // carousel callbacks pass to UserVisitedCupboardCategory. Reopening a cupboard therefore
        // returns to the last tab and scroll position.
        float startScrollPos = currentCupboard.lastScrollPos;
        int startCategoryIndex = currentCupboard.lastCupboardCategoryIndex;

        // In these item-highlight stages, the start tab is replaced by the category of the
        // tutorial item. The saved scroll position is still used.
        if (TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Events_Wardrobe_ItemHighlight ||
            TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Starting_Wardrobe_ItemHighlight ||
            TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Starting_Wardrobe_ItemHighlight4)
        {
            Cupboard.CupboardCategory category = Cupboard.GetCategoryForType(TutorialModule.Instance().GetTypeOfTutorialItem());
            startCategoryIndex = WorldModule.Instance().GetCategoryIndexForCategory(category);
        }

        // The marker was just set by MakeCategoryButtons above, so the highlight circles the
        // freshly built second tab.
        if (TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Starting_Wardrobe_PantsTabHighlight &&
            cupboard.cupboardType == Cupboard.CupboardType.Clothes)
        {
            tutorialHighlight.gameObject.SetActive(true);
            tutorialHighlight.StartWithCircleRadius(30f, pantsTabTutorialMarker);
            tutorialHighlight.transform.parent = transform.parent;
        }
        // Category change runs before the tap delay starts, so the first centred item is chosen
        // before taps are allowed.
        ChangeCategory(startCategoryIndex, startScrollPos);
        Invoke("CanAllowTapSelectItem", 0.4f);
    }

    void CanAllowTapSelectItem()
    {
        allowTapSelectItem = true;
    }

    /// <summary>
    /// Used both at startup and when closing. It also clears the tap flag, so the next ShowCupboard
    /// has to wait out the delay again.
    /// </summary>
    public void HideCupboard()
    {
        this.tutorialHighlight.gameObject.SetActive(false);
        this.cupboardPopup.gameObject.SetActive(false);
        WardrobeRoom.Instance.ShowCupboardButtons();
        // ZoomBackComplete runs when this tween ends and brings back any hats hidden for makeup.
        this.avatarTweenTo.ZoomTo(avatarStartPos, 1f, gameObject, "ZoomBackComplete");
        LowerLookingAtItemBar(true);
        StopTutorialArrow();
        allowTapSelectItem = false;
    }

    /// <summary>
    /// categoryIndex must be a valid index into currentCupboard.categories, and lastScrollPos is
    /// the swiper offset to restore. The order is: record the visit, rebuild the items, which also
    /// sets the swiper's limits and snap data, then move the swiper, then update the tab highlight.
    /// </summary>
    public void ChangeCategory(int categoryIndex, float lastScrollPos)
    {
        selectionArea.SetActive(false);
        StopTutorialArrow();
        Cupboard.CupboardCategory category = currentCupboard.categories[categoryIndex];

        this.currentCupboardCategoryIndex = categoryIndex;

        WorldModule.Instance().UserVisitedCupboardCategory(currentCupboardType, currentCupboardCategoryIndex, lastScrollPos);

        MakeCategoryItems(category);
        this.wardrobeSwiper.ResetMove(lastScrollPos);

        // Every tab is deselected, and then only the tab named after the category is selected
        // again.
        for (int i = 0; i < this.categoryButtonsHolder.childCount; i++)
        {
            Transform childButtonTransform = this.categoryButtonsHolder.GetChild(i).gameObject.transform;
            StrictButton button = childButtonTransform.transform.FindChild("Button").gameObject.GetComponent<StrictButton>();
            button.DeselectButton();
        }
        Transform newCategoryButtonTransform = this.categoryButtonsHolder.FindChild(Cupboard.GetNameForCategory(category));
        // A cupboard with a single category has no tabs, so the lookup fails and only the log line
        // runs.
        if (newCategoryButtonTransform != null)
        {
            currentCategoryTabObj = newCategoryButtonTransform.gameObject;
            StrictButton button = currentCategoryTabObj.transform.FindChild("Button").gameObject.GetComponent<StrictButton>();
            button.SelectButton();
        }
        else
        {
            Debug.Log("Couldn't find new tab button for current category: " + category);
        }
        
        // Dragging is allowed only with two or more items, since a single item has nowhere to
        // scroll.
        if (this.currentWardrobeItems.Count > 1) {
            wardrobeSwiper.AllowDragging(true);
        }
        else
        {
            wardrobeSwiper.AllowDragging(false);
        }
        
        // With any items, the one nearest the centre is selected and the bar rises. An empty
        // category lowers the bar instead.
        if (this.currentWardrobeItems.Count > 0) {
            FindCentralItem();
            RaiseLookingAtItemBar(false);
        }
        else
        {
            LowerLookingAtItemBar(false);
        }
        
    }

    public void ZoomToMakeupComplete()
    {
        ShowCupboard(currentCupboard);
    }

    public void ZoomBackComplete()
    {
        avatarDresser.HideBigHatsForMakeup(false);
    }

    /// <summary>
    /// Rebuilds the tab row for a cupboard. Each tab is named after its category, so ChangeCategory
    /// can find it by name. Each tab's button sends "Category_i_Btn" to this object, and handlers
    /// exist here for indices 0 to 3.
    /// </summary>
    public void MakeCategoryButtons(Cupboard cupboard)
    {
        
        // Children are destroyed from the last index down, because DestroyImmediate removes each
        // child at once and counting up would skip some.
        for (int i = this.categoryButtonsHolder.childCount; i > 0; i--)
        {
            GameObject childObj = categoryButtonsHolder.GetChild(i - 1).gameObject;
            DestroyImmediate(childObj);
        }

        // A single category gets no tabs at all; the old tabs are still cleared above.
        if (cupboard.categories.Length == 1)
        {
            return;
        }
        
        for (int i = 0; i < cupboard.categories.Length; i++)
        {

            Cupboard.CupboardCategory currentCategory = cupboard.categories[i];
            GameObject newButtonObject = Instantiate(this.categoryButtonPrefab) as GameObject;
            newButtonObject.transform.parent = this.categoryButtonsHolder;
            newButtonObject.name = Cupboard.GetNameForCategory(currentCategory);
            // Tabs are spaced 144 apart starting at -69, so indices 0 to 3 sit at x = -69, 75, 219
            // and 363.
            float buttonX = -69 + i * 144;
            newButtonObject.transform.localPosition = new Vector3(buttonX, -16f, 0f);
            newButtonObject.transform.localScale = new Vector3(1f, 1f, 1f);
            tk2dButton button = newButtonObject.transform.FindChild("Button").gameObject.GetComponent<tk2dButton>();
            button.targetObject = this.gameObject;
            button.messageName = "Category_" + i + "_Btn";
            tk2dSprite icon = newButtonObject.transform.FindChild("Icon").gameObject.GetComponent<tk2dSprite>();
            icon.SetSprite(Cupboard.GetIconSpriteNameForCategory(currentCategory));

            // The tab at index 1 is kept as the pants tab marker for the tutorial highlight.
            if (i == 1)
            {
                pantsTabTutorialMarker = newButtonObject.transform;
            }
            
        }
    }

    /// <summary>
    /// Rebuilds the carousel for one category. It clears the old item objects and the list, moves
    /// the holder back to x 0, and then lays out one WardrobeItem per bought item. Certain tutorial
    /// stages stop early and leave the category empty.
    /// </summary>
    void MakeCategoryItems(Cupboard.CupboardCategory category)
    {
        for (int i = this.categoryItemsHolder.childCount; i > 0; i--)
        {
            GameObject childObj = this.categoryItemsHolder.GetChild(i - 1).gameObject;
            DestroyImmediate(childObj);
        }

        this.categoryItemsHolder.localPosition = new Vector3(0, this.categoryItemsHolder.localPosition.y, this.categoryItemsHolder.localPosition.z);

        this.currentWardrobeItems.RemoveRange(0, this.currentWardrobeItems.Count);

        // The early start-tutorial stages open up categories step by step. The first two stages
        // allow only Tops, the pants stages add Bottoms, and the shoes stages add Shoes. Any other
        // category is left empty.
        if ((TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Starting_Wardrobe_ClothesCupboardHighlight ||
             TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Starting_Wardrobe_ItemHighlight) &&
            category != Cupboard.CupboardCategory.Tops)
        {
            return;
        }
        if ((TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Starting_Wardrobe_PantsTabHighlight ||
             TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Starting_Wardrobe_ItemHighlight2) &&
            category != Cupboard.CupboardCategory.Bottoms &&
            category != Cupboard.CupboardCategory.Tops)
        {
            return;
        }
        if ((TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Starting_Wardrobe_ShoesCupboardHighlight ||
             TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Starting_Wardrobe_ItemHighlight3) &&
            category != Cupboard.CupboardCategory.Shoes &&
            category != Cupboard.CupboardCategory.Bottoms &&
            category != Cupboard.CupboardCategory.Tops)
        {
            return;
        }

        ArrayList boughtItems = PlayerModule.Instance().GetBoughtItemsInCategory(category);

        int itemCounter = 0;
        float maxXForCenter = 0;
        // Items sit at x = n × 250. maxXForCenter collects one gap for every item after the first,
        // so three items give positions 0, 250 and 500 and scroll limits of -500 to 0. One item or
        // none gives 0 to 0.
        foreach (Item item in boughtItems)
        {
            
            GameObject newItemObject = Instantiate(this.wardrobeItemObjectPrefab) as GameObject;
            newItemObject.transform.parent = this.categoryItemsHolder;
            newItemObject.transform.localScale = new Vector3(1f, 1f, 1f);
            newItemObject.transform.localPosition = new Vector3(itemCounter * itemGapX, 0f, 0f);
            newItemObject.name = item.itemName;
                
            WardrobeItem newWardrobeItem = newItemObject.GetComponent<WardrobeItem>();
            newWardrobeItem.SetupForItem(item);
            // Each item gets the popup's world x as its centre reference, the same point
            // FindCentralItem measures against.
            newWardrobeItem.centreMarkerX = this.cupboardPopup.transform.position.x;
            this.currentWardrobeItems.Add(newWardrobeItem);
            
            itemCounter++;
            if (itemCounter < boughtItems.Count)
            {
                maxXForCenter += itemGapX;
            }
        }

        wardrobeSwiper.SetScrollLimits(-maxXForCenter, 0f);
        wardrobeSwiper.SetupSnapVariables(itemGapX, itemCounter);
    }

    /// <summary>
    /// The worn state is updated in PlayerModule before the avatar is redressed, so the redress and
    /// heel adjustment see the new outfit. Wearing the event tutorial item finishes that tutorial
    /// step.
    /// </summary>
    public void WearItem(Item item)
    {
        PlayerModule.Instance().UserWearsItem(item);
        avatarDresser.ReDressPlayer();
        avatarDresser.AdjustHeels();
        if (TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Events_Wardrobe_ItemHighlight &&
            item == TutorialModule.Instance().eventTutorialItem)
        {
            StopTutorialArrow();
            TutorialModule.Instance().TutorialActionCompleted();
        }
        WorldModule.Instance().currentHUDManager.UpdateEventTabs();
        // Every carousel item is refreshed, not only this one, since wearing one item may change
        // how others show.
        UpdateAllWardrobeItems();
        SetWearButtonText(true);
    }

    /// <summary>
    /// Mirrors WearItem, and also redoes item depth ordering on the avatar after the item is
    /// removed.
    /// </summary>
    public void UnwearItem(Item item)
    {
        PlayerModule.Instance().UserUnwearsItem(item);
        avatarDresser.ReDressPlayer();
        WorldModule.Instance().currentHUDManager.UpdateEventTabs();
        UpdateAllWardrobeItems();
        avatarDresser.AdjustItemsZDepth();
        avatarDresser.AdjustHeels();
        SetWearButtonText(false);
    }

    /// <summary>
    /// A worn item is taken off first so the avatar no longer shows it. The category is then
    /// rebuilt from scroll 0, because the item list has changed.
    /// </summary>
    public void SellItem(Item item)
    {
        if (item.isWorn)
        {
            this.UnwearItem(item);
        }
        PlayerModule.Instance().UserSoldItem(item);
        this.ChangeCategory(this.currentCupboardCategoryIndex, 0f);
    }

    public void UpdateAllWardrobeItems()
    {
        foreach (WardrobeItem wardrobeItem in currentWardrobeItems)
        {
            wardrobeItem.UpdateForMyItem();
        }
    }

    /// <summary>
    /// Each item first updates its own laundry state and then redraws from it.
    /// </summary>
    public void UpdateLaundryAllWardrobeItems()
    {
        foreach (WardrobeItem wardrobeItem in currentWardrobeItems)
        {
            wardrobeItem.myItem.CheckFinishedLaundry();
            wardrobeItem.UpdateLaundryForMyItem();
        }
    }

    /// <summary>
    /// Called while the swiper moves. It hides the selection area and the item bar and records the
    /// live scroll position, so a reopened cupboard comes back to it.
    /// </summary>
    public void CarouselMoves(float pos)
    {
        selectionArea.SetActive(false);
        LowerLookingAtItemBar(false);
        WorldModule.Instance().UserVisitedCupboardCategory(currentCupboardType, currentCupboardCategoryIndex, pos);
        foreach (WardrobeItem wardrobeItem in this.currentWardrobeItems)
        {
            wardrobeItem.ShowMoving();
        }
        
    }

    /// <summary>
    /// After a snap, the centred item is selected and the resting position is recorded.
    /// </summary>
    public void CarouselStopsSnap(float pos)
    {
        FindCentralItem();
        WorldModule.Instance().UserVisitedCupboardCategory(currentCupboardType, currentCupboardCategoryIndex, pos);
    }

    /// <summary>
    /// Selects the first item whose world x lies within 10 units of the popup's centre and stops
    /// there. If none is that close, nothing is selected and the bar stays lowered.
    /// </summary>
    public void FindCentralItem()
    {
        foreach (WardrobeItem wardrobeItem in this.currentWardrobeItems)
        {
            float itemX = wardrobeItem.gameObject.transform.position.x;
            
            float deltaX = Mathf.Abs(itemX - cupboardPopup.transform.position.x);
                if (deltaX < 10)
                {
                ItemSelected(wardrobeItem);
                break;

                }
        }
    }

    /// <summary>
    /// Reselecting the same item skips the rebuild of icons and laundry state, but it still raises
    /// the bar and shows the selection area.
    /// </summary>
    public void ItemSelected(WardrobeItem wardrobeItem)
    {
       
        if (lookingAtWardrobeItem == null || lookingAtWardrobeItem != wardrobeItem) {
            Debug.Log("New item selected:"+wardrobeItem.myItem.itemName);
            if (lookingAtWardrobeItem != null) {
                lookingAtWardrobeItem.Unselect();
            }
            lookingAtWardrobeItem = wardrobeItem;
            lookingAtWardrobeItem.Select();
            SetWearButtonText(wardrobeItem.myItem.isWorn);

            // The old dress-code icons are cleared from the end, for the same index reason as the
            // tab rebuild.
            for (int i = this.dressCodeIconHolder.childCount; i > 0; i--)
            {
                GameObject childObj = this.dressCodeIconHolder.GetChild(i - 1).gameObject;
                DestroyImmediate(childObj);
            }
            // Dress-code icons are not shown during the starting tutorial.
            if (TutorialModule.Instance().IsStartTutorial() == false) {
                int counter = 0;
                foreach (Item.ItemTag itemTag in wardrobeItem.myItem.itemTags)
                {
                    if (itemTag == Item.ItemTag.Unknown) {
                        continue;
                    }
                    GameObject newIconObject = Instantiate(this.dressCodeIconPrefab) as GameObject;
                    newIconObject.name = "Icon_" + itemTag;
                    newIconObject.transform.parent = this.dressCodeIconHolder;
                    // Unknown tags are skipped without advancing counter, so shown icons sit at 0,
                    // 60, 120 and so on.
                    int xPos = counter * 60;
                    newIconObject.transform.localPosition = new Vector3(xPos, 0f, -1f);
                    newIconObject.transform.localScale = new Vector3(0.9f, 0.9f, 1f);
                
                
                
                    DressCodeIcon dressCodeIcon = newIconObject.GetComponent<DressCodeIcon>();
                    dressCodeIcon.SetupForItemTag(itemTag, false);
					counter ++;
                }
            }

            // Laundry state is checked only when the selection changes, which starts or stops the
            // countdown for the newly chosen item.
            CheckForLaundry(lookingAtWardrobeItem.myItem);
           
        }
        
        if (lookingAtWardrobeItem != null)
        {
            RaiseLookingAtItemBar(false);
            this.selectionArea.SetActive(true);
        }
    }
    public void ItemUnselected()
    {
        

        lookingAtWardrobeItem = null;
    }

    /// <summary>
    /// Any running countdown is cancelled before a new one starts, so switching items never leaves
    /// two timer chains running.
    /// </summary>
    private void CheckForLaundry(Item item)
    {
        if (item.isInLaundry)
        {
            ShowInLaundry();
            CancelInvoke("UpdateLaundryTimer");
            UpdateLaundryTimer();
        }
        else
        {
            ShowNotInLaundry();
        }
    }

    /// <summary>
    /// Reads the current selection each time it runs, so the label follows whichever item is
    /// selected. Above one hour it shows a time with units, and at one hour or less a colon form:
    /// 90 minutes gives TotalHours 1.5 and the unit form, while 45 minutes gives the colon form.
    /// While time remains it runs again every 0.4 s.
    /// </summary>
    private void UpdateLaundryTimer()
    {
        System.TimeSpan laundryTimeRemaining = lookingAtWardrobeItem.myItem.CheckFinishedLaundry();
        if (laundryTimeRemaining.TotalSeconds > 0)
        {
            if (laundryTimeRemaining.TotalHours > 1)
            {
                laundryLabel.text = UtilityFunctions.GetTimeAndUnitStringFromTimeSpan(laundryTimeRemaining, true);
            }
            else {
                laundryLabel.text = UtilityFunctions.GetTimeColonStringFromTimeSpan(laundryTimeRemaining, false);
            }
            laundryLabel.Commit();
            CancelInvoke("UpdateLaundryTimer");
            Invoke("UpdateLaundryTimer", 0.4f);
        }
        else
        {
            Debug.Log("The laundry is finished!");
            ShowNotInLaundry();
            UpdateAllWardrobeItems();
            CancelInvoke("UpdateLaundryTimer");
        }
        // Every tick also refreshes the laundry state of every item, so other items that finish
        // washing update too.
        UpdateLaundryAllWardrobeItems();
    }

    void ShowInLaundry()
    {
        laundryHolder.SetActive(true);
    }

    void ShowNotInLaundry()
    {
        laundryHolder.SetActive(false);
    }

    /// <summary>
    /// Drops the bar to local y -400, either by snapping or with a 0.2 s iTween move named after
    /// the bar.
    /// </summary>
    public void LowerLookingAtItemBar(bool instant)
    {
        if (instant) {
            Vector3 startPos = lookingAtItemBar.transform.localPosition;

            lookingAtItemBar.transform.localPosition = new Vector3(startPos.x, -400, startPos.z);
        }
        else
        {
            Hashtable args = new Hashtable();
            args.Add("isLocal", true);
            args.Add("name", "lookingAtItemBar");
            args.Add("y", -400);
            args.Add("easetype", "easeInOutSine");
            args.Add("time", 0.2f);
            iTween.MoveTo(lookingAtItemBar, args);
        }
    }

    /// <summary>
    /// Brings the bar back up. The instant path and the tween path use the y values written in each
    /// branch.
    /// </summary>
    void RaiseLookingAtItemBar(bool instant)
    {
        if (instant) {
            Vector3 startPos = lookingAtItemBar.transform.localPosition;
            lookingAtItemBar.transform.localPosition = new Vector3(startPos.x, -281, startPos.z);
        }
        else
        {
            Hashtable args = new Hashtable();
            args.Add("isLocal", true);
            args.Add("name", "lookingAtItemBar");
            args.Add("y", -218);
            args.Add("easetype", "easeInOutSine");
            args.Add("time", 0.2f);
            iTween.MoveTo(lookingAtItemBar, args);
        }
    }

    /// <summary>
    /// The text and its shadow always get the same key, so the two layers never show different
    /// labels.
    /// </summary>
    void SetWearButtonText(bool itemWorn)
    {
        if (itemWorn) {
            wearButtonTextMesh.localisationKey = "TAKE_OFF_BTN";
            wearButtonTextMesh.UseLocalisationKey();
            wearButtonShadowTextMesh.localisationKey = "TAKE_OFF_BTN";
            wearButtonShadowTextMesh.UseLocalisationKey();
        }
        else
        {
            wearButtonTextMesh.localisationKey = "WEAR_BTN";
            wearButtonTextMesh.UseLocalisationKey();
            wearButtonShadowTextMesh.localisationKey = "WEAR_BTN";
            wearButtonShadowTextMesh.UseLocalisationKey();
        }
    }
    /// <summary>
    /// The popup is registered with the HUD first, so the other button handlers here ignore input
    /// while it is open.
    /// </summary>
    void ShowSellPopupForItem(Item item)
    {
        WorldModule.Instance().currentHUDManager.SetIsShowingPopup(true, this.sellPopup.gameObject);
        this.sellPopup.gameObject.SetActive(true);
        this.sellPopup.SetupWithItem(item);
    }

    /// <summary>
    /// Also called from Start, so the HUD's popup flag starts cleared.
    /// </summary>
    public void HideSellPopup()
    {
		WorldModule.Instance().currentHUDManager.SetIsShowingPopup(false);
        this.sellPopup.gameObject.SetActive(false);
    }

    /// <summary>
    /// A tap wears or takes off the centred item only when no popup is showing, the tap lands
    /// inside the selection collider, and the opening delay has passed.
    /// </summary>
    void OnTap(TapGesture gesture)
    {
		if (WorldModule.Instance().currentHUDManager.CheckIsShowingPopup() == true) {
			return;
		}
        if (UtilityFunctions.IsScreenPointWithinCollider(gesture.Position, selectionCollider) && allowTapSelectItem)
        {
            SelectItem_Btn();
        }
    }

    /// <summary>
    /// Shows the arrow and makes it follow the given object until StopTutorialArrow runs.
    /// </summary>
    public void StartTutorialArrow(GameObject trackerObject)
    {
        Debug.Log("Starting tutorial arrow " + TutorialModule.Instance().currentTutorialStage);
        this.tutorialArrow.gameObject.SetActive(true);
        this.tutorialArrow.StartTrackingObject(trackerObject);
    }

    public void StopTutorialArrow()
    {
        this.tutorialArrow.StopTracking();
        this.tutorialArrow.gameObject.SetActive(false);
    }

    #region CallbackMethods
    /// <summary>
    /// In the close-button tutorial stage, closing finishes that step and points the player to the
    /// shoes cupboard before the popup hides.
    /// </summary>
    void CupboardExit_Btn()
    {
        if (WorldModule.Instance().currentHUDManager.CheckIsShowingPopup())
        {
            return;
        }
        if (TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Starting_Wardrobe_CloseHighlight)
        {
            TutorialModule.Instance().TutorialActionCompleted();
            tutorialHighlight.gameObject.SetActive(false);
            WardrobeRoom.Instance.HighlightCupboardForItemType(Item.ItemType.Shoes);
        }
        HideCupboard();
    }
    /// <summary>
    /// Tabs always start the new category at scroll 0 rather than at the saved position.
    /// </summary>
    void Category_0_Btn()
    {
        if (WorldModule.Instance().currentHUDManager.CheckIsShowingPopup())
        {
            return;
        }
        ChangeCategory(0,0f);
    }

    void Category_1_Btn()
    {
        if (WorldModule.Instance().currentHUDManager.CheckIsShowingPopup())
        {
            return;
        }
        // In the pants tab stage, pressing this tab finishes that step. The highlight is then
        // hidden and moved to the close button marker for a later step.
        if (TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Starting_Wardrobe_PantsTabHighlight)
        {
            TutorialModule.Instance().TutorialActionCompleted();
            tutorialHighlight.gameObject.SetActive(false);
            tutorialHighlight.transform.position = closeButtonMarker.position;
        }
        ChangeCategory(1, 0f);
    }

    void Category_2_Btn()
    {
        if (WorldModule.Instance().currentHUDManager.CheckIsShowingPopup())
        {
            return;
        }
        ChangeCategory(2,0f);
    }

    void Category_3_Btn()
    {
        if (WorldModule.Instance().currentHUDManager.CheckIsShowingPopup())
        {
            return;
        }
        ChangeCategory(3, 0f);
    }
    /// <summary>
    /// Opens the sell popup for the currently selected item.
    /// </summary>
    void Sell_Btn()
    {
        if (WorldModule.Instance().currentHUDManager.CheckIsShowingPopup())
        {
            return;
        }
        ShowSellPopupForItem(lookingAtWardrobeItem.myItem);
    }

    /// <summary>
    /// Wears the selected item or takes it off, then moves the start tutorial forward when it is
    /// the tutorial item.
    /// </summary>
    void SelectItem_Btn()
    {
        if (WorldModule.Instance().currentHUDManager.CheckIsShowingPopup()) {
            return;
        }
        if (lookingAtWardrobeItem == null)
        {
            return;
        }
        // An item in the laundry cannot be worn. Instead, the laundry tutorial popup opens with
        // the remaining time stored in laundryPopupTime.
        if (lookingAtWardrobeItem.myItem.isInLaundry) {
            TutorialModule.Instance().StartTutorial(TutorialModule.TutorialStage.Laundry_Wardrobe_Popup);
            laundryPopupTime = lookingAtWardrobeItem.myItem.GetLaundryTimeRemaining();
            WardrobeRoom.Instance.ShowTutorialPopup();
            return;
        }
        if (lookingAtWardrobeItem.myItem.isWorn)
        {
			
            AudioController.Play("Button click");
            UnwearItem(lookingAtWardrobeItem.myItem);
        }
        else
        {
			
            AudioController.Play("Button click");
            WearItem(lookingAtWardrobeItem.myItem);
        }
        // The start tutorial runs as a chain keyed on its stage. The first item step then points
        // at the pants tab, the second at the close button, the third opens the coins popup, and
        // the fourth highlights the map. Each step first marks the action done and stops the
        // arrow.
        if (lookingAtWardrobeItem.myItem == TutorialModule.Instance().eventTutorialItem)
        {
            if (TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Starting_Wardrobe_ItemHighlight)
            {
                TutorialModule.Instance().TutorialActionCompleted();
                TutorialModule.Instance().SetTutorialItem(PlayerModule.Instance().GetStartTutorialItemOfType(Item.ItemType.Pants));
                StopTutorialArrow();
                tutorialHighlight.gameObject.SetActive(true);
                tutorialHighlight.StartWithCircleRadius(30f, pantsTabTutorialMarker);
                tutorialHighlight.transform.parent = this.transform;
            }
            if (TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Starting_Wardrobe_ItemHighlight2)
            {
                TutorialModule.Instance().TutorialActionCompleted();
                TutorialModule.Instance().SetTutorialItem(PlayerModule.Instance().GetStartTutorialItemOfType(Item.ItemType.Shoes));
                StopTutorialArrow();
                tutorialHighlight.gameObject.SetActive(true);
                tutorialHighlight.StartWithCircleRadius(30f, closeButtonMarker);
            }
            if (TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Starting_Wardrobe_ItemHighlight3)
            {
                TutorialModule.Instance().TutorialActionCompleted();
                StopTutorialArrow();
                tutorialHighlight.gameObject.SetActive(false);
                WardrobeRoom.Instance.ShowTutorialCoinsPopup();
            }
            if (TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Starting_Wardrobe_ItemHighlight4)
            {
                TutorialModule.Instance().TutorialActionCompleted();
                StopTutorialArrow();
                tutorialHighlight.gameObject.SetActive(false);
                WorldModule.Instance().currentHUDManager.TutorialHighlightMap();
            }
        }

    }

    
    #endregion
}
