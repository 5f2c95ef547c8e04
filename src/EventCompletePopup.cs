/*
 * Shows the result popup after an event photo is saved. SetupForEvent fills in the labels and
 * photo preview, clears icons left from an earlier showing, and starts a coroutine chain in which
 * each step starts the next: sticker pop-in, diamond count-up, diamond icon and burst, dress-code
 * icons and tick, then laundry items. OnEnable resets what that chain reveals, so the popup is
 * activated before SetupForEvent is called, as EventDisplay.SavePhoto does. The album button pays
 * the reward once, guarded by EventDisplay's givenCoins flag, then opens the Album scene. The
 * retake button deletes the photo and hands control back to EventDisplay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventCompletePopup : MonoBehaviour
{
  public tk2dTextMesh eventTitle;
  public tk2dTextMesh eventDescription;
  public tk2dTextMesh diamondsAmountLabel;
  public tk2dTextMesh stickerLabel;
  public tk2dTextMesh stickerLabelShadow;
  public Transform dressCodeIconHolder;
  public Transform laundryItemsHolder;
  public AlbumScrapPiece photoScrapPiece;
  public GameObject dressCodeIconPrefab;
  public GameObject itemObjectPrefab;
  public Transform photoBkrd;
  public tk2dSprite diamondIconSprite;
  public ParticleSystem diamondBurstPS;
  public GameObject stickerIcon;
  public tk2dSprite tickSprite;

  private EventTask myEventTask;
  private int diamondsToReceive;
  private string myPhotoFilename;

  /// <summary>
  /// Runs each time the popup is activated, including after a retake, so the sticker, diamond icon,
  /// tick and counter start hidden or at zero before the reveal chain shows them again.
  /// </summary>
  void OnEnable ()
  {
    Debug.Log ("OnEnable EventCompletePopup");
    stickerIcon.SetActive (false);
    diamondsAmountLabel.text = "0";
    diamondsAmountLabel.Commit ();
    diamondIconSprite.renderer.enabled = false;
    tickSprite.renderer.enabled = false;
  }

  public void SetupForEvent (EventTask eventTask, string photoFilename, bool isPortrait)
  {
    // Music is paused for the jingle, and UnpauseMusic resumes it once the clip's duration has
    // passed.
    AudioController.PauseMusic (0.5f);
    AudioController.Play ("level_complete");
    float unpauseDelay = AudioHelper.GetAudioItemDuration ("level_complete");
    StartCoroutine (UnpauseMusic (unpauseDelay));
    Localiser.DoTextLocalisations(gameObject);

    Debug.Log ("EventCompletePopup setting up for event " + eventTask.eventName + ", state: " + eventTask.state);
    myPhotoFilename = photoFilename;
    myEventTask = eventTask;

    eventTitle.text = eventTask.GetResultText ();
    eventTitle.Commit ();

    stickerLabel.text = eventTask.GetStickerText();
    stickerLabel.Commit ();

    stickerLabelShadow.text = eventTask.GetStickerText();
    stickerLabelShadow.Commit ();

    // Stored for IncreaseDiamondCounter, which counts the label up to this value.
    diamondsToReceive = eventTask.GetReward ();

    photoScrapPiece.SetupForPhotoPreview (photoFilename, isPortrait);
    // Portrait photos are shrunk to 0.85 and their backing is moved to suit the narrower shape;
    // landscape photos use full scale.
    if (isPortrait)
    {
      photoScrapPiece.transform.localScale = new Vector3 (0.85f, 0.85f, 1f);
      photoBkrd.transform.localPosition = new Vector3 (-101f, -18f, -2f);
    }
    else
    {
      photoScrapPiece.transform.localScale = new Vector3 (1f, 1f, 1f);
      photoBkrd.transform.localPosition = new Vector3 (-150f, -20f, -2f);
    }

    // Destroy existing dress code icons
    for (int i = dressCodeIconHolder.childCount; i > 0; i--)
    {
      // Walks from the last child down because DestroyImmediate detaches a child at once, so
      // counting upward would skip the sibling that shifts into the freed index.
      GameObject child = dressCodeIconHolder.GetChild (i - 1).gameObject;
      DestroyImmediate (child);
    }

    // Destroy existing laundry items
    for (int i = laundryItemsHolder.childCount; i > 0; i--)
    {
      // Same backward walk, here for the items ApplyLaundryIcons added on an earlier showing.
      GameObject child = laundryItemsHolder.GetChild (i - 1).gameObject;
      DestroyImmediate (child);
    }

    StartCoroutine (ScaleInStickerIcon ());
  }

  /// <summary>
  /// Returns early if the reward is already paid. The flag lives on EventDisplay so the guard still
  /// holds when a retake shows this popup again. The HUD money animation is told to start from the
  /// diamond icon's screen position before the task is completed.
  /// </summary>
  private void GiveCoins ()
  {
    if (EventDisplay.Instance.givenCoins)
      return;
    EventDisplay.Instance.givenCoins = true;

    WorldModule.Instance().currentHUDManager.animatedMoneyStartScreenPos = Camera.main.WorldToScreenPoint (diamondIconSprite.transform.position);
    PlayerModule.Instance().UserCompletedEventTask (myEventTask);
  }

  /// <summary>
  /// Pays first so the HUD coin animation plays, then delays leaving the popup by that animation's
  /// length.
  /// </summary>
  private void Album_Btn ()
  {
    GiveCoins ();
    Invoke ("Album_Btn_Continue", WorldModule.Instance().currentHUDManager.diamondCoinAnimationTime);
  }

  private void Album_Btn_Continue ()
  {
    // Deactivating the popup also stops any reveal coroutine that is still running.
    gameObject.SetActive (false);

    PlayerModule.Instance().UserAddedPhotoStackScrap (myPhotoFilename, true);

    // Same once-only guard as GiveCoins; when reached from Album_Btn the flag is already set, so
    // the task is not completed twice.
    if (!EventDisplay.Instance.givenCoins)
    {
      EventDisplay.Instance.givenCoins = true;
      PlayerModule.Instance().UserCompletedEventTask (myEventTask);
    }

    // Simulate the user having worn the remaining items
    System.Collections.ArrayList wornItems = PlayerModule.Instance().GetWornItems ();
    foreach (Item item in wornItems)
      PlayerModule.Instance().UserUsedItemAtEvent (item);

    // An interstitial ad is requested only for players with no in-app purchase, and only when a
    // FrameworkRunner instance exists.
    if (!PlayerModule.Instance().HasMadeIAP() && FrameworkRunner.Instance != null)
    {
      FrameworkRunner.Instance.RequestInterstitalAd();
    }
    
    NavModule.Instance ().GoToScene (NavModule.SceneType.Album);
  }

  private void RetakePhoto_Btn ()
  {
    // Deletes the photo saved for this attempt by its filename; EventDisplay then hides this popup
    // and re-enables framing, and the RetakePhoto message also reaches components on ancestor
    // objects.
    AlbumScrap.DeletePhotoWithFilename (myPhotoFilename);
    EventDisplay.Instance.RetakePhoto ();
    SendMessageUpwards ("RetakePhoto");
  }

  IEnumerator ScaleInStickerIcon ()
  {
    // A one-second pause comes first, then the sticker pops from 1.5x down to normal size over
    // 0.25 s.
    yield return new WaitForSeconds (1f);

    stickerIcon.transform.localScale = new Vector3 (1.5f, 1.5f, 1.5f);
    stickerIcon.SetActive (true);
    yield return StartCoroutine (Easing.ScaleGameObject (stickerIcon.transform, new Vector3 (1f, 1f, 1f), 0.25f, EasingForm.InOut, EasingType.Linear));

    StartCoroutine (IncreaseDiamondCounter ());
  }

  IEnumerator IncreaseDiamondCounter ()
  {
    diamondsAmountLabel.text = "0";
    diamondsAmountLabel.Commit ();

    yield return new WaitForSeconds (0.5f);

    float countUpDuration = 0.5f;
    // The count-up always totals 0.5 s: with 5 diamonds each step waits 0.1 s and the label shows
    // 1 to 5. With 0 diamonds the loop never runs, so the division is never reached.
    for (int i = 0; i < diamondsToReceive; i++)
    {
      diamondsAmountLabel.text = "" + (i + 1);
      diamondsAmountLabel.Commit ();
      yield return new WaitForSeconds (countUpDuration / diamondsToReceive);
    }

    // The diamond icon animates at the same time as the label's pulse to 1.5x and back, not after
    // it.
    StartCoroutine (ScaleInDiamond ());
    yield return StartCoroutine (Easing.ScaleGameObject (diamondsAmountLabel.transform, new Vector3 (1.5f, 1.5f, 1.5f), 0.25f, EasingForm.InOut, EasingType.Linear));

    AudioController.Play ("Diamonds sound");
    
    yield return StartCoroutine (Easing.ScaleGameObject (diamondsAmountLabel.transform, new Vector3 (1f, 1f, 1f), 0.25f, EasingForm.InOut, EasingType.Linear));
  }

  IEnumerator ScaleInDiamond ()
  {
    // This is the tk2d sprite scale, not the transform: x and y start at 1500 and shrink to 400 in
    // 0.25 s, and then the burst plays.
    diamondIconSprite.scale = new Vector3 (1500f, 1500f, 400f);
    diamondIconSprite.renderer.enabled = true;
    yield return StartCoroutine (Easing.ScaleObject (diamondIconSprite, new Vector3 (400f, 400f, 400f), 0.25f, EasingForm.InOut, EasingType.Linear));

    diamondBurstPS.Play ();

    yield return new WaitForSeconds (0.5f);
    StartCoroutine (ApplyDresscodeIcons ());
  }

  IEnumerator ApplyDresscodeIcons ()
  {
    AudioController.Play ("Dresscode checkmarks sound");

    int tagCount = 0;
    // With no tags, no icons are made, but the tick and laundry steps still run.
    if (myEventTask.itemTags != null)
    {
      foreach (Item.ItemTag tag in myEventTask.itemTags)
      {
        GameObject dressCodeIconObj = (GameObject)Instantiate (dressCodeIconPrefab);
        dressCodeIconObj.transform.parent = dressCodeIconHolder;
        // Positions are spread around the holder's centre by tag index and count; with one or two
        // tags, y is forced to 0 so the icons sit on a single row.
        Vector2 iconPos = UtilityFunctions.GetSpreadXYPositionFromCentre (tagCount, myEventTask.itemTags.Length, 0f, 35f, -35f, 45f);
        if (myEventTask.itemTags.Length <= 2)
          iconPos.y = 0;
        dressCodeIconObj.transform.localPosition = new Vector3 (iconPos.x, iconPos.y, -1f);
        dressCodeIconObj.transform.localScale = new Vector3 (0.6f, 0.6f, 1f);
        DressCodeIcon dci = dressCodeIconObj.GetComponent<DressCodeIcon> ();
        dci.SetupForItemTag (tag, false);
        dci.ShowCompleted (false);

        tagCount++;
        // Icons appear one every 0.5 s.
        yield return new WaitForSeconds (0.5f);
      }
    }
    
    // The tick pops in after all the icons; 0.5 s later the laundry step starts.
    yield return StartCoroutine (ScaleInDresscodeTick ());
    yield return new WaitForSeconds (0.5f);
    StartCoroutine (ApplyLaundryIcons ());
  }
  
  IEnumerator ScaleInDresscodeTick ()
  {
    tickSprite.scale = new Vector3 (1500f, 1500f, 400f);
    tickSprite.renderer.enabled = true;
    yield return StartCoroutine (Easing.ScaleObject (tickSprite, new Vector3 (400f, 400f, 400f), 0.25f, EasingForm.InOut, EasingType.Linear));
  }

  IEnumerator ApplyLaundryIcons ()
  {
    // The list is built, and each worn item's use recorded, only on the first showing in a scene:
    // EventDisplay.Start sets it to null, and a retake reuses the cached list, so use is not
    // recorded again for the same event.
    if (EventDisplay.Instance.previousLaundryItems == null)
    {
      Debug.Log ("No previous laundry items");
      EventDisplay.Instance.previousLaundryItems = new System.Collections.ArrayList ();
      System.Collections.ArrayList wornItems = PlayerModule.Instance().GetWornItems ();
      foreach (Item item in wornItems)
      {
        // UserUsedItemAtEvent records the use and returns whether the item now needs laundry; only
        // those items are kept.
        bool needsLaundry = PlayerModule.Instance().UserUsedItemAtEvent (item);
        Debug.Log ("Worn item " + item.itemID + " needs laundry? " + needsLaundry);
        if (needsLaundry)
          EventDisplay.Instance.previousLaundryItems.Add (item);
      }
    }
    
    int totalItems = EventDisplay.Instance.previousLaundryItems.Count;
    int itemCount = 0;
    
    foreach (Item item in EventDisplay.Instance.previousLaundryItems)
    {
      GameObject itemObject = (GameObject)Instantiate (itemObjectPrefab);
      itemObject.transform.parent = laundryItemsHolder;
      
      int xLength = 120;
      // Integer division spreads the items over 120 units: 3 items give a gap of 40, 7 items give
      // 17. With zero items the body never runs, so the division is never by zero.
      int xGap = xLength / totalItems;
      float xPos = UtilityFunctions.GetSpreadXPositionFromCentre (xGap, itemCount, totalItems, 0f);
      float laundryScaler = 0.3f;
      
      Vector2 displayOffset = item.GetWardrobeScaledOffset ();
      float displayScaler = item.GetWardrobeDisplayScale ();
      
      // The item's wardrobe offset and scale are reduced to 30%, and a z of -(index+1) gives each
      // item its own depth, decreasing with its index.
      itemObject.transform.localPosition = new Vector3 (xPos + (displayOffset.x * laundryScaler), displayOffset.y * laundryScaler, -(itemCount + 1));
      itemObject.transform.localScale = new Vector3 (displayScaler * laundryScaler, displayScaler * laundryScaler, 1f);
      
      itemObject.name = item.itemName;
      tk2dSprite itemSprite = itemObject.GetComponent<tk2dSprite> ();
      itemSprite.SetSprite (item.itemShop.itemsSpriteCollectionData, item.fileName);
      
      itemCount++;

      // Items appear one every 0.25 s.
      yield return new WaitForSeconds (0.25f);
    }
  }

  /// <summary>
  /// Waits for the jingle's length, then resumes the music paused in SetupForEvent, passing the
  /// same 0.5 as the pause call.
  /// </summary>
  private IEnumerator UnpauseMusic(float delay) 
  {
    yield return new WaitForSeconds(delay); 
    AudioController.UnpauseMusic(0.5f);
  }
}
