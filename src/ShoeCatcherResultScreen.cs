/*
 * Drives the end-of-game result panel. It records the moving sprites' positions when enabled and
 * puts them back when disabled. SetupResultScreen places the gold boots and starts a chain of
 * coroutines: slide the score banner up, count the coin label from zero to the score, and drop in
 * the coin icon. Only when a powerup sprite name is given does it then slide in the powerup banner
 * and its icon. Each step waits for the one before it through yield return, and the last coin step
 * gives the coin icon's screen position to the HUD manager.
 */
using UnityEngine;
using System.Collections;

public class ShoeCatcherResultScreen : MonoBehaviour {
	
	// Height boot moves up when screen shows score banner only or score banner with powerup banner
	private const int scoreBannerMoveToPosY = -30;
	private const int scoreBannerWithPowerupMoveToPosY = 70;
	private const int powerupBannerMoveToPosY = -130;
	// Gold boot default pos when score banner only or with powerup banner
	private const int goldBootsPosY = 0;
	private const int goldBootsWithPowerupPosY = 130;
	
	public tk2dTextMesh resultScoreLabel;
	public tk2dTextMesh resultCoinsLabel;
	public tk2dSprite resultCoinsIcon;
	public ParticleSystem coinBurstParticleSystem;
	public tk2dSprite scoreBannerSprite;
	private Vector3 scoreBannerInitialPos;
	public tk2dSprite powerupBannerSprite;
	private Vector3 powerupBannerInitialPos;
	public tk2dSprite powerupIconSprite;
	public ParticleSystem powerupBurstParticleSystem;
	public tk2dSprite goldBootLeftSprite;
	public tk2dSprite goldBootRightSprite;
	private Vector3 goldBootLeftInitialPos;
	private Vector3 goldBootRightInitialPos;
	/// <summary>
	/// Set from the score in SetupResultScreen; it is both the final label value and the number of
	/// count-up steps.
	/// </summary>
	private int coinsReceived;
	
	
	void Start () {
	}
	
	/// <summary>
	/// Runs on every enable. Because OnDisable has put the sprites back, each capture reads the
	/// resting layout rather than a moved one.
	/// </summary>
	void OnEnable() {
		// Save the initial positions of all sprites that move when opening this screen, so they can be put back
		scoreBannerInitialPos = scoreBannerSprite.transform.localPosition;
		powerupBannerInitialPos = powerupBannerSprite.transform.localPosition;
		goldBootLeftInitialPos = goldBootLeftSprite.transform.localPosition;
		goldBootRightInitialPos = goldBootRightSprite.transform.localPosition;
		resultCoinsIcon.renderer.enabled = false;
		powerupIconSprite.renderer.enabled = false;
	}
	
	void OnDisable() {
		// Reset all sprite positions so it looks good again when it's opened again (prevents animation issue where they were on the moved position when opening again)
		scoreBannerSprite.transform.localPosition = scoreBannerInitialPos;
		powerupBannerSprite.transform.localPosition = powerupBannerInitialPos;
		goldBootLeftSprite.transform.localPosition = goldBootLeftInitialPos;
		goldBootRightSprite.transform.localPosition = goldBootRightInitialPos;
		resultCoinsIcon.renderer.enabled = false;
		powerupIconSprite.renderer.enabled = false;
	}
	
	public void Relocalise() {
		Localiser.DoTextLocalisations(gameObject);
		resultScoreLabel.text = Language.Get("MG_SCORE") + ": ";
		resultScoreLabel.Commit();
	}
	
	/// <summary>
	/// A null powerupSpriteName means no powerup banner; otherwise it names the sprite the powerup
	/// icon shows.
	/// </summary>
	public void SetupResultScreen(int score, string powerupSpriteName) {
		Localiser.DoTextLocalisations(gameObject);
		
		coinsReceived = score;
		
		resultScoreLabel.text = Language.Get("MG_SCORE") + ": ";
		resultScoreLabel.Commit();
		
		resultCoinsLabel.text = "0";
		resultCoinsLabel.Commit();
		
		if (powerupSpriteName != null) {
			// Move gold boots up a bit and move banner up to create space for powerup banner
			PositionGoldBoots(goldBootsWithPowerupPosY);
			powerupIconSprite.SetSprite(powerupSpriteName);
			StartCoroutine(MoveUpScoreBanner(scoreBannerWithPowerupMoveToPosY, true));
		} else {
			PositionGoldBoots(goldBootsPosY);
			StartCoroutine(MoveUpScoreBanner(scoreBannerMoveToPosY, false));
		}
	}
	
	private void PositionGoldBoots(float newPosY) {
		goldBootLeftSprite.transform.localPosition = new Vector3 (goldBootLeftInitialPos.x, newPosY, goldBootLeftInitialPos.z);
		goldBootRightSprite.transform.localPosition = new Vector3 (goldBootRightInitialPos.x, newPosY, goldBootRightInitialPos.z);
	}
	
	/// <summary>
	/// The powerup banner starts only after the whole coin sequence has finished, and it is not
	/// awaited.
	/// </summary>
	private IEnumerator MoveUpScoreBanner(float newPosY, bool unlockedPowerup) {
		yield return StartCoroutine(Easing.MoveObject(scoreBannerSprite.transform, new Vector3(scoreBannerInitialPos.x, newPosY, scoreBannerInitialPos.z), 0.5f));	
		yield return StartCoroutine(IncreaseCoinCounter());
		if(unlockedPowerup) {
			StartCoroutine(MoveUpPowerupBanner());
		}
	}
	
	private IEnumerator IncreaseCoinCounter() {
		resultCoinsLabel.text = "0";
		resultCoinsLabel.Commit();
		
		yield return new WaitForSeconds(0.3f);
		float countUpDuration = 0.1f;
		// The count-up is spread over 0.1 seconds in total. For example, a score of 50 gives 0.002
		// s per step, but each WaitForSeconds lasts at least one frame, so larger scores take
		// longer. A score of 0 skips the loop, so the infinite step from dividing by zero is never
		// waited on.
		float eachCoinDuration = countUpDuration / coinsReceived;
		
		Debug.Log ("eachCoinDuration: " + eachCoinDuration);
		for(int i = 0; i<coinsReceived; i++) {
			resultCoinsLabel.text = "" + (i+1);
			resultCoinsLabel.Commit();
			yield return new WaitForSeconds(eachCoinDuration);
		}
		
		yield return StartCoroutine(ScaleInCoin());
		
		yield return StartCoroutine(Easing.ScaleGameObject(resultCoinsLabel.transform, new Vector3(1.5f, 1.5f, 1.5f), 0.5f, EasingForm.InOut, EasingType.Linear));	
		AudioController.Play("Coin sound");
		yield return StartCoroutine(Easing.ScaleGameObject(resultCoinsLabel.transform, new Vector3(1f, 1f, 1f), 0.5f, EasingForm.InOut, EasingType.Linear));	
		
		// Set up positions for animated collection
		WorldModule.Instance().currentHUDManager.animatedMoneyStartScreenPos = Camera.main.WorldToScreenPoint(resultCoinsIcon.transform.position);
	}
	
	private IEnumerator ScaleInCoin() {
		
		// The icon is enabled at 1500 and shrunk to 400 over 0.15 s to give a slam-in, then the
		// burst plays where it lands.
		resultCoinsIcon.scale = new Vector3(1500, 1500, 400);
		resultCoinsIcon.renderer.enabled = true;
		yield return StartCoroutine(Easing.ScaleObject(resultCoinsIcon, new Vector3(400, 400, 400), 0.15f, EasingForm.InOut, EasingType.Linear));	
		coinBurstParticleSystem.Play();
	}
	
	private IEnumerator MoveUpPowerupBanner() {
		yield return StartCoroutine(Easing.MoveObject(powerupBannerSprite.transform, new Vector3(powerupBannerInitialPos.x, powerupBannerMoveToPosY, powerupBannerInitialPos.z), 0.5f));	
		StartCoroutine(ScaleInPowerupIcon());
	}
	
	private IEnumerator ScaleInPowerupIcon() {
		// After a 0.3 s pause the icon does the same shrink-in as the coin, followed by the
		// powerup sound and burst.
		yield return new WaitForSeconds(0.3f);
		
		powerupIconSprite.scale = new Vector3(1500, 1500, 400);
		powerupIconSprite.renderer.enabled = true;
		yield return StartCoroutine(Easing.ScaleObject(powerupIconSprite, new Vector3(400, 400, 400), 0.15f, EasingForm.InOut, EasingType.Linear));	
		AudioController.Play("Catching a powerup");
		powerupBurstParticleSystem.Play();
	}
}
