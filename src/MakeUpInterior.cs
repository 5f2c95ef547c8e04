/*
 * Places shop items like ShopInterior does, but with no filter on index or timed event and no
 * salon setup. It then swaps each item's sprite for the one named like it with a "_button" suffix.
 */
using UnityEngine;
using System.Collections;


public class MakeUpInterior : ShopInterior {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public override void PlaceItemsInPositions(StoreItem itemPrefab, Item[] shopItems)
	{
		Shop currentShop = PlayerModule.Instance().GetCurrentShop();
		Debug.Log ("Name: " + currentShop.shopName);
		
		storeItems = new ArrayList();
		
		int itemPositionIndex = 0;
		foreach(Item item in shopItems)
		{
			StoreItem newItem = (Instantiate(itemPrefab) as StoreItem);
			storeItems.Add(newItem);
			
			// With no holder in that slot the item is left unparented, so its local zero is the
			// world origin.
			if (itemHolders[item.shopPositionIndex] != null)
			{
				newItem.transform.parent = itemHolders[item.shopPositionIndex].gameObject.transform;
			}
			newItem.transform.localPosition = new Vector3(0, 0, 0);

			
			newItem.name = item.itemName;
			
			newItem.SetupForItem(item);
			
			tk2dSprite sprite = newItem.itemSprite.GetComponent<tk2dSprite>();
			// The sprite's current name with "_button" added picks the replacement sprite.
			string spriteNameString = sprite.CurrentSprite.name + "_button";
			sprite.SetSprite(spriteNameString);
			sprite.transform.localPosition = new Vector3(0, 0, -5);
			
			itemPositionIndex++;
		}
	}
}
