/*
 * Runs the event scene. Start loads the visiting event's backdrop and avatar placement, then uses
 * timed Invoke calls to play a sparkle trail along a bezier path, stop the swaying particles and,
 * at 3.5 s, let ScreenshotTaker begin framing. Update sways one particle system side to side and
 * moves the trail along its path. A captured photo returns through SavePhoto, which opens
 * EventCompletePopup, and RetakePhoto closes it again. The static Instance, givenCoins and
 * previousLaundryItems carry state the popup reads and writes across retakes.
 */
using System.Collections;
using UnityEngine;

public class EventDisplay : MonoBehaviour
{
  /// <summary>
  /// Set in Awake, so other components can use it from their Start onward; whichever EventDisplay
  /// wakes last is the one kept.
  /// </summary>
  public static EventDisplay Instance { get; private set; }
  public bool isRetake { get; private set; }
  /// <summary>
  /// Sway speed in local units per second and the half-width of the sway; at 60 fps each frame
  /// moves about 3.7 units.
  /// </summary>
  private const float particleSpeed = 220f;
  private const float particleXLimit = 50f;

  public GameObject backdropPlane;
  public ParticleSystem particles;

  public ScreenshotTaker screenshotTaker;
  public EventCompletePopup eventCompletePopup;

  public Transform avatarTrans;
  public Transform backdropHolder;
  public Transform backdropFXHolder;

  private EventTask myEventTask;

  private Transform particleTransform;
  private float particleX;
  /// <summary>
  /// 0 means moving toward +x, 1 means moving toward -x.
  /// </summary>
  private float particleDirection;

  private bool runSequence;
  /// <summary>
  /// Read and set by EventCompletePopup so the reward is paid once; Start does not reset it.
  /// </summary>
  public bool givenCoins;

  void Awake ()
  {
    Instance = this;
    NavModule.Instance ().currentScene = NavModule.SceneType.EventShow;
  }

  void Start ()
  {
    ScaleForDevice ();

    // Cleared so the first popup in this scene records item use; later showings reuse the list.
    previousLaundryItems = null;
    isRetake = false;
    runSequence = false;

    particleTransform = particles.transform;
    particleDirection = 0f;
    particleX = particleTransform.localPosition.x;

    eventCompletePopup.gameObject.SetActive (false);

    SetupForEvent (WorldModule.Instance().GetVisitingEventTask ());

    ResetParticleToStartOfBezier ();
    // Timeline from Start: the sequence flag at 0.5 s, the sparkle trail at 1 s, the sway
    // particles stopped at 2 s, and photo framing allowed at 3.5 s.
    Invoke ("PlaySwirlAroundAvatarParticles", 1f);

    Invoke ("StartSequence", 0.5f);
    Invoke ("EndParticles", 2f);
    Invoke ("EndRoutine", 3.5f);
  }

  void OnDisable ()
  {
    Debug.Log("EventDisplay OnDisable, unloading backdrop texture");
    // Frees the backdrop texture that SetupForEvent loaded through Resources.Load.
    Resources.UnloadAsset (backdropPlane.renderer.material.mainTexture);
  }

  void Update ()
  {
    // Reapplied every frame, so the backdrop follows resolution changes.
    ScaleForDevice ();

    if (particles.isPlaying)
    {
      // Ping-pongs between -50 and 50, moving right until x passes 50 and then left until it
      // passes -50; starting from 0, the first turn comes after about 0.23 s.
      if (particleDirection == 0f)
      {
        particleX += particleSpeed * Time.deltaTime;
        if (particleX > particleXLimit)
          particleDirection = 1f;
      }

      if (particleDirection == 1f)
      {
        particleX -= particleSpeed * Time.deltaTime;
        if (particleX < -particleXLimit)
          particleDirection = 0f;
      }

      particleTransform.localPosition = new Vector3 (particleX, particleTransform.localPosition.y, particleTransform.localPosition.z);
    }

    // The trail moves only while PlaySwirlAroundAvatarParticles has set this flag.
    if (trailParticlePlaying)
      CalculateDistanceAlongPath ();

    if (!runSequence)
      return;
  }

  private void ScaleForDevice ()
  {
    float backdropPlaneShrink = 1.13f;
    // The holder is scaled equally on x and y by the helper's result for 1.13; z stays at 1.
    float scale = ResolutionHelper.ScaleUpWide (backdropPlaneShrink);
    backdropHolder.localScale = new Vector3 (scale, scale, 1f);
  }

  private void SetupForEvent (EventTask eventTask)
  {
    Debug.Log ("Event scene for " + eventTask.eventName);
    myEventTask = eventTask;

    // The texture is loaded by the event's name from Resources under Textures/EventBkrds.
    Texture2D backdropTex = (Texture2D)Resources.Load ("Textures/EventBkrds/" + eventTask.backdropTexName);
    backdropPlane.renderer.material.mainTexture = backdropTex;
    // The avatar keeps its own z; only x, y and a uniform scale come from the event.
    avatarTrans.localPosition = new Vector3 (eventTask.avatarPosition.x, eventTask.avatarPosition.y, avatarTrans.localPosition.z);
    avatarTrans.localScale = new Vector3 (eventTask.avatarScale, eventTask.avatarScale, 1f);

    if (eventTask.backdropFXPrefab != null)
    {
      GameObject backdropFX = (GameObject)Instantiate (eventTask.backdropFXPrefab);
      backdropFX.transform.parent = backdropFXHolder;
      backdropFX.transform.localPosition = Vector3.zero;
      backdropFX.transform.localScale = new Vector3 (1f, 1f, 1f);
    }
  }

  private void StartSequence ()
  {
    runSequence = true;
  }

  private void EndParticles ()
  {
    particles.Stop ();
  }

  private void EndRoutine ()
  {
    screenshotTaker.AllowPhoto (true);
  }

  /// <summary>
  /// Receives the texture that ScreenshotTaker.TakePhoto sends as a SavePhoto message. A square
  /// texture counts as landscape. The popup is activated before its SetupForEvent so its OnEnable
  /// reset runs first and its coroutines can start, which Unity does not allow on an inactive
  /// object.
  /// </summary>
  public void SavePhoto (Texture2D tex)
  {
    Debug.Log ("Saving photo texture: " + tex);
    string photoFilename = PlayerModule.Instance().UserSavesNewPhoto (tex);

    bool isPortrait = false;
    if (tex.width < tex.height)
      isPortrait = true;

    WorldModule.Instance().currentHUDManager.ShowHUDAfterPhoto ();
    WorldModule.Instance().currentHUDManager.SetIsShowingPopup (true, eventCompletePopup.gameObject);

    eventCompletePopup.gameObject.SetActive (true);
    eventCompletePopup.SetupForEvent (myEventTask, photoFilename, isPortrait);
  }

  public void RetakePhoto ()
  {
    isRetake = true;

    WorldModule.Instance().currentHUDManager.SetIsShowingPopup (false);
    eventCompletePopup.gameObject.SetActive (false);
    screenshotTaker.AllowPhoto (true);
  }

  void ResetParticleToStartOfBezier ()
  {
    // The trail stays inactive until PlaySwirlAroundAvatarParticles; it is also moved to distance
    // 0 on the path and its old particles are cleared.
    trailParticleSystem.gameObject.SetActive(false);

    Vector3 startPos = trailParticleBezierPath.GetPositionByDistance (0);
    trailParticleSystem.transform.position = startPos;
    trailParticleSystem.Clear ();
  }
  
  
  [ContextMenu("PlaySwirlAroundAvatarParticles")]
  void PlaySwirlAroundAvatarParticles ()
  {
    // Particles need to be active when pulling the trigger
    AudioController.Play ("Loading sparkles sound");
    trailParticleSystem.gameObject.SetActive(true);
    trailParticlePlaying = true;
    
    trailParticleSystem.Play ();
  }

  void CalculateDistanceAlongPath ()
  {
    if (trailParticleBezierPath != null)
    {
      // Distance grows by speed times frame time; at speed 1, a path of length 5 takes 5 s.
      distanceAlongPath += trailParticleMovementSpeed * Time.deltaTime;
      if (distanceAlongPath >= trailParticleBezierPath.bezierLength)
      {
        // Completion resets the distance to 0 and hides the trail, so it runs once per
        // PlaySwirlAroundAvatarParticles call.
        MovementAlongPathComplete ();
      }
      else
      {
        SetParticlePositionOnPath ();
      }
    }
  }

  void SetParticlePositionOnPath ()
  {
    Vector3 pos = trailParticleBezierPath.GetPositionByDistance (distanceAlongPath);
    trailParticleSystem.transform.position = pos;
  }

  void MovementAlongPathComplete ()
  {
    trailParticlePlaying = false;
    distanceAlongPath = 0f;
    ResetParticleToStartOfBezier ();
  }

  /// <summary>
  /// Built and filled by EventCompletePopup.ApplyLaundryIcons; null means it has not yet been built
  /// in this scene.
  /// </summary>
  public System.Collections.ArrayList previousLaundryItems;

  // Particle trail around avatar's body
  public ParticleSystem trailParticleSystem;
  public BezierPath trailParticleBezierPath;
  public float trailParticleMovementSpeed = 1f;
  private float distanceAlongPath;
  private bool trailParticlePlaying;
}
