/*
 * Fills the timed-event popup for one of three phases: coming soon, store open and live today.
 * Each Setup method localises the popup, picks the background by event type, shows and places the
 * buttons, and writes the title and two text lines from language strings with placeholders
 * replaced. Every button closes the popup through MapScreenMgr.Instance.HideTimedEventPopup, and
 * the Store and Get Dressed buttons also leave the map for another scene.
 */
using UnityEngine;

public class TimedEventPopup : MonoBehaviour 
{
    public tk2dTextMesh titleLabel;
    public tk2dTextMesh text1Label;
    public tk2dTextMesh text2Label;
    public GameObject eventPreview; 
    public Transform okButton;
    public Transform storeButton;
    public Transform getDressedButton;
    public tk2dSprite backgroundSprite;
    public tk2dSprite backgroundCloseSprite;
    public tk2dSprite vipBackgroundSprite;
    public tk2dSprite dividerSprite;
    
    // Use this for initialization
    void Start () 
    {
    }
    
    // Update is called once per frame
    void Update () 
    {
    }
    
    void OnDisable()
    {
        Debug.Log ("TimedEventPopup OnDisable, unloading eventPreview texture");
    }

    public void SetupForComingSoon(EventTask eventTask)
    {
        Debug.Log("TimedEventPopup showing for coming soon " + eventTask.eventName);
        // Localisation runs first, and the labels set below then overwrite the text they show.
        Localiser.DoTextLocalisations(this.gameObject);

        SwapBackgroundSprite(eventTask);

        okButton.gameObject.SetActive (true);
        // Coming soon shows only OK, at x -6. Store open puts OK at 121 and Store at -111. Live
        // today puts OK at 227 and Store at -6 and shows Get Dressed. The Store button copies OK's
        // y and z so the row lines up.
        okButton.localPosition = new Vector3(-6, okButton.localPosition.y, okButton.localPosition.z);
        storeButton.gameObject.SetActive(false);
        getDressedButton.gameObject.SetActive(false);

        titleLabel.text = eventTask.GetInviteTitle();
        titleLabel.Commit();

        System.TimeSpan timeTillLive = eventTask.TimeSpanTillTimedEventLive();
        string happeningInText = Language.Get("BILLBOARD_HAPPENING_IN");
        // [%eventname] becomes the invite title, and [%days] becomes the time left until the event
        // goes live.
        happeningInText = happeningInText.Replace("[%eventname]", eventTask.GetInviteTitle());
        happeningInText = happeningInText.Replace("[%days]", UtilityFunctions.GetTimeAndUnitStringFromTimeSpan(timeTillLive, false));
        text1Label.text = happeningInText;        
        text1Label.Commit();

        // The second line gives the time left until the store opens.
        System.TimeSpan timeTillStoreOpen = eventTask.TimeSpanTillTimedEventStoreOpen();
        string storeOpenInText = Language.Get ("BILLBOARD_EX_STORE_OPEN_IN");
        storeOpenInText = storeOpenInText.Replace("[%days]", UtilityFunctions.GetTimeAndUnitStringFromTimeSpan(timeTillStoreOpen, false));
        text2Label.text = storeOpenInText;        
        text2Label.Commit();
    }

    public void SetupForStoreOpen(EventTask eventTask)
    {
        Debug.Log("TimedEventPopup showing for store open " + eventTask.eventName);
        Localiser.DoTextLocalisations(this.gameObject);

        SwapBackgroundSprite(eventTask);

        okButton.gameObject.SetActive (true);
        okButton.localPosition = new Vector3(121, okButton.localPosition.y, okButton.localPosition.z);
        storeButton.gameObject.SetActive(true);
        storeButton.localPosition = new Vector3(-111, okButton.localPosition.y, okButton.localPosition.z);
        getDressedButton.gameObject.SetActive(false);

        titleLabel.text = eventTask.GetInviteTitle();
        titleLabel.Commit();

        System.TimeSpan timeTillLive = eventTask.TimeSpanTillTimedEventLive();
        string happeningInText = Language.Get("BILLBOARD_HAPPENING_IN");
        happeningInText = happeningInText.Replace("[%eventname]", eventTask.GetInviteTitle());
        happeningInText = happeningInText.Replace("[%days]", UtilityFunctions.GetTimeAndUnitStringFromTimeSpan(timeTillLive, false));
        text1Label.text = happeningInText;        
        text1Label.Commit();
        
        // Once the store is open, the countdown line is replaced by the shop prompt.
        text2Label.text = Language.Get ("TIMED_EVENT_SHOP_NOW");
        text2Label.Commit();
    }

    public void SetupForLiveToday(EventTask eventTask)
    {
        Debug.Log("TimedEventPopup showing for live today " + eventTask.eventName);
        Localiser.DoTextLocalisations(this.gameObject);

        SwapBackgroundSprite(eventTask);


        okButton.gameObject.SetActive (true);
        okButton.localPosition = new Vector3(227, okButton.localPosition.y, okButton.localPosition.z);
        storeButton.gameObject.SetActive(true);
        storeButton.localPosition = new Vector3(-6, okButton.localPosition.y, okButton.localPosition.z);
        getDressedButton.gameObject.SetActive(true);
        titleLabel.text = eventTask.GetInviteTitle();
        titleLabel.Commit();
        
        // When live, both lines are prompts and show no countdowns.
        text1Label.text = Language.Get ("TIMED_EVENT_PLAY_NOW");
        text1Label.Commit();
        
        text2Label.text = Language.Get ("TIMED_EVENT_SHOP_NOW");
        text2Label.Commit();
    }

    private void SwapBackgroundSprite(EventTask eventTask)
    {
        // Timed events use the VIP background and the special divider. Any other type gets the
        // regular background, its close sprite and the plain divider.
        if(eventTask.eventType == EventTask.EventTaskType.Timed)
        {
            backgroundSprite.gameObject.SetActive(false);
            backgroundCloseSprite.gameObject.SetActive(false);
            vipBackgroundSprite.gameObject.SetActive(true);
            dividerSprite.SetSprite("special_popup_button_line");
        }
        else
        {
            backgroundSprite.gameObject.SetActive(true);
            backgroundCloseSprite.gameObject.SetActive(true);
            vipBackgroundSprite.gameObject.SetActive(false);
            dividerSprite.SetSprite("popup_button_line");
        }

    }

    void Close()
    {
        MapScreenMgr.Instance.HideTimedEventPopup();
    }

    void Close_Btn()
    {
        Close();
    }
    
    void Ok_Btn()
    {
        Close();
    }
    
    void Store_Btn()
    {		
        // Hiding the popup first also schedules the manager's alarm check, and the street position
        // and shop visit are recorded before the store scene loads.
        MapScreenMgr.Instance.HideTimedEventPopup();
        PlayerModule.Instance().positionOnStreet = 28.14f;
        PlayerModule.Instance().UserVisitedShop(5);
        NavModule.Instance().GoToScene(NavModule.SceneType.Store);
    }
    
    void GetDressed_Btn()
    {
        MapScreenMgr.Instance.HideTimedEventPopup();
        NavModule.Instance().GoToScene(NavModule.SceneType.Wardrobe);
    }
}
