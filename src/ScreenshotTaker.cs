/*
 * Lets the player frame part of the screen and capture it as a photo. The frame guide is dragged,
 * pinched and twisted; after each change its screen rectangle in pixels is recomputed. When a
 * finger lifts, the rotation snaps to landscape (0°) or portrait (90°) and the frame is pushed
 * back on screen. Drag, pinch and twist are ignored while the HUD shows a popup or framing is off.
 * Photo_Btn leads to TakePhoto, which reads that rectangle from the frame buffer and sends it to
 * messageObject as a SavePhoto message.
 */
using System.Collections;
using UnityEngine;

public class ScreenshotTaker : MonoBehaviour
{
  public GameObject testCube;
  public Transform frameGuide;
  public Transform frameTopLeft;
  public Transform frameTopRight;
  public Transform frameBottomLeft;
  public Transform frameBottomRight;
  public GameObject HUDHolder;
  public GameObject messageObject;
  public Transform focusTrans;
  public TutorialHighlight tutorialHighlight;

  /// <summary>
  /// The frame's bottom-left corner and size in screen pixels; set by UpdateFrameRect and used by
  /// ClampPosition and TakePhoto.
  /// </summary>
  private float frameX;
  private float frameY;
  private float frameWidth;
  private float frameHeight;

  /// <summary>
  /// Frame size in pixels at guide scale 1, once Start has converted it.
  /// </summary>
  private float frameDefaultWidth;
  private float frameDefaultHeight;

  private bool allowPhoto;
  /// <summary>
  /// Per-touch gesture permissions: finger down enables both, a pinch or twist turns translation
  /// off for the rest of the touch, and finger up turns twist off.
  /// </summary>
  private bool canTwist;
  private bool canTranslate;
  private int tutorialTimerTicks;

  void Start ()
  {
    frameDefaultWidth = 400f;
    frameDefaultHeight = 300f;

    // The corner markers sit at the half extents of a 400 by 300 frame in the guide's local units.
    frameTopLeft.localPosition = new Vector3 (-frameDefaultWidth / 2f, frameDefaultHeight / 2f, 0f);
    frameTopRight.localPosition = new Vector3 (frameDefaultWidth / 2f, frameDefaultHeight / 2f, 0f);
    frameBottomLeft.localPosition = new Vector3 (-frameDefaultWidth / 2f, -frameDefaultHeight / 2f, 0f);
    frameBottomRight.localPosition = new Vector3 (frameDefaultWidth / 2f, -frameDefaultHeight / 2f, 0f);

    // Pixels per world unit for an orthographic camera: a 768-pixel-high screen with orthographic
    // size 384 gives 1, so the default frame is 400 by 300 pixels.
    float screenScale = (float)Screen.height / (Camera.main.orthographicSize * 2f);
    frameDefaultWidth *= screenScale;
    frameDefaultHeight *= screenScale;

    // Framing stays off until EventDisplay calls AllowPhoto(true).
    AllowPhoto (false);
    UpdateFrameRect ();
  }

  void Update ()
  {
  }

  public void AllowPhoto (bool allow)
  {
    allowPhoto = allow;

    if (allowPhoto)
    {
      WorldModule.Instance().currentHUDManager.HideHUDForFramingPhoto ();
      HUDHolder.SetActive (true);

      // Tutorial Highlights
      StartTutorialTimer();
      
      // Framing always starts in portrait at scale 1.5; when focusTrans is set, the guide is
      // centred 10 units above it and its scale is multiplied by focusTrans's x scale.
      frameGuide.eulerAngles = new Vector3 (0f, 0f, 90f);
      
      frameGuide.localScale = new Vector3 (1.5f, 1.5f, 1f);
      if (focusTrans != null)
      {
        frameGuide.position = new Vector3 (focusTrans.position.x, focusTrans.position.y + 10, frameGuide.position.z);
        float frameScale = 1.5f * focusTrans.localScale.x;
        frameGuide.localScale = new Vector3 (frameScale, frameScale, 1.0f);
      }
      UpdateFrameRect ();
    }
    else
    {
      HUDHolder.SetActive (false);

      // Tutorial Highlights
      CancelInvoke("CheckTutorialTimer");
      // The pending tutorial tick is cancelled and the highlight hidden.
      tutorialHighlight.gameObject.SetActive(false);
    }
  }

  private void AdjustFramePosition (Vector2 deltaMove)
  {
    // The drag delta is in pixels, so the move is made in screen space and converted back, keeping
    // the guide's z.
    Vector3 currentFrameScreenPos = Camera.main.WorldToScreenPoint (frameGuide.position);
    currentFrameScreenPos.x += deltaMove.x;
    currentFrameScreenPos.y += deltaMove.y;
    Vector3 newFrameWorldPos = Camera.main.ScreenToWorldPoint (currentFrameScreenPos);
    frameGuide.position = new Vector3 (newFrameWorldPos.x, newFrameWorldPos.y, frameGuide.position.z);

    ClampPosition ();
    UpdateFrameRect ();
  }

  private void AdjustFrameScale (float deltaGap)
  {
    // Growing is refused once a corner comes within 1% of a screen edge; shrinking is always
    // allowed.
    if (deltaGap > 0f && !AllowScaleUp ())
      return;

    Vector3 currentFrameScale = frameGuide.localScale;
    // Scale changes by 0.005 per unit of pinch delta, so a delta of 20 adds 0.1. Each axis has a
    // floor of 0.75; the clamp's upper bound is the value itself, so only AllowScaleUp limits
    // growth.
    currentFrameScale.x += deltaGap * 0.005f;
    currentFrameScale.x = Mathf.Clamp (currentFrameScale.x, 0.75f, currentFrameScale.x);

    currentFrameScale.y += deltaGap * 0.005f;
    currentFrameScale.y = Mathf.Clamp (currentFrameScale.y, 0.75f, currentFrameScale.y);

    frameGuide.localScale = currentFrameScale;

    ClampPosition ();
    UpdateFrameRect ();
  }

  private void AdjustFrameRotation (float deltaTwist)
  {
    // Twisting adds degrees to z without recomputing the rectangle; SnapRotation does that when
    // the finger lifts.
    Vector3 newRot = frameGuide.transform.eulerAngles;
    newRot.z += deltaTwist;
    frameGuide.transform.eulerAngles = newRot;
  }

  private void SnapRotation ()
  {
    Vector3 newRot = frameGuide.transform.eulerAngles;
    // Snaps to whichever orientation TestPortrait reports.
    if (!TestPortrait ())
      newRot.z = 0f;
    else
      newRot.z = 90f;

    frameGuide.transform.eulerAngles = newRot;
    // If the snapped frame spills more than 1% past an edge, the scale returns to 1.5 and the
    // rectangle is recomputed before clamping, so the clamp uses the new size.
    if (IsOffScreen ())
    {
      Debug.Log ("Offscreen!");
      frameGuide.localScale = new Vector3 (1.5f, 1.5f, 1f);
      UpdateFrameRect ();
    }

    ClampPosition ();
    UpdateFrameRect ();
  }

  private void UpdateFrameRect ()
  {
    // Example: the default 400 by 300 pixels at scale 1.5 gives 600 by 450; centred at (512, 384)
    // in landscape, the corner is (212, 159). In portrait the two sizes swap on screen, giving
    // (287, 84).
    frameWidth = frameDefaultWidth * frameGuide.localScale.x;
    frameHeight = frameDefaultHeight * frameGuide.localScale.y;

    Vector3 framePos = Camera.main.WorldToScreenPoint (frameGuide.position);
    if (!TestPortrait ())
    {
      frameX = framePos.x - frameWidth / 2f;
      frameY = framePos.y - frameHeight / 2f;
    }
    else
    {
      frameX = framePos.x - frameHeight / 2f;
      frameY = framePos.y - frameWidth / 2f;
    }
  }

  private bool AllowScaleUp ()
  {
    // With the 90° portrait rotation, the top-left marker sits at the lower left of the screen and
    // the bottom-right marker at the upper right, which is why the portrait branch tests the
    // opposite y limits.
    Vector3 tlpos = Camera.main.WorldToScreenPoint (frameTopLeft.transform.position);
    Vector3 brpos = Camera.main.WorldToScreenPoint (frameBottomRight.transform.position);
    bool allow = true;
    if (TestPortrait ())
    {
      if (tlpos.y < Screen.height * 0.01f)
        allow = false;
      if (tlpos.x < Screen.width * 0.01f)
        allow = false;
      if (brpos.y > Screen.height * 0.99f)
        allow = false;
      if (brpos.x > Screen.width * 0.99f)
        allow = false;
    }
    else
    {
      if (tlpos.y > Screen.height * 0.99f)
        allow = false;
      if (tlpos.x < Screen.width * 0.01f)
        allow = false;
      if (brpos.y < Screen.height * 0.01f)
        allow = false;
      if (brpos.x > Screen.width * 0.99f)
        allow = false;
    }
    return allow;
  }

  private bool IsOffScreen ()
  {
    // Same corner tests as AllowScaleUp, but with a 1% tolerance outside the screen instead of a
    // 1% margin inside it.
    Vector3 tlpos = Camera.main.WorldToScreenPoint (frameTopLeft.transform.position);
    Vector3 brpos = Camera.main.WorldToScreenPoint (frameBottomRight.transform.position);
    bool offscreen = false;
    if (TestPortrait ())
    {
      if (tlpos.y < Screen.height * -0.01f)
        offscreen = true;
      if (tlpos.x < Screen.width * -0.01f)
        offscreen = true;
      if (brpos.y > Screen.height * 1.01f)
        offscreen = true;
      if (brpos.x > Screen.width * 1.01f)
        offscreen = true;
    }
    else
    {
      if (tlpos.y > Screen.height * 1.01f)
        offscreen = true;
      if (tlpos.x < Screen.width * -0.01f)
        offscreen = true;
      if (brpos.y < Screen.height * -0.01f)
        offscreen = true;
      if (brpos.x > Screen.width * 1.01f)
        offscreen = true;
    }
    return offscreen;
  }

  private bool TestPortrait ()
  {
    // up.y is the cosine of the z rotation, so an absolute value under 0.7 means the guide is
    // turned more than about 45° from upright either way: 30° stays landscape, 60° counts as
    // portrait.
    float upDot = Mathf.Abs (frameGuide.transform.up.y);
    if (upDot < 0.7f)
      return true;
    else
      return false;
  }

  private void ClampPosition ()
  {
    // Keeps the centre at least half the frame's on-screen extent from each edge; in portrait the
    // frame's height lies along screen x. A 600-pixel-wide landscape frame on a 1024-wide screen
    // keeps x between 300 and 724.
    Vector3 framePos = Camera.main.WorldToScreenPoint (frameGuide.transform.position);
    if (!TestPortrait ())
      framePos.x = Mathf.Clamp (framePos.x, frameWidth / 2f, Screen.width - frameWidth / 2f);
    else
      framePos.x = Mathf.Clamp (framePos.x, frameHeight / 2f, Screen.width - frameHeight / 2f);
    
    if (!TestPortrait ())
      framePos.y = Mathf.Clamp (framePos.y, frameHeight / 2f, Screen.height - frameHeight / 2f);
    else
      framePos.y = Mathf.Clamp (framePos.y, frameWidth / 2f, Screen.height - frameWidth / 2f);
    
    // The screen point keeps the depth that WorldToScreenPoint returned, so the guide's z survives
    // the round trip.
    Vector3 newPos = Camera.main.ScreenToWorldPoint (framePos);
    frameGuide.transform.position = newPos;
  }
  
  public void PreparePhoto ()
  {
    // Framing is turned off first so gestures stop moving the rectangle before capture.
    AllowPhoto(false);
    HUDHolder.SetActive (false);
    WorldModule.Instance().currentHUDManager.HideForTakingPhoto ();
    StartCoroutine (TakePhoto ());
  }
  
  public void AfterPhoto()
  {
    HUDHolder.SetActive(true);
  }

  public IEnumerator TakePhoto ()
  {
    // ReadPixels needs a finished frame, so capture waits until rendering ends, and the HUD hidden
    // above is left out of the image.
    yield return new WaitForEndOfFrame ();
    
    Texture2D tex;
    // The float size is truncated to whole pixels; in portrait the texture is taller than it is
    // wide, matching the swapped rectangle from UpdateFrameRect.
    if (!TestPortrait ())
    {
      tex = new Texture2D ((int)frameWidth, (int)frameHeight, TextureFormat.RGB24, false);
      tex.ReadPixels (new Rect (frameX, frameY, frameWidth, frameHeight), 0, 0, false);
    }
    else
    {
      tex = new Texture2D ((int)frameHeight, (int)frameWidth, TextureFormat.RGB24, false);
      tex.ReadPixels (new Rect (frameX, frameY, frameHeight, frameWidth), 0, 0, false);
    }

    WorldModule.Instance().currentHUDManager.HideLoading ();
    // DontRequireReceiver means the call does not fail if messageObject has no SavePhoto handler.
    messageObject.SendMessage ("SavePhoto", tex, SendMessageOptions.DontRequireReceiver);
    WorldModule.Instance().currentHUDManager.ShowHUDAfterPhoto();
  }

  private void StartTutorialTimer()
  {
    tutorialHighlight.gameObject.SetActive(false);

    tutorialTimerTicks = 0;
    Invoke("CheckTutorialTimer", 1f);
  }

  private void CheckTutorialTimer()
  {
    // While a popup is shown, the check returns without rescheduling, so the timer stays stopped
    // until AllowPhoto(true) starts it again.
    if (WorldModule.Instance().currentHUDManager.CheckIsShowingPopup())
      return;

    tutorialTimerTicks++;

    // The fourth one-second tick shows the highlight and ends the timer.
    if (tutorialTimerTicks >= 4)
    {
      // Stop the timer, we've hit the limit of idle time
      CancelInvoke("CheckTutorialTimer");
      tutorialHighlight.StartWithCircleRadius(40.0f,null);
    }
    else 
    {
      Invoke("CheckTutorialTimer", 1f);
    }
  }

  private void OnPinch(PinchGesture gesture)
  {
    if (WorldModule.Instance().currentHUDManager.CheckIsShowingPopup())
      return;

    if (!allowPhoto)
      return;

    // A pinch turns off dragging for the rest of this touch so the two gestures do not both move
    // the frame.
    canTranslate = false;
    AdjustFrameScale (gesture.Delta);
  }

  private void OnDrag (DragGesture gesture)
  {
    if (WorldModule.Instance().currentHUDManager.CheckIsShowingPopup())
      return;

    if (!allowPhoto)
      return;

    if (canTranslate)
      AdjustFramePosition (gesture.DeltaMove);
  }

  private void OnTwist(TwistGesture gesture)
  {
    if (WorldModule.Instance().currentHUDManager.CheckIsShowingPopup())
      return;

    if (!allowPhoto)
      return;

    if (canTwist)
    {
      canTranslate = false;
      AdjustFrameRotation (gesture.DeltaRotation);
    }
  }
  
  private void OnFingerUp (FingerUpEvent e)
  {
    if (WorldModule.Instance().currentHUDManager.CheckIsShowingPopup())
      return;

    // Lifting a finger ends twisting and snaps the rotation; only the popup is checked here, not
    // allowPhoto.
    canTwist = false;
    SnapRotation ();
  }
  
  private void OnFingerDown (FingerDownEvent e)
  {
    if (WorldModule.Instance().currentHUDManager.CheckIsShowingPopup())
      return;

    canTwist = true;
    canTranslate = true;
  }

  // Buttons
  
  private void Photo_Btn ()
  {
    if (WorldModule.Instance().currentHUDManager.CheckIsShowingPopup())
      return;

    if (!allowPhoto)
      return;
    // The tutorial timer is stopped and the highlight hidden before PreparePhoto turns framing
    // off.
    CancelInvoke("CheckTutorialTimer");
    tutorialHighlight.gameObject.SetActive(false);

    PreparePhoto();
  }
}
