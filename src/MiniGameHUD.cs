/*
 * Runs the shoe-catcher minigame's screen flow: the intro popup, then the power-up selection popup
 * when at least one power-up is unlocked, then gameplay, then the result popup, showing one popup
 * at a time and toggling the basket, timer and conveyors. Gameplay is started and stopped through
 * ShoeCatcherManager, which can reach this HUD through the static Instance to update the clock,
 * score and active power-up icon. How many power-ups are offered depends only on PlayerModule's
 * played-game count. Buttons reach the private *_Btn methods by name, and the score from the
 * result popup waits in coinsReceived until a result button awards it once.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

// This class manages the hud above the minigame.
// It has 3 popups, intro, selectPowerup and result.
public class MiniGameHUD : MonoBehaviour {
        
    public tk2dTextMesh clockLabel;
    public tk2dTextMesh scoreLabel;
    public tk2dSprite activePowerupIcon;
    public GameObject powerUpIconPrefab;

    public Transform factoryPlane;
    public Transform basketTrans;
    public Transform timerTrans;
    public Transform conveyorsTrans;

    public GameObject introPopup;
    public tk2dTextMesh introScoreLabel;
    public tk2dTextMesh introScoreAmountLabel;
    public ShoeCatcherResultScreen resultPopup;

    public GameObject selectPowerPopup;
    public GameObject powerupButtonPrefab;
    public Transform selectPowerUpsHolder;

    public GameObject tutorialSwipePrefab;

    private int coinsReceived;
    private bool coinsGiven;

    public static MiniGameHUD Instance { get; private set; }

    private const int playsPerPowerup = 5;

    void Awake() {
        Instance = this;
        NavModule.Instance().currentScene = NavModule.SceneType.ShoeCatcher;
    }

    // Use this for initialization
    void Start () {
        // Localises all text under the HUD before the intro reads its own strings.
        Localiser.DoTextLocalisations(gameObject);
        ShowIntro();
    }
	
    // Some gameobject will initialise before this class and try to get the localised text
    // before we actually have it. This function will be called one frame after we have
    public void Relocalise()
    {
        // Only popups that are currently visible are refreshed. The selection popup is fully
        // rebuilt because its button labels come from each power-up's description.
        if (introPopup.activeInHierarchy)
        {
            Localiser.DoTextLocalisations(introPopup.gameObject);
            introScoreLabel.text = Language.Get("MG_HIGH_SCORE") + ":";
            introScoreLabel.Commit();
        }

        if (selectPowerPopup.activeInHierarchy)
        {
            ShowSelectPowerPopup();
        }

        if (resultPopup.gameObject.activeInHierarchy)
        {
            resultPopup.Relocalise();
        }
    }
    
    /// <summary>
    /// Every Show method starts here, so at most one popup is visible afterwards.
    /// </summary>
    private void HideAllPopups()
    {
        introPopup.SetActive(false);
        selectPowerPopup.SetActive(false);
        resultPopup.gameObject.SetActive(false);
    }
    
    /// <summary>
    /// The gameplay objects are hidden so that only the popup and the high score show before play
    /// starts. The same path runs when the player backs out of a game.
    /// </summary>
    private void ShowIntro()
    {
        HideAllPopups();
        introPopup.SetActive(true);
        
        timerTrans.gameObject.SetActive(false);
        basketTrans.gameObject.SetActive(false);
        conveyorsTrans.gameObject.SetActive(false);

        introScoreLabel.text                                                               = Language.Get("MG_HIGH_SCORE") + ":";
        introScoreLabel.Commit();

        introScoreAmountLabel.text = string.Empty + PlayerModule.Instance().miniGameHighScore;
        introScoreAmountLabel.Commit();
    }
    
    /// <summary>
    /// Builds one button per unlocked power-up, taken from the front of
    /// ShoeCatcherManager.allPowerups in index order. Each button is wired to call back into this
    /// HUD by method name.
    /// </summary>
    public void ShowSelectPowerPopup()
    {
        HideAllPopups();
        selectPowerPopup.SetActive(true);

        // First destroy all buttons
        Localiser.DoTextLocalisations(selectPowerPopup.gameObject);
        // The loop counts down because DestroyImmediate removes each child at once and shifts the
        // indices. Taking the last child each time keeps GetChild(i - 1) valid.
        for (int i = selectPowerUpsHolder.childCount; i > 0; --i) {
            GameObject toDestroy = selectPowerUpsHolder.GetChild (i - 1).gameObject;
            DestroyImmediate (toDestroy);
        }
        int poweupsUnlocked = PowerUpsUnlocked();
        for(int i=0; i < poweupsUnlocked; i++)
        {
            MiniGamePowerUp powerup = ShoeCatcherManager.Instance.allPowerups[i];
            powerup.Relocalise();

            GameObject newObject    = Instantiate(powerupButtonPrefab) as GameObject;
            newObject.transform.parent = selectPowerUpsHolder;
            // Spreads the buttons around the holder's centre, using 250 as the spread value and
            // the button count to place each one.
            float myX               = UtilityFunctions.GetSpreadXPositionFromCentre(250, i, poweupsUnlocked, 0);
            newObject.transform.localPosition = new Vector3(myX, 0, -1);
            newObject.transform.localScale    = new Vector3(1, 1, 1);

            tk2dUIItem btn = newObject.transform.FindChild("Button").gameObject.GetComponent<tk2dUIItem>();        
            btn.sendMessageTarget = gameObject;
            // Builds a name such as "SelectPowerUp2_Btn". Only handlers for indices 0 to 3 exist,
            // which matches the highest count of 4 that PowerUpsUnlocked returns.
            btn.SendMessageOnClickMethodName = "SelectPowerUp" + i + "_Btn";
            tk2dSprite buttonSprite = btn.transform.FindChild("UpButton").GetComponent<tk2dSprite>();
            buttonSprite.SetSprite(powerup.spriteName);

            tk2dTextMesh newLabel = newObject.transform.FindChild("Text").gameObject.GetComponent<tk2dTextMesh>();
            newLabel.text = powerup.description;
            newLabel.Commit();
        }
    }

    /// <summary>
    /// Reports the finished game, works out whether a power-up was just unlocked, and shows the
    /// result screen. A null activePowerUp is reported as PowerUpType.None.
    /// </summary>
    public void ShowResultPopup(int score, int shoeCaughtMissedRatio, int caughtPowerUpCount, MiniGamePowerUp activePowerUp)
    {
        // The score is stored as coins but not yet awarded. Clearing coinsGiven lets the next
        // result button award it exactly once.
        coinsReceived   = score;
        coinsGiven      = false;

        // Pause game music, play the music for the result screen
        // that music has a queue that is 2.5s long
        AudioController.PauseMusic(0.5f);
        AudioController.Play("level_complete");

        // The game music resumes only after the full jingle has played, so the coroutine waits for
        // the jingle's length.
        float audioTime = AudioHelper.GetAudioItemDuration("level_complete");
        StartCoroutine(UnpauseMusic(audioTime));

        if(activePowerUp != null)
        {
            PlayerModule.Instance().UserFinishedMiniGame(score, shoeCaughtMissedRatio, caughtPowerUpCount, (int)activePowerUp.type);
        }else{
            PlayerModule.Instance().UserFinishedMiniGame(score, shoeCaughtMissedRatio, caughtPowerUpCount, (int)MiniGamePowerUp.PowerUpType.None);
        }
        
        // This check runs after UserFinishedMiniGame, so it sees whatever played count
        // PlayerModule holds after that call.
        bool newPowerUpUnlocked      = NewPowerUpUnlocked();
        string spriteName            = null;
        
        if(newPowerUpUnlocked)
        {
            int poweupsUnlocked = PowerUpsUnlocked();
            // The newest unlock is the last one in the unlocked range. For example, with 3
            // unlocked, allPowerups[2] supplies the sprite. spriteName stays null when nothing new
            // was unlocked.
            spriteName       = ShoeCatcherManager.Instance.allPowerups[poweupsUnlocked-1].spriteName;
        }
        
        resultPopup.gameObject.SetActive(true);
        resultPopup.SetupResultScreen(score, spriteName);

        basketTrans.gameObject.SetActive(false);
        timerTrans.gameObject.SetActive(false);
        conveyorsTrans.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shared entry point for the intro, replay and unlock buttons. The selection popup is skipped
    /// when no power-up is unlocked.
    /// </summary>
    private void PrePlay()
    {
        HideAllPopups();
        if(PowerUpsUnlocked() > 0)
        {
            ShowSelectPowerPopup();
        }else{
            // Initialize the game stuff, first get the stats of the player and hide all previous stuff
            StartGameWithPowerup(null);
        }
    }
    
    /// <summary>
    /// The power-up is passed to ShoeCatcherManager before Replay, so the new round starts with it.
    /// A null power-up starts a round without one.
    /// </summary>
    private void StartGameWithPowerup(MiniGamePowerUp powerup)
    {
        // play the music for the game if it's not the current music
        if (!AudioController.IsPlaying("mini_game"))
        {
            AudioController.PlayMusic("mini_game");
        }

        basketTrans.gameObject.SetActive(true);
        timerTrans.gameObject.SetActive(true);
        conveyorsTrans.gameObject.SetActive(true);

        PlayerModule.Instance().UserStartsMiniGame();
        
        // Update UI to match eb default values and start the gameloop
        UpdateTimeLabel(ShoeCatcherManager.Instance.gameDuration);
        // Sets the power-up for the coming round. The clock label has just been reset to the full
        // game duration.
        ShoeCatcherManager.Instance.SelectPowerUp(powerup);
        
        HideAllPopups();
        ShoeCatcherManager.Instance.Replay();
            
        // Add swipe tutorial if player is just finishing it's 1 game
        if(PlayerModule.Instance().miniGamePlayedCount == 0)
        {
            // The two swipe hands appear only while the played count is zero. They are parented to
            // the basket so they follow it, one on each side at x = -90 and x = 90.
            GameObject leftHand             = Instantiate(tutorialSwipePrefab) as GameObject;
            leftHand.transform.parent       = basketTrans;
            leftHand.transform.localPosition = new Vector3(-90, 0, -120);
            TutorialSwipe leftSwipe         = leftHand.GetComponent<TutorialSwipe>();
            leftSwipe.StartSwiping(0, 3);  // note, this hand thing doesn't actually do anything to the gameplay, it's just a visual reminder

            GameObject rightHand            = Instantiate(tutorialSwipePrefab) as GameObject;
            rightHand.transform.parent      = basketTrans;
            rightHand.transform.localPosition = new Vector3(90, 0, -120);
            TutorialSwipe rightSwipe        = rightHand.GetComponent<TutorialSwipe>();
            rightSwipe.StartSwiping(1, 3);
        }
    }
    
    /// <summary>
    /// The cast drops fractions, so 59.7 seconds shows as 59 seconds.
    /// </summary>
    public void UpdateTimeLabel(float time)
    {
        clockLabel.text = UtilityFunctions.GetTimeColonStringFromSeconds((int)time, false);
        clockLabel.Commit();
    }
    
    public void UpdateScoreLabel(int score)
    {
        scoreLabel.text = string.Empty + score;
        scoreLabel.Commit();
    }
    
    /// <summary>
    /// A null power-up hides the icon. Otherwise the icon uses the power-up's sprite.
    /// </summary>
    public void ShowActivePowerUp(MiniGamePowerUp powerup)
    {
        if(powerup == null)
        {
            activePowerupIcon.gameObject.SetActive(false);
            return;
        }
        activePowerupIcon.gameObject.SetActive(true);
        activePowerupIcon.SetSprite(powerup.spriteName);
    }

    /// <summary>
    /// One power-up unlocks after the first game, and another after each further 5 games, capped at
    /// 4. The thresholds are 1, 6, 11 and 16 plays. For example, a played count of 7 gives 2 and a
    /// count of 0 gives 0.
    /// </summary>
    public int PowerUpsUnlocked()
    {
        if(PlayerModule.Instance().miniGamePlayedCount >= 3 * playsPerPowerup + 1)
        {
            return 4;
        }else if(PlayerModule.Instance().miniGamePlayedCount >= 2 * playsPerPowerup + 1)
        {
            return 3;
        }else if(PlayerModule.Instance().miniGamePlayedCount >= 1 * playsPerPowerup + 1)
        {
            return 2;
        }else if(PlayerModule.Instance().miniGamePlayedCount >= 1)
        {
            return 1;
        }
        return 0;
    }
        
    /// <summary>
    /// True only when the played count equals one of the thresholds in PowerUpsUnlocked: 1, 6, 11
    /// or 16. That is the exact count at which a new power-up becomes available.
    /// </summary>
    public bool NewPowerUpUnlocked()
    {
        if(PlayerModule.Instance().miniGamePlayedCount == 3 * playsPerPowerup + 1)
        {
            return true;
        }else if(PlayerModule.Instance().miniGamePlayedCount == 2 * playsPerPowerup + 1)
        {
            return true;
        }else if(PlayerModule.Instance().miniGamePlayedCount == 1 * playsPerPowerup + 1)
        {
            return true;
        }else if(PlayerModule.Instance().miniGamePlayedCount == 1)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Waits for the delay, then fades the paused music back in over 0.5 seconds.
    /// </summary>
    IEnumerator UnpauseMusic(float delay)
    {
        yield return new WaitForSeconds(delay);
        AudioController.UnpauseMusic(0.5f);
        
        if (AudioController.IsPlaying("mini_game_slow18")) {
            // why not set the speed here? because the setting of the speed doesn't work if you start a new audio object. It needs to run a frame or two first.
            float currentMusicPos = (float)AudioController.GetCurrentMusic ().audioObjectTime;
            Debug.Log("Playing mini_game_slow18, stopping. currentMusicPos: " + currentMusicPos);
            float tempoDifference = 18f;
            // Maps the position in the slowed track onto the normal-tempo track. For example, 50
            // seconds into mini_game_slow18 becomes 50 × 82 / 100 = 41 seconds into mini_game.
            float newMusicPos = currentMusicPos * (100.0f - tempoDifference) / 100.0f;
            AudioController.PlayMusic("mini_game", 1, 0, newMusicPos);
        }
    }

    #region UI Callbacks ////////////////////////////////////
    /// <summary>
    /// UI Callbacks are functions called from the inspector that respond to Unity UI like button clicks
    /// They all end in _Btn and must be private.
    /// </summary>
    #region InGame //////////////////////////////////////////

    private void InGameBack_Btn()
    {
        // Stops the running round first, so nothing is left running behind the intro popup.
        ShoeCatcherManager.Instance.StopGame();
        ShowIntro();
    }
    #endregion

    #region IntroPopup //////////////////////////////////////

    /// <summary>
    /// Starts the path that leads to selection or straight into play.
    /// </summary>
    void IntroPlay_Btn()
    {
        PrePlay();
    }
    #endregion

    #region SelectPowerUPPopup ///////////////////////////////

    /// <summary>
    /// The four selection handlers map button index i to allPowerups[i]. Their names must match the
    /// strings built in ShowSelectPowerPopup.
    /// </summary>
    void SelectPowerUp0_Btn()
    {
        StartGameWithPowerup(ShoeCatcherManager.Instance.allPowerups[0]);
    }

    void SelectPowerUp1_Btn()
    {
        StartGameWithPowerup(ShoeCatcherManager.Instance.allPowerups[1]);
    }

    void SelectPowerUp2_Btn()
    {
        StartGameWithPowerup(ShoeCatcherManager.Instance.allPowerups[2]);
    }

    void SelectPowerUp3_Btn()
    {
        StartGameWithPowerup(ShoeCatcherManager.Instance.allPowerups[3]);
    }
        
    #endregion

    #region MinigameResult ///////////////////////////////////
    /// <summary>
    /// The coinsGiven guard makes extra taps during the coin animation do nothing, so the score is
    /// awarded once. Leaving the scene is delayed by the HUD manager's coin animation time.
    /// </summary>
    void ResultFinish_Btn()
    {
        if(coinsGiven == true)
        {
            return;
        }
        coinsGiven = true;
        PlayerModule.Instance().UserGotMiniGameScore(coinsReceived);
        // Invoke finds the method by its string name, so renaming ResultFinish_Btn_Continue breaks
        // this call.
        Invoke("ResultFinish_Btn_Continue", WorldModule.Instance().currentHUDManager.diamondCoinAnimationTime);
    }
    
    /// <summary>
    /// Hides the result screen and returns to the map. An interstitial ad is requested only for
    /// players without an in-app purchase, and only when a FrameworkRunner exists.
    /// </summary>
    void ResultFinish_Btn_Continue()
    {
        resultPopup.gameObject.SetActive(false);
        NavModule.Instance().GoToScene(NavModule.SceneType.Map);

        // Only show interstial ads if player hasn't bought an IAP yet.
        // Check for null because sometimes the framework runner doesn't exist? (ShoeCatcher Android scene)
        if (!PlayerModule.Instance().HasMadeIAP() && FrameworkRunner.Instance != null)
        {
            FrameworkRunner.Instance.RequestInterstitalAd();
        }
    }

    /// <summary>
    /// Uses the same single-award guard as ResultFinish_Btn, then replays through PrePlay once the
    /// coin animation time has passed.
    /// </summary>
    void ResultReplay_Btn()
    {
        if(coinsGiven == true)
        {
            return;
        }
        coinsGiven = true;
        PlayerModule.Instance().UserGotMiniGameScore(coinsReceived);
        Invoke("ResultReplay_Btn_Continue", WorldModule.Instance().currentHUDManager.diamondCoinAnimationTime);
    }
    
    void ResultReplay_Btn_Continue()
    {
        PrePlay();
    }
    #endregion

    #region UnlockPopup //////////////////////////////////////
    /// <summary>
    /// Goes through PrePlay, so a freshly unlocked power-up is offered at once.
    /// </summary>
    void UnlockOk_Btn()
    {
        PrePlay();
    }
    #endregion
    #endregion ////////////////////////////////////////////
    
}
