/*
 * Fades a bag's foreground and background sprites together from alpha 1 to 0 over 1 s with
 * easeOutSine, then destroys the bag when the tween completes.
 */
using System.Collections;
using UnityEngine;

public class ShoppingBag : MonoBehaviour
{
    public tk2dSprite fgSprite;
    public tk2dSprite bgSprite;

    public void Fade()
    {
        Hashtable args = new Hashtable();
        // The name lets iTween address this tween; the item flyer's fade uses the same name.
        args.Add("name", "shoppingBagFade" );
        args.Add("from", 1);
        args.Add("to", 0);
        args.Add("easetype", "easeOutSine");
        args.Add("time", 1f);
        args.Add("onUpdate", "UpdateValue");
        args.Add("onUpdateTarget", gameObject);
        args.Add("oncomplete", "FadeComplete");
        args.Add("oncompletetarget", gameObject);
        iTween.ValueTo(gameObject, args);
    }

    void UpdateValue(float value)
    {
        bgSprite.color = new Color(1, 1, 1, value);
        fgSprite.color = new Color(1, 1, 1, value);
    }

    void FadeComplete()
    {
        Destroy(gameObject);
    }

}
