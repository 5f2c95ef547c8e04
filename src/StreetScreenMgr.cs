/*
 * Runs the street screen. It keeps the edge arrow colliders at the screen sides, opens and closes
 * the locked, unlocked and afford popups, and sends taps on open shops to the store scene. Popups
 * reach its methods through SendMessageUpwards. Each open or close also sets the HUD manager's
 * popup flag, which ShopExterior checks before acting on a shop tap. A repeating one-second check
 * shows the swipe hint after a set number of ticks.
 */
using UnityEngine;

public class StreetScreenMgr : MonoBehaviour
{
	public static StreetScreenMgr Instance { get; private set; }
	
	public StreetDraggerMenu	streetDraggerMenu;
	public LockedStorePopup		lockedStorePopup;
	public UnlockedStorePopup	unlockedStorePopup;
	public AffordPopup			affordPopup;

	public Camera				hudViewCamera;
	public GameObject			leftArrowCollider;
	public GameObject			rightArrowCollider;
	
	public TutorialSwipe		leftTutorialSwipe;
	public TutorialSwipe		rightTutorialSwipe;
	
	public TutorialArrow		tutorialArrow;
	
	/// <summary>
	/// Counts one-second ticks since the swipe hint last showed or the check started.
	/// </summary>
	private int					ticksSinceShowedTutorialSwipe;

	private void Awake()
	{
		Instance = this;
		
		NavModule.Instance().currentScene = NavModule.SceneType.Street;
		
		tutorialArrow.gameObject.SetActive(false);
	}

	private void Start()
	{
		PositionForScreen();
		
		Localiser.DoTextLocalisations(gameObject);
		
		affordPopup.gameObject.SetActive(false);
		lockedStorePopup.gameObject.SetActive(false);
		unlockedStorePopup.gameObject.SetActive(false);
		
		ticksSinceShowedTutorialSwipe = 0;

		StartCheckNeedTutorialSwipe();

		if( FrameworkRunner.Instance != null )
		{
			FrameworkRunner.Instance.TrackEvent("LoadingTimeStreet", true );
		}
	}
	
	private void Update()
	{
		PositionForScreen();
	}
	
	public void PositionForScreen()
	{
		Camera targetCamera;
		
		if( hudViewCamera != null )
		{
			targetCamera = hudViewCamera;
		}
		else
		{
			targetCamera = Camera.main;
		}
		
		// The arrows sit at 3% and 97% of the screen width at mid-height, for example x 24 and x
		// 776 on an 800-pixel-wide screen, and each keeps its own z.
		Vector2 leftPos = targetCamera.ScreenToWorldPoint( new Vector3( Screen.width * 0.03f, Screen.height * 0.5f ) );
		leftArrowCollider.transform.position = new Vector3( leftPos.x, leftPos.y, leftArrowCollider.transform.position.z);
		
		Vector2 rightPos = targetCamera.ScreenToWorldPoint( new Vector3( Screen.width * 0.97f, Screen.height * 0.5f ) );
		rightArrowCollider.transform.position = new Vector3( rightPos.x, rightPos.y, rightArrowCollider.transform.position.z);
	
	}
	
	public void ShowLockedPopup(Shop shop)
	{
		// The popup flag is set on open and cleared on close, so shop taps are ignored while a
		// popup is up.
		WorldModule.Instance().currentHUDManager.SetIsShowingPopup(true, lockedStorePopup.gameObject);
		lockedStorePopup.gameObject.SetActive(true);
		lockedStorePopup.SetupForShop(shop);
	}
	
	public void CloseLockedPopup()
	{
		WorldModule.Instance().currentHUDManager.SetIsShowingPopup(false);
		lockedStorePopup.gameObject.SetActive(false);
	}
	
	public void ShopUnlockedPopup(Shop shop)
	{
		WorldModule.Instance().currentHUDManager.SetIsShowingPopup(true, unlockedStorePopup.gameObject);
		lockedStorePopup.gameObject.SetActive(false);
		unlockedStorePopup.gameObject.SetActive(true);
		unlockedStorePopup.SetupForShop(shop);
	}
	
	public void CloseUnlockedPopup(Shop shop)
	{
		WorldModule.Instance().currentHUDManager.SetIsShowingPopup(false);
		unlockedStorePopup.gameObject.SetActive(false);
	}
	
	public void ShowAffordPopup()
	{
		WorldModule.Instance().currentHUDManager.SetIsShowingPopup(true, affordPopup.gameObject);
		// The locked popup is hidden here, so the afford popup replaces it instead of stacking on
		// it.
		lockedStorePopup.gameObject.SetActive(false);
		affordPopup.gameObject.SetActive(true);
		affordPopup.Setup();
	}
	
	public void CloseAffordPopup()
	{
		WorldModule.Instance().currentHUDManager.SetIsShowingPopup(false);
		affordPopup.gameObject.SetActive(false);
	}

	public	void	TryToGoToShop(Shop shop)
	{
		Debug.Log("Trying to enter shop: " + shop.shopName + " locked? " + shop.locked);

		if(shop.locked)
		{
			AudioController.Play( "Store closed click" );
			ShowLockedPopup(shop);
		}
		else
		{
			AudioController.Play( "Store open click" );
			GoToShop(shop);
		}
	}

	public void	GoToShop(Shop shop)
	{
		// Entering the tutorial shop during either street highlight stage completes that tutorial
		// step before the scene changes.
		if(TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Events_Street_StoreHighlight
		|| TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Starting_Street_BohoHighlight)
		{
			if(TutorialModule.Instance().GetShopOfTutorialItem() == shop)
			{
				TutorialModule.Instance().TutorialActionCompleted();
			}
		}
		
		// Marking the visit stops that shop's unlock particles the next time its exterior updates,
		// since they play only for unvisited shops.
		PlayerModule.Instance().UserVisitedShop(shop);
		
		NavModule.Instance().GoToScene( NavModule.SceneType.Store );
	}
	
	public void	StartCheckNeedTutorialSwipe()
	{
		// Cancelling first keeps a single repeating check running. The first tick comes after one
		// second.
		CancelInvoke("CheckNeedTutorialSwipe");
	
		InvokeRepeating ("CheckNeedTutorialSwipe", 1, 1);
	}
	
	private void CheckNeedTutorialSwipe()
	{
		ticksSinceShowedTutorialSwipe++;
		
		// With a balancing value of 5, the hint shows on the sixth tick, and then the count
		// restarts.
		if(ticksSinceShowedTutorialSwipe > GameBalancing.Instance().ticksBeforeTutorialSwipe)
		{
			ticksSinceShowedTutorialSwipe = 0;
			
			ShowTutorialSwipe();
		}
	}
	
	private	void ShowTutorialSwipe()
	{
		leftTutorialSwipe.StartSwiping(0, 3);
		rightTutorialSwipe.StartSwiping(1, 3);
	}
	
	/// <summary>
	/// Stops the repeating check; StartCheckNeedTutorialSwipe must be called again to resume it.
	/// </summary>
	public void CancelTutorialSwipe()
	{
		ticksSinceShowedTutorialSwipe = 0;
		CancelInvoke("CheckNeedTutorialSwipe");
	}
	
	public void StartTutorialArrow(GameObject trackerObject)
	{
		Debug.Log("Starting tutorial arrow " + TutorialModule.Instance().currentTutorialStage);
		tutorialArrow.gameObject.SetActive(true);
		tutorialArrow.StartTrackingObject(trackerObject);
	}
	
	public void StopTutorialArrow()
	{
		tutorialArrow.StopTracking();

		tutorialArrow.gameObject.SetActive(false);
	}
}
