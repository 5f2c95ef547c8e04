using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Runs the timed catch game: spawns shoes on free belts, scores catches and misses, applies one
/// power-up at a time and ends the round when the clock runs out.
/// </summary>
public class ShoeCatcherManager : MonoBehaviour
{
    // Linked inspector objects
	public MiniGameHUD gameHUD;
    public GameObject shoePrefab;
    public GameObject scoreFloaterPrefab;
	public GameObject timeFloaterPrefab;
    public Transform basketHolder;
    public GameObject wideBasket;
    public GameObject normalBasket;
    public tk2dSprite wideBasketSprite;
    public tk2dSprite normalBasketSprite;
    public GameObject wideBasketFront;
    public GameObject normalBasketFront;
    public Material basketRegularMaterial;
    public Material basketRegularMaterialWide;
    public Material basketShinyMaterial;
    public Material basketShinyMaterialWide;
    public tk2dTextMesh scoreLabel;
	public Transform timerTrans;
    public Transform leftWall;
    public Transform rightWall;
    public Transform shoeHolder;
    public Transform scoreFloaterHolder;
    public Transform[] shoeSpawners;
    public tk2dAnimatedSprite[] beltAnimatedSprites;
	public float conveyorSpeed;
	public GameObject boxShoeGlareEffect;
	public GameObject boxPowerupGlareEffect;
	private bool boxShoeGlareEffectPlaying = false;
	private bool boxPowerupGlareEffectPlaying = false;
    
    // Available powerups at runtime
    public MiniGamePowerUp[] allPowerups;
    
    // Game settings from balancing
    public int gameDuration = GameBalancing.Instance().quickMiniGame ? 4 : GameBalancing.Instance().miniGameDuration; // Amount of time before game ends
	/// <summary>
	/// Added to the score as is, so the balancing value carries its own sign.
	/// </summary>
	private int missedShoeScore = GameBalancing.Instance().miniGameShoeMissedScore;          // Penalty for missing a shoe
	private int numberConveyors = 4;                                  // Number of concurrent conveyor pillar/belts on screen
    private int extraTimeAmount = GameBalancing.Instance().miniGameExtraTimePowerup;                   // Seconds added to remaining time
    
    // Game settings
	private bool controlsEnabled = false;                                  // Can the player currently move the basket
    
    // Game state
    private int score = 0;
    private int createShoeCount = 0;
    private int caughtShoeCount = 0;
    private int missedShoeCount = 0;
    private int caughtPowerUpCount = 0;
    private float timeRemaining = 0;
    private MiniGamePowerUp selectedPowerUp = null;
    private bool canMakePowerup = false;

    public static ShoeCatcherManager Instance { get; private set; }
    public bool gameRunning { get; private set; }
    /// <summary>
    /// Public for gamedata tracking.
    /// </summary>
    public bool inGame { get; private set; }		// Different to gameRunning: This is true when playing game, false when loading new wave. For counting games played.
	public MiniGamePowerUp activePowerUp { get; private set; } 		// Current powerup that's active if any. Public for gamedata tracking
	
	
	void Awake()
	{
        Instance = this;
        gameRunning = false;
		inGame = false;
		
		// Assigned in Awake, so this list replaces whatever the inspector holds for the public
		// array.
		allPowerups = new MiniGamePowerUp[4]{
			new MiniGamePowerUp(MiniGamePowerUp.PowerUpType.WideBox),
			new MiniGamePowerUp(MiniGamePowerUp.PowerUpType.SlowDown),
			new MiniGamePowerUp(MiniGamePowerUp.PowerUpType.BounceMultiplier),
			new MiniGamePowerUp(MiniGamePowerUp.PowerUpType.ExtraTime)
		};
		
		// Awake runs after serialized values load, so this overrides any inspector value for the
		// public field.
		gameDuration = GameBalancing.Instance().quickMiniGame ? 4 : GameBalancing.Instance().miniGameDuration;
    }
    
    void Start()
    {
        ScaleForDevice();
        
        // Prevent shoes from colliding with other shoes
        Physics.IgnoreLayerCollision (
            LayerMask.NameToLayer("MiniGameShoe"),
            LayerMask.NameToLayer("MiniGameShoe")
        );
		// Move walls to edge of view for wider views. Left wall needs to follow world x and right wall needs to follow screen width - world x
		Vector3 leftWallPos = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0));
		Vector3 tempLeft = leftWall.transform.position;
		leftWall.transform.position = new Vector3(leftWallPos.x, tempLeft.y, tempLeft.z);
		
		Vector3 rightWallPos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0));
		Vector3 tempRight = rightWall.transform.position;
		rightWall.transform.position = new Vector3(rightWallPos.x, tempRight.y, tempRight.z);
    }
    
    void Update()
    {
        // Scaling runs every frame, so any change in what ScaleUpWide returns takes effect
        // mid-game.
        ScaleForDevice();
        
        if (gameRunning)
        {
            // Time.deltaTime is scaled, so the SlowDown power-up also slows the clock. At
            // timeScale 0.5 a 3-second Invoke lasts 6 real seconds.
            timeRemaining -= Time.deltaTime;
            if (timeRemaining > 0)
            {
				gameHUD.UpdateTimeLabel(timeRemaining);
            }
            else
            {
				gameHUD.UpdateTimeLabel(0);
                // Cleared before GameOver is scheduled, so this branch runs only once per round.
                gameRunning = false;
				inGame = false;
                Invoke("GameOver", 0.1f);
            }
        }
    }
    
    private void ScaleForDevice()
    {
        float scale = ResolutionHelper.ScaleUpWide();
        transform.localScale = new Vector3(scale, scale, 1f);
    }
    
    public void Replay()
    {
		score = 0;
		caughtShoeCount = 0;
		missedShoeCount = 0;
		caughtPowerUpCount = 0;
		createShoeCount = 0;
		
		// Shoes appear at 0s, the belts and clock start at 1.5s, and a power-up shoe can first
		// spawn on the 1.5s tick because AllowPowerUp fires at 1.0s.
		gameDuration = GameBalancing.Instance().quickMiniGame ? 4 : GameBalancing.Instance().miniGameDuration;
		
		canMakePowerup = false;
		
		wideBasket.SetActive(false);
		normalBasket.SetActive(true);
		
		// Refreshes the label to 0. No bounce, because UpdateScore only bounces a nonzero score.
		UpdateScore(0);
        
        // Also clears the HUD power-up icon, even when nothing is active.
        StopPowerUp(); // Remove any remaining powerups
        
        // Set basket position and standard size
		basketHolder.localPosition = new Vector3(0, basketHolder.localPosition.y, basketHolder.localPosition.z);		
		
		// Timings
		float firstDelay = 1.5f;  // Time before adding shoes
		float addShoeInterval = 1.5f;
		float clockWaitTime = firstDelay;      // Time before clock starts
        float powerupWaitTime = 1.0f; // Time before first powerup available
        
        // Repeats until StopGame cancels it. A tick with every belt busy adds no shoe but still
        // counts in createShoeCount.
        InvokeRepeating("CreateShoe", 0, addShoeInterval);
        Invoke("StartConveyorBelts", clockWaitTime);
        Invoke("StartClock", clockWaitTime);
		Invoke("AllowPowerUp", powerupWaitTime);
		controlsEnabled = true;
		
		normalBasketFront.renderer.material = basketRegularMaterial;
		wideBasketFront.renderer.material = basketRegularMaterialWide;
    }
	
	public void StartClock()
	{
		timeRemaining = gameDuration;
		gameRunning = true;
		inGame = true;
	}
    
    public void SelectPowerUp(MiniGamePowerUp powerup)
	{
		selectedPowerUp = powerup;
	}
	
	public MiniGamePowerUp.PowerUpType GetActivePowerUpType()
	{
		if (activePowerUp == null) {
			return MiniGamePowerUp.PowerUpType.None;
		}
		return activePowerUp.type;
	}
    
    private void GameOver()
    {
        StopGame();
		// Integer ratio: 7 caught and 3 missed gives 2. No misses gives 1.
		int shoeCaughtMissedRatio = missedShoeCount != 0 ? caughtShoeCount / missedShoeCount : 1;
		// activePowerUp can still be set here, because StopGame cancels the pending StopPowerUp
		// without running it.
		gameHUD.ShowResultPopup(score, shoeCaughtMissedRatio, caughtPowerUpCount, activePowerUp);
    }
    
    public void StopGame()
    {
        gameRunning = false;
        // Undoes any running SlowDown, so the next round starts at normal speed.
        ChangeTimeScale(1.0f);
        CancelInvoke("CreateShoe");
        CancelInvoke("StopPowerUp");
        Invoke("StopConveyorBelts", 1.0f);
        
		// Remove all shoes from scene
		for(int i = shoeHolder.childCount; i > 0; i--) {
			GameObject shoe = shoeHolder.GetChild(i-1).gameObject;
			Destroy(shoe);
		}
		
		controlsEnabled = false;
		
		normalBasketFront.renderer.material = basketRegularMaterial;
		wideBasketFront.renderer.material = basketRegularMaterialWide;
    }
    
    private void UpdateScore(int scoreChange)
    {
        score = score + scoreChange;
        // No negative score
		if (score < 0)
			score = 0;
		
        scoreLabel.text = "" + score;
        scoreLabel.Commit();
		
		if (score != 0)
			BounceScoreLabel();
    }
    
    public void CreateShoe()
    {
        // Counted before the empty-belt check, so it counts attempts rather than spawned shoes.
        createShoeCount ++;
        
		// Count shoes on each conveyor
        int[] shoesOnConveyor = new int[numberConveyors];
        for (int i=0; i < numberConveyors; i++) {
            shoesOnConveyor[i] = 0;
        }
        
		// Check if a powerup is on screen. Only one can be on screen at a time
		bool powerupOnScreen = false;
        for (int i=0; i < shoeHolder.childCount; i++)
        {
            // Every child of shoeHolder must carry a Shoe component.
            Shoe shoe = shoeHolder.GetChild(i).gameObject.GetComponent<Shoe>();
			if (shoe.conveyorNum >= 0) {
				// Conveyor num of -1 means the shoe is not on the belt so is not counted (E.g. it has fallen off already.)
				shoesOnConveyor[shoe.conveyorNum] ++;
			}
            if (shoe.powerup != null) {
                powerupOnScreen = true;
            }
        }
		
		// Finds the last belt with no shoes on it
		int bestBelt = -1;
		// Scans all belts and keeps the highest-numbered empty one. With belts 0 and 2 empty, belt
		// 2 is used.
		for (int i=0; i < numberConveyors; i++)
        {
			if (shoesOnConveyor[i] == 0) {
				bestBelt = i;
			}
        }
        
		// No empty belt found so do not create shoe
		if (bestBelt < 0) {return;}
		
		// Create shoe with powerup if possible
		MiniGamePowerUp powerup = null;
        // Only one power-up shoe is on screen at a time, with at least 6 seconds between spawns.
        // The power-up is kept until the player selects another.
        if (selectedPowerUp != null && canMakePowerup && !powerupOnScreen) {
            // Add powerup
            powerup = selectedPowerUp;
            canMakePowerup = false;
            Invoke("AllowPowerUp", 6.0f);
        }
        
		// Create shoe
        GameObject shoeObj = Instantiate(shoePrefab) as GameObject;
        shoeObj.transform.parent = shoeHolder;
		shoeObj.transform.position = shoeSpawners[bestBelt].position;
		
		// Set random weight
		int massIndex = UnityEngine.Random.Range(0, GameBalancing.Instance().miniGameShoeMasses.Length);
		Shoe newShoe = shoeObj.GetComponent<Shoe>();
		newShoe.myRigidBody.mass = GameBalancing.Instance().miniGameShoeMasses[massIndex];
		newShoe.SetAsPowerup(powerup);
		// Must be a valid belt index, because CreateShoe uses it to index shoesOnConveyor.
		newShoe.conveyorNum = bestBelt;
		newShoe.moveSpeed = conveyorSpeed;
		if (bestBelt == 1 || bestBelt == 3) {
			// Make belts 1 and 3 (counting from 0) move right to left
			newShoe.moveSpeed *= -1;
		}
    }
    
    public void ShoeMissed(Shoe shoe)
    {
		// If it's a powerup you're not supposed to catch, so don't count it as missed, but just destroy it!
		if (shoe.powerup == null) {
			AudioController.Play("Missing a shoe sound");
			missedShoeCount++;

			// Subtract missed shoe penalty
			GameObject scoreFloaterObj = Instantiate(scoreFloaterPrefab) as GameObject;
			scoreFloaterObj.transform.parent = scoreFloaterHolder;
			scoreFloaterObj.transform.position = shoe.gameObject.transform.position;
			tk2dTextMesh floaterLabel = scoreFloaterObj.transform.FindChild("CoinLabel").gameObject.GetComponent<tk2dTextMesh>();
			floaterLabel.text = "" + missedShoeScore;
			floaterLabel.Commit();
			UpdateScore(missedShoeScore);
		}
		
        // Destroy shoe
        Destroy(shoe.gameObject);
    }
    
    public void ShoeCaught(Shoe shoe)
    {
		// Catching a shoe
		if (shoe.powerup == null) {
			
			// Skipped while the glare is still animating, so rapid catches don't restart its
			// scaling.
			if(!boxShoeGlareEffectPlaying) {
				StartCoroutine("PlayShoeCaughtEffect");
			}
			
			AudioController.Play("Catching a shoe sound");
						
			caughtShoeCount++;
			
			// Add shoe score
			GameObject scoreFloaterObj = Instantiate(scoreFloaterPrefab) as GameObject;
			scoreFloaterObj.transform.parent = scoreFloaterHolder;
			scoreFloaterObj.transform.position = shoe.gameObject.transform.position;
			tk2dTextMesh floaterLabel = scoreFloaterObj.transform.FindChild("CoinLabel").gameObject.GetComponent<tk2dTextMesh>();
			floaterLabel.text = "" + shoe.shoeScore;
			floaterLabel.Commit();
			UpdateScore(shoe.shoeScore);
		} else {
			// Catching a powerup
			if(!boxPowerupGlareEffectPlaying) {
				StartCoroutine("PlayPowerupCaughtEffect");
			}
			
			if (shoe.powerup.type == MiniGamePowerUp.PowerUpType.WideBox)
				AudioController.Play("Powerup box widens");
			else
				AudioController.Play("Catching a powerup");
	
			// Change music back to full speed as powerups ends on timer
			if (shoe.powerup.type == MiniGamePowerUp.PowerUpType.SlowDown)
				ChangeMusicFromFastToSlow();
			else if(AudioController.IsPlaying("mini_game_slow18"))
				AudioController.PlayMusic("mini_game");
			caughtPowerUpCount ++;
            if(shoe.powerup.type == MiniGamePowerUp.PowerUpType.ExtraTime) {
				GameObject timeFloaterObj = Instantiate(timeFloaterPrefab) as GameObject;
				timeFloaterObj.transform.parent = scoreFloaterHolder;
				Vector3 timerPos = timerTrans.position;
				// Placed at x 0, 100 units below the timer.
				timeFloaterObj.transform.position = new Vector3(0, timerPos.y-100, timerPos.z);
				tk2dTextMesh floaterLabel = timeFloaterObj.transform.FindChild("Label").gameObject.GetComponent<tk2dTextMesh>();
				floaterLabel.text = "+"+extraTimeAmount+"s";
				floaterLabel.Commit();
			}
				
			// Start powerup
			StartPowerup(shoe.powerup);
		}
		
        // Destroy shoe
        Destroy(shoe.gameObject);
    }
	
	private IEnumerator PlayShoeCaughtEffect() {
		boxShoeGlareEffectPlaying = true;
		yield return StartCoroutine(Easing.ScaleGameObject(boxShoeGlareEffect.transform, new Vector3(150, 400, 10), 0.5f, EasingForm.InOut, EasingType.Linear));	
		yield return StartCoroutine(Easing.ScaleGameObject(boxShoeGlareEffect.transform, new Vector3(0, 0, 10), 0.5f, EasingForm.InOut, EasingType.Linear));	
		boxShoeGlareEffectPlaying = false;
	}
	
	private IEnumerator PlayPowerupCaughtEffect() {
		boxPowerupGlareEffectPlaying = true;
		yield return StartCoroutine(Easing.ScaleGameObject(boxPowerupGlareEffect.transform, new Vector3(150, 400, 10), 0.5f, EasingForm.InOut, EasingType.Linear));	
		yield return StartCoroutine(Easing.ScaleGameObject(boxPowerupGlareEffect.transform, new Vector3(0, 0, 10), 0.5f, EasingForm.InOut, EasingType.Linear));	
		boxPowerupGlareEffectPlaying = false;
	}
	
	private void StartConveyorBelts() {
        foreach (tk2dAnimatedSprite belt in beltAnimatedSprites)
        {
            belt.Play();
        }
	}
	
	private void StopConveyorBelts() {
		foreach (tk2dAnimatedSprite belt in beltAnimatedSprites)
        {
            belt.Stop();
        }
	}
	
	private void OnDrag(DragGesture gesture) {
		if (!controlsEnabled)
			return;
		
        // Screen y starts at the bottom, so only drags in the lower 40% of the screen move the
        // basket, and only along x.
        if (gesture.Position.y < Screen.height*0.4f) {
            Vector3 mouseWorldPos = Camera.main.ScreenToWorldPoint(gesture.Position);
            basketHolder.position = new Vector3(mouseWorldPos.x, basketHolder.position.y, basketHolder.position.z);
        }
	}

	private void AllowPowerUp() {
		canMakePowerup = true;
	}
	
	private void StartPowerup(MiniGamePowerUp powerup) {
		
		// Stop previous powerup
		StopPowerUp();

        activePowerUp = powerup;
		
        // Powerup
        CancelInvoke("StopPowerUp");
		if (powerup.type == MiniGamePowerUp.PowerUpType.ExtraTime) {
            // Extra time powerup
			timeRemaining += extraTimeAmount;
			// Its time is already added. The short timer only clears the active state.
			Invoke("StopPowerUp", 1.0f);
			
		} else if (powerup.type == MiniGamePowerUp.PowerUpType.WideBox) {
			// Wide box powerup
			float wideSize = GameBalancing.Instance().miniGameWideBoxFactor;
            // The factor is measured against the normal basket. The wide basket is scaled by half
            // of it, so a factor of 3 sets its x scale to 1.5. Below 2 the normal basket is
            // stretched directly, so 1.5 gives 1.5.
            if (wideSize >= 2.0f)
            {
                normalBasket.gameObject.SetActive(false);
                wideBasket.gameObject.SetActive(true);
                Vector3 wideScale = wideBasket.transform.localScale;
                wideScale.x = wideSize/2f;
                wideBasket.transform.localScale = wideScale;
            }
            else
            {
            	wideBasket.gameObject.SetActive(false);
                normalBasket.gameObject.SetActive(true);
            	Vector3 wideScale = normalBasket.transform.localScale;
            	wideScale.x = wideSize;
            	normalBasket.transform.localScale = wideScale;
			}
            Invoke("StopPowerUp", 6.0f);
            
        } else if (powerup.type == MiniGamePowerUp.PowerUpType.SlowDown) {
            // Slow time powerup
            ChangeTimeScale(0.5f);
            Invoke("StopPowerUp", 3.0f);
            
        } else if (powerup.type == MiniGamePowerUp.PowerUpType.BounceMultiplier) {
            // Bounce score multiplier powerup
            Invoke("StopPowerUp", 6.0f);
        }
		
		// Make the board glow if the powerup is not ExtraTime (because that doesn't do anything with the board)
		if(powerup.type != MiniGamePowerUp.PowerUpType.ExtraTime) {
			normalBasketFront.renderer.material = basketShinyMaterial;
			wideBasketFront.renderer.material = basketShinyMaterialWide;
        }
	}
	
	private void StopPowerUp() {
        
        // Runs before the early return, so the HUD is cleared even with nothing active.
        gameHUD.ShowActivePowerUp(null);
        
		// Check if any remaining powerups and revert
		if (GetActivePowerUpType() == MiniGamePowerUp.PowerUpType.None) {
            return;
		}
	
		if (activePowerUp.type == MiniGamePowerUp.PowerUpType.WideBox) {
            wideBasket.gameObject.SetActive(false);
            normalBasket.gameObject.SetActive(true);
            Vector3 normalScale = normalBasket.transform.localScale;
            // Only the normal basket is reset. The wide basket is hidden, and the next WideBox
            // sets its scale again.
            normalScale.x = 1;
            normalBasket.transform.localScale = normalScale;
		} else if (activePowerUp.type == MiniGamePowerUp.PowerUpType.SlowDown) {
			ChangeTimeScale(1.0f);
			ChangeMusicFromSlowToFast();
		}
		
		normalBasketFront.renderer.material = basketRegularMaterial;
		wideBasketFront.renderer.material = basketRegularMaterialWide;
        
		activePowerUp = null;
	}

	private void BounceScoreLabel() {
		Hashtable options = new Hashtable();
		options.Add("x", 1.5f);
		options.Add("y", 1.5f);
		options.Add("time", 0.3f);
		options.Add("easeType", "linear");
		options.Add("isLocal", true);
		// Chains the shrink-back to 1 once the 0.3s grow ends.
		options.Add("onComplete", "FinishedScoreScale");
		options.Add("onCompleteTarget", gameObject);
		iTween.ScaleTo(scoreLabel.gameObject, options);
	}

	private void FinishedScoreScale() {
		Hashtable options = new Hashtable();
		options.Add("x", 1f);
		options.Add("y", 1f);
		options.Add("time", 0.3f);
		options.Add("easeType", "linear");
		options.Add("isLocal", true);
		iTween.ScaleTo(scoreLabel.gameObject, options);
	}

	private void ChangeMusicFromFastToSlow () {
		// Change music from full speed to the slowed down version of the same clip
		if(AudioController.IsPlaying("mini_game")) {
			float currentMusicPos = AudioController.GetCurrentMusic().audioTime;
			float slowDownPercent = 18;
			// The slow clip is 18% longer in time: 41s in the normal clip maps to 41 / 82 * 100 =
			// 50s in the slow one.
			float newPos = (currentMusicPos / (100-slowDownPercent)*100);
			Debug.Log ("Fast to slow: currentMusicPos: " + currentMusicPos + ", New pos: " + newPos);
			AudioController.PlayMusic("mini_game_slow18", 1, 0, newPos);
		}
	}

	private void ChangeMusicFromSlowToFast () {
		// Change music from the slowed down version to full speed of same clip
		if(AudioController.IsPlaying("mini_game_slow18")) {
			float currentMusicPos = AudioController.GetCurrentMusic().audioTime;
			float slowDownPercent = 18;
			// The inverse mapping: 50s in the slow clip maps to 50 * 0.82 = 41s.
			float newMusicPos = (currentMusicPos * ((100-slowDownPercent) / 100));
			Debug.Log ("From slow to fast: currentMusicPos: " + currentMusicPos + ", New music pos: " + newMusicPos);
			AudioController.PlayMusic("mini_game", 1, 0, newMusicPos);
		}
	}
	
	public static int CoinsFromScore(int score)
	{
		// Coins are paid 1:1 with score.
		return score;
	}
	
	public void ChangeTimeScale(float timescale)
	{
		Time.timeScale = timescale ;
		// Scales the physics step with time, so there are still 50 physics steps per real second.
		// At 0.5 the step becomes 0.01.
		Time.fixedDeltaTime = 0.02f * Time.timeScale;
	}
}
