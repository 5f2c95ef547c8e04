/*
 * Lays out a shop interior. It creates a store item for each shop item in the holder slot named by
 * the item's position index, then stretches the floor and wall tiles between a left and a right
 * anchor sprite. ShopManager calls PlaceItemsInPositions, then SetAnchorSpritePositions, then
 * SetupTiledWallsFloors, which reads the anchor positions the call before it wrote. The storeItems
 * list built during placement is the one later tutorial and worn-state updates loop over.
 */
using UnityEngine;
using System.Collections;


public class ShopInterior : MonoBehaviour {
	
	/// <summary>
	/// Null until PlaceItemsInPositions runs, so StopItemTutorialHighlights needs placement to have
	/// happened first.
	/// </summary>
	public ArrayList storeItems{get;protected set;}
	
	public GameObject[] itemHolders;
	
	public tk2dSprite leftAnchorSprite;
	public tk2dSprite rightAnchorSprite;
	public tk2dTiledSprite floorTiledSprite;
	public tk2dTiledSprite wallTiledSprite;
	
	private Shop myShop;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public virtual void PlaceItemsInPositions(StoreItem itemPrefab, Item[] shopItems)
	{
		myShop = PlayerModule.Instance().GetCurrentShop();
		
		storeItems = new ArrayList();
		
		EventTask nextLiveTimedEvent = WorldModule.Instance().GetNextLiveTimedEvent();
		
		foreach(Item item in shopItems)
		{
			// Items with a negative position index are left out of the interior.
			if (item.shopPositionIndex < 0)
			{
				continue;
			}
			// An exclusive item appears only when a live timed event exists and its name matches
			// the item's timedEventName. With no live event, every exclusive item is skipped.
			if (item.CheckIsExclusive())
			{
				if (nextLiveTimedEvent == null)
				{
					continue;
				}
				if (nextLiveTimedEvent.eventName != item.timedEventName)
				{
					continue;
				}
			}
			
			StoreItem newItem = (Instantiate(itemPrefab) as StoreItem);
			storeItems.Add(newItem);
			
			if (itemHolders[item.shopPositionIndex] != null)
			{
				newItem.transform.parent = itemHolders[item.shopPositionIndex].gameObject.transform;
			}
			// With no parent, a local position of zero puts the item at the world origin.
			newItem.transform.localPosition = new Vector3(0, 0, 0);
	
			newItem.name = item.itemName;
			
			newItem.SetupForItem(item);
			
			if(myShop.CheckIfSalon())
			{
				//move the price & buy button & worn display etc to the standing player position
				Vector3 costDisplayHolderPos = newItem.costDisplayHolder.transform.localPosition;
				// All three displays share one spot at local y 35, keeping the cost display's x
				// and z.
				costDisplayHolderPos.y = 35;
				newItem.costDisplayHolder.transform.localPosition = costDisplayHolderPos;
				newItem.buyButtonHolder.transform.localPosition = costDisplayHolderPos;
				newItem.ownedDisplayHolder.transform.localPosition = costDisplayHolderPos;
				
				//setup button for clickable parent
				StrictButton originalItemSpriteStrict = newItem.itemSprite.GetComponent<StrictButton>();
				
				if (itemHolders[item.shopPositionIndex] != null)
				{
					// The holder's parent gets a copy of the item sprite's button, with the same
					// target, message and pressed scale. The sprite's own button and the item's
					// box collider are then turned off, so the parent is the part that takes taps.
					StrictButton newStrictButton = itemHolders[item.shopPositionIndex].transform.parent.gameObject.AddComponent<StrictButton>();
					newStrictButton.messageTarget = originalItemSpriteStrict.messageTarget;
					newStrictButton.message = originalItemSpriteStrict.message;
					newStrictButton.pressedStateScale = originalItemSpriteStrict.pressedStateScale;
					
					originalItemSpriteStrict.enabled = false;
					newItem.GetComponent<BoxCollider>().enabled = false;
				}
				
				newItem.ShowOwnedState();
			}
		}
	}
	
	public void SetAnchorSpritePositions(Camera viewCamera)
	{
		// World position of the screen's bottom-left corner as seen by the given camera.
		Vector2 leftScreenPos = viewCamera.camera.ScreenToWorldPoint(new Vector3(0, 0, 0));
		
		Vector3 leftAnchorPos = leftAnchorSprite.transform.localPosition;
		// Puts the left anchor's left edge on the screen edge: with the edge at -640 and a width
		// of 100, x becomes -590.
		leftAnchorPos.x = leftScreenPos.x + leftAnchorSprite.GetBounds().size.x*0.5f;
		leftAnchorSprite.transform.localPosition = leftAnchorPos;
		
		Vector3 rightAnchorPos = rightAnchorSprite.transform.localPosition;
		// Moves the right anchor by the left anchor's distance from zero less half the right
		// anchor's width, subtracting when the left anchor is right of zero and adding otherwise.
		// With the left anchor at -590 and a right width of 100, the right anchor moves +540.
		if (leftAnchorPos.x > 0)
		{
			rightAnchorPos.x -= (Mathf.Abs(leftAnchorPos.x) - rightAnchorSprite.GetBounds().size.x*0.5f);
		}else
		{
			rightAnchorPos.x += (Mathf.Abs(leftAnchorPos.x) - rightAnchorSprite.GetBounds().size.x*0.5f);
		}
		rightAnchorSprite.transform.localPosition = rightAnchorPos;
	}
	
	public void SetupTiledWallsFloors()
	{
		//floor & walls
		float newFloorTiledLength = rightAnchorSprite.transform.localPosition.x - leftAnchorSprite.transform.localPosition.x + Mathf.Abs(leftAnchorSprite.GetBounds().size.x);
		
		Vector3 floorTiledPos = floorTiledSprite.transform.localPosition;
		floorTiledPos.x = leftAnchorSprite.transform.localPosition.x - Mathf.Abs(leftAnchorSprite.GetBounds().size.x*0.5f);
		floorTiledSprite.transform.localPosition = floorTiledPos;
		
		Vector2 newFloorDimensions = floorTiledSprite.dimensions;
		newFloorDimensions.x = newFloorTiledLength;
		floorTiledSprite.dimensions = newFloorDimensions;
		
		Vector3 wallTiledPos = wallTiledSprite.transform.localPosition;
		wallTiledPos.x = leftAnchorSprite.transform.localPosition.x - Mathf.Abs(leftAnchorSprite.GetBounds().size.x*0.5f);
		wallTiledSprite.transform.localPosition = wallTiledPos;
		
		Vector2 newWallDimensions = wallTiledSprite.dimensions;
		newWallDimensions.x = newFloorTiledLength;
		wallTiledSprite.dimensions = newWallDimensions;
	}
	
	public void StopItemTutorialHighlights()
	{
		foreach (StoreItem item in storeItems)
		{
			item.StopTutorialHighlight();
		}
	}
}
