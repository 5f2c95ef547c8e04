/*
 * Animates one floating bubble by starting three iTween tweens together in Start. The bubble rises
 * by yMove in local space over 2 s at a steady rate, while xMover swings sideways by xMove and
 * back every 1 s in a ping-pong. At the same time the sprite's alpha fades from 1 to 0.3 through
 * UpdateValue. When the rise completes, FinishedMove destroys the bubble.
 */
using UnityEngine;
using System.Collections;

public class BubbleFloater : MonoBehaviour
{
    /// <summary>
    /// The rise and the fade share this duration, so they end together.
    /// </summary>
    private const float time = 2;
    public tk2dSprite sprite;
    public GameObject xMover;

    public float xMove = 20;
    public float yMove = 100;

    // Use this for initialization
    void Start()
    {
        Hashtable args = new Hashtable();
        args.Add("y", yMove);
        args.Add("time", time);
        args.Add("easeType", "linear");
        args.Add("isLocal", true);
        args.Add("onComplete", "FinishedMove");
        iTween.MoveBy(gameObject, args);

        Hashtable bargs = new Hashtable();
        bargs.Add("x", xMove);
        bargs.Add("time", 1f);
        bargs.Add("easeType", "easeInOutSine");
        bargs.Add("isLocal", true);
        bargs.Add("looptype", "pingpong");
        iTween.MoveBy(xMover, bargs);

        Hashtable cargs = new Hashtable();
        cargs.Add("from", 1f);
        cargs.Add("to", 0.3f);
        cargs.Add("time", time);
        cargs.Add("easeType", "linear");
        cargs.Add("onupdatetarget", gameObject);
        cargs.Add("onupdate", "UpdateValue");
        iTween.ValueTo(gameObject, cargs);
    }

    void UpdateValue(float value)
    {
        sprite.color = new Color(1, 1, 1, value);
    }

    void FinishedMove()
    {
        DestroyImmediate(gameObject);
    }
}
