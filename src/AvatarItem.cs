/*
 * Shows one worn item: the front sprite uses the item's file name, and names containing "_front"
 * also get a "_back" sprite at local z 22, which is otherwise hidden. AdjustForHeels switches a
 * skin sprite to the name with "a" replaced by "b".
 */
using UnityEngine;

public class AvatarItem : MonoBehaviour 
{
	public tk2dSprite itemSprite;
	public tk2dSprite itemSpriteBack;

	[HideInInspector] public Item myItem;

	public void SetupForItem(Item item)
	{
		myItem = item;

		itemSprite.SetSprite(item.itemShop.itemsSpriteCollectionData, item.fileName);

		itemSprite.transform.localScale = new Vector3(1, 1, 1);

		if(item.fileName.Contains("_front"))
		{
			string backName = item.fileName.Replace("_front", "_back");

			itemSpriteBack.SetSprite(item.itemShop.itemsSpriteCollectionData, backName);

			//Set scale to 1:1
			itemSprite.transform.localScale = new Vector3(1, 1, 1);

			Vector3 temp = itemSpriteBack.transform.localPosition;

			temp.z = 22;

			itemSpriteBack.transform.localPosition = temp;

			itemSpriteBack.gameObject.SetActive(true);
		}
		else
		{
			itemSpriteBack.gameObject.SetActive(false);
		}
	}

	public void AdjustForHeels(bool wearingHeels)
	{
		if(myItem.itemType != Item.ItemType.Skin)
		{
			return;
		}

		if(wearingHeels)
		{
			string heelsFileName = myItem.fileName.Replace("a", "b");

			// The one-argument SetSprite looks the name up in the collection already set, so
			// SetupForItem must run first.
			itemSprite.SetSprite(heelsFileName);
		}
		else
		{
			itemSprite.SetSprite(myItem.fileName);
		}
	}

}
