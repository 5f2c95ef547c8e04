/*
 * Walks a sprite back and forth around its starting spot, using iTween moves timed to the walk
 * clip. After a short delay it starts in the chosen direction. Each completed walk updates
 * walkStage and, while the count is still inside the bound, flips a coin between another walk and
 * the walk-to-idle clip. Each idle completion invokes a walk the other way, so the chain of
 * oncomplete callbacks keeps itself going. Facing comes from mirroring the x scale captured at
 * start.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Linq;

[RequireComponent(typeof(tk2dAnimatedSprite))]
public class NPCMover : MonoBehaviour {

    private const int maxAllowedWalksFromCenter = 1;     // This is how many times the npc can go left/right from his initial spot
    private tk2dAnimatedSprite animatedSprite;
    private Vector3 regularScale;

    public float amountToWalk = 2.1f;
    public bool startRight = true;
    /// <summary>
    /// Signed step count: every left walk and left idle step subtracts one, and every right one
    /// adds one. The bound checks in the complete methods read this count, not the actual position.
    /// </summary>
    private int walkStage;

    private float walkClipDuration;		// Var stores the calculated duration of the current walk clip.
                                        // Calculated as (number of frames)/(frames per second)

    void Awake()
    {
        animatedSprite = gameObject.GetComponent<tk2dAnimatedSprite>();
    }


    void Start()
    {
        // StartAnimation runs 0.1 s later rather than inline, so regularScale is sampled at that
        // moment.
        Invoke("StartAnimation", 0.1f);
    }

    void StartAnimation()
    {

        regularScale = gameObject.transform.localScale;

        walkStage = 0;

        if (startRight)
            WalkRight();
        else
            WalkLeft();

    }

    void WalkLeft()
    {
        // Left-facing uses the captured scale, and right-facing negates its x.
        gameObject.transform.localScale = new Vector3(regularScale.x, regularScale.y, regularScale.z);

        if (animatedSprite != null)
        {
            animatedSprite.Stop();
            animatedSprite.Play("Walk");
            // With 8 frames at 16 fps this gives 0.5 s, so the move of amountToWalk lasts one play
            // of the clip. The value is kept for the idle methods to scale their distance.
            walkClipDuration = animatedSprite.CurrentClip.frames.Length / animatedSprite.CurrentClip.fps;
        }
        else
            Debug.LogWarning("Null animated sprite");

        var hash = new Hashtable();
        hash.Add("isLocal", false);
        hash.Add("x", -amountToWalk);
        hash.Add("time", walkClipDuration);
        hash.Add("easetype", "linear");
        hash.Add("oncomplete", "WalkLeftComplete");
        // With isLocal false, MoveBy shifts the object in world space by x. When done, iTween
        // calls the oncomplete method by name on this object.
        iTween.MoveBy(gameObject, hash);
    }

    void WalkLeftToIdle()
    {
        gameObject.transform.localScale = new Vector3(regularScale.x, regularScale.y, regularScale.z);
        animatedSprite.Stop();
        animatedSprite.Play("WalkToIdle");
        float duration = animatedSprite.CurrentClip.frames.Length / animatedSprite.CurrentClip.fps;

        // Keeps the speed steady through the transition. A 0.25 s idle clip after a 0.5 s walk
        // gives 0.5, so the NPC moves half of amountToWalk. This reads walkClipDuration from the
        // preceding walk.
        var distanceScale = duration / walkClipDuration;

        var hash = new Hashtable();
        hash.Add("isLocal", false);
        hash.Add("x", -amountToWalk * distanceScale);
        hash.Add("time", duration);
        hash.Add("easetype", "linear");
        hash.Add("oncomplete", "WalkLeftToIdleComplete");
        iTween.MoveBy(gameObject, hash);
    }

    void WalkRight()
    {
        gameObject.transform.localScale = new Vector3(regularScale.x * -1, regularScale.y, regularScale.z);

        if (animatedSprite != null)
        {
            animatedSprite.Stop();
            animatedSprite.Play("Walk");
            walkClipDuration = animatedSprite.CurrentClip.frames.Length / animatedSprite.CurrentClip.fps;
        }
        else
            Debug.LogWarning("Null animated sprite");

        var hash = new Hashtable();
        hash.Add("isLocal", false);
        hash.Add("x", amountToWalk);
        hash.Add("time", walkClipDuration);
        hash.Add("easetype", "linear");
        hash.Add("oncomplete", "WalkRightComplete");
        iTween.MoveBy(gameObject, hash);
    }

    void WalkRightToIdle()
    {
        gameObject.transform.localScale = new Vector3(regularScale.x * -1, regularScale.y, regularScale.z);

        animatedSprite.Stop();
        animatedSprite.Play("WalkToIdle");
        float duration = animatedSprite.CurrentClip.frames.Length / animatedSprite.CurrentClip.fps;

        var distanceScale = duration / walkClipDuration;

        var hash = new Hashtable();
        hash.Add("isLocal", false);
        hash.Add("x", amountToWalk * distanceScale);
        hash.Add("time", duration);
        hash.Add("easetype", "linear");
        hash.Add("oncomplete", "WalkRightToIdleComplete");
        iTween.MoveBy(gameObject, hash);
    }

    void WalkLeftComplete()
    {
        animatedSprite.Stop();
        walkStage--;

        // Starting right with a bound of 1: the right walk takes the count to 1, the idle step to
        // 2, and the left walk back to 1. 1 > -1 passes, so a coin decides whether to keep walking
        // left.
        if (walkStage > -maxAllowedWalksFromCenter)
        {
            // The integer Range excludes 2, so this is an even choice between 0 and 1.
            int rndGo = UnityEngine.Random.Range(0, 2);
            if (rndGo == 0)
            {
                // We can walk in a random direction if we are within our allowed bounds.
                //   Otherwise the condition above causes us to always stand idle
                //   in the direction of our initial walk.
                WalkLeft();
                return;
            }

            
        }

        WalkLeftToIdle();
    }

    void WalkLeftToIdleComplete()
    {
        animatedSprite.Stop();
        // The idle step counts too, so the next walk right starts from a count one lower.
        walkStage--;

        animatedSprite.Stop();

        float wait = UnityEngine.Random.Range(1.5f, 2.5f);
        wait = 0;

        // Turning back goes through Invoke by name, so the string must match the method name
        // exactly.
        Invoke("WalkRight", wait);
	}

    void WalkRightComplete()
    {
        animatedSprite.Stop();

        walkStage++;

        // Mirror of the left case: the count must stay below the bound before another random right
        // step is allowed.
        if (walkStage < maxAllowedWalksFromCenter)
        {
            int rndGo = UnityEngine.Random.Range(0, 2);
            if (rndGo == 0)
            {
                // We can walk in a random direction if we are within our allowed bounds.
                //   Otherwise the condition above causes us to always stand idle
                //   in the direction of our initial walk.
                WalkRight();
                return;
            }
        }

        WalkRightToIdle();
    }

    void WalkRightToIdleComplete()
    {
        animatedSprite.Stop();
        walkStage++;

        animatedSprite.Stop();

        float wait = UnityEngine.Random.Range(1.5f, 2.5f);
        wait = 0;

        Invoke("WalkLeft", wait);

	}
}
