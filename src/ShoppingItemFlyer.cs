/*
 * Animates a bought item flying to a target. SetupForItem sets the item sprite, an optional back
 * sprite and a sparkle trail. Fly then plays a sound and runs two legs of 0.5 s each. The first
 * leg drops yMover to world y -100 while shrinking the flyer to 0.6 scale; when it ends, the
 * second leg fades the sprite, moves yMover to the target and restores scale 1. FlyComplete then
 * spawns a sparkle burst and destroys the flyer. SetupForItem must run before Fly, because the
 * second leg reads targetPosition.
 */
using System.Collections;
using UnityEngine;

public class ShoppingItemFlyer : MonoBehaviour
{
    const float speed = 300.0f;
    public tk2dSprite itemSprite;
    public tk2dSprite itemSpriteBack;
    public GameObject xMover;
    public GameObject yMover;
    public ParticleSystem sparkleTrailPrefab;
    public ParticleSystem sparkleBurstPrefab;
    ParticleSystem sparkleTrailPS;
    ParticleSystem sparkleBurstPS;

    Vector3 targetPosition;
    /// <summary>
    /// The item art's wardrobe offset, kept so it can be undone when placing the trail and the
    /// burst.
    /// </summary>
    Vector2 displayOffset;

    public void SetupForItem(Item item, Vector3 targetPos)
    {
        targetPosition = targetPos;
        displayOffset = item.GetWardrobeScaledOffset();
        float displayScale = item.GetWardrobeDisplayScale();

        itemSprite.SetSprite(item.itemShop.itemsSpriteCollectionData, item.fileName);
        Vector3 pos = itemSprite.transform.localPosition;
        itemSprite.transform.localPosition = new Vector3(displayOffset.x, displayOffset.y, pos.z);
        itemSprite.transform.localScale = new Vector3(displayScale, displayScale, 1);

        // Items whose file name contains _front also get the matching _back sprite (dress_front
        // uses dress_back), with the same offset and scale.
        if(item.fileName.Contains("_front")) {
            // Support a back sprite
            string backFileName = item.fileName.Replace("_front", "_back");
            itemSpriteBack.SetSprite(item.itemShop.itemsSpriteCollectionData, backFileName);
            Vector3 backPos = itemSpriteBack.transform.localPosition;
            itemSpriteBack.transform.localPosition = new Vector3(displayOffset.x, displayOffset.y, backPos.z);
            itemSpriteBack.transform.localScale = new Vector3(displayScale, displayScale, 1);
            itemSpriteBack.gameObject.SetActive(true );
        } else {
            // No back sprite, stop it from displaying
            itemSpriteBack.gameObject.SetActive(false );
        }

        // Add in a particle system too!
        sparkleTrailPS = (ParticleSystem)Instantiate(sparkleTrailPrefab, new Vector3(itemSprite.transform.position.x - displayOffset.x, itemSprite.transform.position.y - displayOffset.y, itemSprite.transform.position.z + 100), Quaternion.identity);
        // Parenting the trail to itemSprite makes it follow every move and scale. Its local
        // position cancels the display offset, and z 100 sets it 100 units apart from the sprite
        // in depth.
        sparkleTrailPS.transform.parent = itemSprite.transform;
        sparkleTrailPS.transform.localPosition = new Vector3(-displayOffset.x, -displayOffset.y, 100);
        sparkleTrailPS.transform.localScale = new Vector3(1, 1, 1);
    }

    public void Fly()
    {
        AudioController.Play("Shopping bag to category sound");
        FlyPart1();
    }

    void FlyPart1()
    {
        // Fly off screen part first
        Hashtable args = new Hashtable();
        args.Add("name", "moveY1");
        args.Add("y", -100);
        args.Add("easetype", "easeInQuad");
        args.Add("time", 0.5f);
        // Starts the second leg once this drop finishes.
        args.Add("oncomplete", "FlyPart2a");
        args.Add("oncompletetarget", gameObject);
        args.Add("isLocal", false);
        args.Add("looptype", "none");
        iTween.MoveTo(yMover, args);

        Hashtable cargs = new Hashtable();
        cargs.Add("name", "moveX1");
        cargs.Add("x", 0.6f);
        cargs.Add("y", 0.6f);
        cargs.Add("easetype", "linear");
        cargs.Add("time", 0.5f);
        cargs.Add("isLocal", true);
        iTween.ScaleTo(gameObject, cargs);
    }

    void FlyPart2a()
    {
        // The fade lasts 1 s but this leg lasts 0.5 s, so alpha is about 0.65 when FlyComplete
        // destroys the flyer.
        Fade();
        Hashtable args = new Hashtable();
        args.Add("name", "moveY2");
        // Only world x and y are set here; z keeps its current value.
        args.Add("x", targetPosition.x);
        args.Add("y", targetPosition.y);
        args.Add("easetype", "easeOutQuad");
        args.Add("time", 0.5f);
        args.Add("isLocal", false);
        args.Add("looptype", "none");
        args.Add("oncomplete", "FlyComplete");
        args.Add("oncompletetarget", gameObject);
        iTween.MoveTo(yMover, args);

        Hashtable cargs = new Hashtable();
        // Uses the same ScaleTo setup as the first leg, but returns to full size while the move
        // runs.
        cargs.Add("name", "moveX1");
        cargs.Add("x", 1);
        cargs.Add("y", 1);
        cargs.Add("easetype", "linear");
        cargs.Add("time", 0.5f);
        cargs.Add("isLocal", true);
        iTween.ScaleTo(gameObject, cargs);
    }

    void Fade()
    {
        Hashtable args = new Hashtable();
        args.Add("name", "shoppingBagFade" );
        args.Add("from", 1f);
        args.Add("to", 0.3f);
        args.Add("easetype", "linear");
        args.Add("time", 1f);
        args.Add("onUpdate", "UpdateValue");
        args.Add("onUpdateTarget", gameObject);
        iTween.ValueTo(gameObject, args);
    }

    void UpdateValue(float value)
    {
        itemSprite.color = new Color(1, 1, 1, value);
    }

    void FlyComplete()
    {
        // The burst is spawned before the flyer is destroyed, so it outlives it. It sits at the
        // sprite's position minus the display offset, at a fixed z of -10.
        sparkleBurstPS = (ParticleSystem)Instantiate(sparkleBurstPrefab, new Vector3(itemSprite.transform.position.x -displayOffset.x, itemSprite.transform.position.y - displayOffset.y, -10), Quaternion.identity);
        Destroy(gameObject);
        Destroy(sparkleTrailPS);
    }

}
