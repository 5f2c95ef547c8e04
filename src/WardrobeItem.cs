/*
 * Shows one Item as an entry in the wardrobe list, and SetupForItem must run first because every
 * other method reads the myItem it stores. Setup picks the item's sprites, then calls
 * UpdateForMyItem, which turns laundry, worn and newly-unpacked state into bubbles and an icon,
 * 30% alpha, and particles. When the item is the tutorial item in a matching tutorial stage, the
 * entry asks WardrobeDresser for an arrow, or shows its own circle highlight once selected. Update
 * shrinks the entry each frame by its distance from centreMarkerX, the world x used as the centre
 * of the list.
 */
using System;
using UnityEngine;

public class WardrobeItem : MonoBehaviour
{
    public tk2dSprite itemSprite;
    public tk2dSprite itemSpriteBack;
    public tk2dSprite uiBackgroundSprite;
    public ParticleSystem newItemParticles;
    public TutorialHighlight tutorialHighlight;
    public BubbleMaker laundryBubbles;
    public tk2dSprite laundryIcon;
    public GameObject selectedIcon;

    [HideInInspector]
    public float centreMarkerX;

    public Item myItem;

    public void SetupForItem(Item item)
    {
        myItem = item;
        // CheckFinishedLaundry can clear isInLaundry, so the old value is kept first to log the
        // case where setup itself took the item out.
        bool wasInLaundry = item.isInLaundry; // Using for checking change

        item.CheckFinishedLaundry();

        if (wasInLaundry &&
            item.isInLaundry == false)
        {
            Debug.LogWarning("Wardrobe item setup took out of laundry! " + item.itemID);
        }

        // Clears any selection icon and tutorial highlight before the new item's look is applied.
        Unselect();

        Vector2 itemOffset = item.GetWardrobeScaledOffset();
        float scale = item.GetWardrobeDisplayScale();
        string fileName = item.fileName;

        // Makeup uses its own "_button" sprite and ignores the wardrobe offset and scale, drawing
        // at the origin at unit scale.
        if (item.CheckIsMakeup())
        {
            fileName = item.fileName + "_button";
            itemOffset = Vector2.zero;
            scale = 1.0f;
        }

        itemSprite.SetSprite(item.itemShop.itemsSpriteCollectionData, fileName);
        Vector3 tempPos = itemSprite.transform.localPosition;
        // Only x and y take the offset; the sprite's existing z is kept so its draw depth does not
        // change.
        itemSprite.transform.localPosition = new Vector3(itemOffset.x, itemOffset.y, tempPos.z);
        itemSprite.transform.localScale = new Vector3(scale, scale, 1);

        // An item whose fileName contains "_front" also gets a back sprite whose name swaps in
        // "_back", so "coat_front" loads "coat_back", with the same offset and scale as the front.
        if (item.fileName.Contains("_front"))
        {
            string backFileName = item.fileName.Replace("_front", "_back");
            itemSpriteBack.SetSprite(item.itemShop.itemsSpriteCollectionData, backFileName);
            Vector3 tempPosBack = itemSpriteBack.transform.localPosition;
            itemSpriteBack.transform.localPosition = new Vector3(itemOffset.x, itemOffset.y, tempPosBack.z);
            itemSpriteBack.transform.localScale = new Vector3(scale, scale, 1);
            itemSpriteBack.gameObject.SetActive(true);
            uiBackgroundSprite.gameObject.SetActive(false);
        }
        else
        {
            itemSpriteBack.gameObject.SetActive(false);
            uiBackgroundSprite.gameObject.SetActive(false);
        }

        // Runs after the sprites are set so the worn alpha lands on the sprites just loaded.
        UpdateForMyItem();
        // The highlight is hidden first; the checks below bring back only an arrow, and only for
        // the tutorial item in one of the listed stages.
        tutorialHighlight.gameObject.SetActive(false);

        // Check for tutorialstage
        if (TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Starting_Wardrobe_ItemHighlight ||
            TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Starting_Wardrobe_ItemHighlight2 ||
            TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Starting_Wardrobe_ItemHighlight3 ||
            TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Starting_Wardrobe_ItemHighlight4)
        {
            if (item == TutorialModule.Instance().eventTutorialItem)
            {
                // Show arrow
                WardrobeDresser.Instance.StartTutorialArrow(this.gameObject);
            }
        }
		
		if (TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Events_Wardrobe_ItemHighlight &&
		   item == TutorialModule.Instance().eventTutorialItem)
		{
			WardrobeDresser.Instance.StartTutorialArrow(this.gameObject);
		}
    }

    /// <summary>
    /// Laundry visuals are set first, then alpha: worn gives 30%, and unworn gives full only when
    /// out of the laundry, so an unworn item in the laundry keeps whatever alpha it already had.
    /// </summary>
    public void UpdateForMyItem()
    {
        if (myItem.isInLaundry)
        {
            ShowAsInLaundry();
        }
        else
        {
            ShowAsOutLaundry();
        }

        if (myItem.isWorn)
        {
            ShowAsWorn();
        }
        else if (!myItem.isInLaundry)
        {
            ShowAsUnworn();
        }

        if (myItem.boughtState == Item.BoughtState.Unpacked)
        {
            newItemParticles.gameObject.SetActive(true);
        }
        else
        {
            // Emission is stopped before the object is deactivated, for any state other than
            // Unpacked.
            newItemParticles.Stop();
            newItemParticles.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Refreshes only the laundry bubbles and icon, leaving alpha and new-item particles as they
    /// are.
    /// </summary>
    public void UpdateLaundryForMyItem()
    {
        if (myItem.isInLaundry)
        {
            ShowAsInLaundry();
        }
        else
        {
            ShowAsOutLaundry();
        }
    }

    void Update()
    {
        // Scale is 1 - 0.002 × horizontal distance, clamped to 0.3–1: 100 units away gives 0.8,
        // and 350 or more gives 0.3. The z scale is left as it is.
        float xDif = Mathf.Abs(gameObject.transform.position.x - centreMarkerX);
        float size = 1.0f - (xDif * 0.002f);
        size = Mathf.Clamp(size, 0.3f, 1.0f);

        gameObject.transform.localScale = new Vector3(size, size, transform.localScale.z);
    }

    public void Select()
    {
        ShowAsSelected();
    }

    public void Unselect()
    {
        ShowAsUnselected();
    }

    public void ShowMoving()
    {
        tutorialHighlight.gameObject.SetActive(false);
    }

    public void ShowAsSelected()
    {
        // The circle of radius 70 appears only for the tutorial item, in the events stage or one
        // of the four starting highlight stages.
        selectedIcon.SetActive(true);
        if (TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Events_Wardrobe_ItemHighlight &&
            myItem == TutorialModule.Instance().eventTutorialItem)
        {
            tutorialHighlight.StartWithCircleRadius(70, transform);
        }

        if (TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Starting_Wardrobe_ItemHighlight ||
            TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Starting_Wardrobe_ItemHighlight2 ||
            TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Starting_Wardrobe_ItemHighlight3 ||
            TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Starting_Wardrobe_ItemHighlight4)
        {
            if (myItem == TutorialModule.Instance().eventTutorialItem)
            {
                tutorialHighlight.StartWithCircleRadius(70, transform);
            }
        }
    }

    public void ShowAsUnselected()
    {
        selectedIcon.SetActive(false);
        tutorialHighlight.gameObject.SetActive(false);
    }

    public void ShowAsWorn()
    {
        tutorialHighlight.gameObject.SetActive(false);
        // Worn items draw both front and back at 30% alpha.
        itemSprite.color = new Color(1f, 1f, 1f, 0.3f);
        itemSpriteBack.color = new Color(1f, 1f, 1f, 0.3f);
    }

    public void ShowAsUnworn()
    {
        itemSprite.color = new Color(1f, 1f, 1f, 1f);
        itemSpriteBack.color = new Color(1f, 1f, 1f, 1f);
    }

    public void ShowAsInLaundry()
    {
        laundryBubbles.StartBubbles();
        laundryIcon.gameObject.SetActive(true);
    }

    public void ShowAsOutLaundry()
    {
        laundryBubbles.StopBubbles();
        laundryIcon.gameObject.SetActive(false);
    }
}
