/*
 * Builds the avatar's clothing as child objects: each Item becomes an instance of avatarItemPrefab
 * parented here, set up by its AvatarItem and kept in currentWearingItems, which removal, depth,
 * heels and hat hiding all walk. Items come from the current player's worn list or from saved data
 * for a player index, and skin sprites are then switched for heels. ReDressPlayer destroys every
 * tracked item, rebuilds from the current worn list and reapplies the last hat-hiding state. Awake
 * creates the list, so it must run before any dressing call.
 */
using UnityEngine;
using System.Collections;

public class AvatarDresser : MonoBehaviour 
{
	public GameObject avatarItemPrefab;
	public bool autoDressCurrentPlayer;

	/// <summary>
	/// One AvatarItem per instantiated item; items created outside PutOnItem are not tracked here.
	/// </summary>
	ArrayList currentWearingItems;

	/// <summary>
	/// Last value given to HideBigHatsForMakeup, so ReDressPlayer can apply it again to the new
	/// objects.
	/// </summary>
	bool hidingBigHats;
	
	void  Awake ()
	{
		currentWearingItems = new ArrayList();
	}
	
	void Start ()
	{
		if(autoDressCurrentPlayer)
		{
			DressUpForPlayer();
		}
	}

	public void DressUpForPlayer()
	{
		// For test players, default items are ensured before the worn list is read.
		if(GameBalancing.Instance().createTestPlayer)
		{
			PlayerModule.Instance().CheckNeedDefaultItems();
		}

		ArrayList wornItems = PlayerModule.Instance().GetWornItems();

		Debug.Log("There are " + wornItems.Count + " worn items for current player");

		PutOnItems(wornItems);

		AdjustHeels();
	}

	public void DressUpForPlayerIndex(int index)
	{
		Debug.Log("AvatarDresser DressUpForPlayerIndex:"+index);

		ArrayList wornItems = SaveModule.LoadWornItemsForIndex(index);

		Debug.Log("There are " + wornItems.Count + " loaded worn items for player index:"+ index);
		
	
		PutOnItems(wornItems);

		AdjustHeels();
	}
	
	public void ReDressPlayer()
	{
		// Walks from the end so that removing an entry never shifts one not yet visited.
		for(int i = currentWearingItems.Count; i > 0; i--)
		{
			AvatarItem currentAvatarItem = (AvatarItem) currentWearingItems[i-1];

			currentWearingItems.Remove(currentAvatarItem);

			DestroyImmediate(currentAvatarItem.gameObject);
		}

		PutOnItems(PlayerModule.Instance().GetWornItems());

		AdjustHeels();

		// The rebuilt objects start active, so the saved hat state is applied again.
		HideBigHatsForMakeup(hidingBigHats);
	}

	public void  PutOnItems (ArrayList items) 
	{
		foreach(Item item in items)
		{
			PutOnItem(item);
		}
	}
	
	public void  PutOnItem (Item item)
	{
		GameObject newItem = Instantiate(avatarItemPrefab) as GameObject;
		
		newItem.transform.parent = gameObject.transform;
		
		// Layering between items comes only from z, taken from wornLayerZ.
		newItem.transform.localPosition = new Vector3(0, 0, item.wornLayerZ);
		
		newItem.transform.localScale = new Vector3(1, 1, 1);
		newItem.name = item.itemName;
		
		AvatarItem newAvatarItem = newItem.GetComponent<AvatarItem>();
		
		newAvatarItem.SetupForItem(item);
		
		currentWearingItems.Add(newAvatarItem);
	}

	public void AdjustItemsZDepth()
	{
		foreach(AvatarItem avatarItem in currentWearingItems)
		{
			// Re-reads wornLayerZ, so a changed layer value takes effect without rebuilding the
			// items.
			avatarItem.transform.localPosition = new Vector3(0, 0, avatarItem.myItem.wornLayerZ);
		}
	}

	public void AdjustHeels()
	{
		bool shouldShowHeels = PlayerModule.Instance().CheckIsWearingHeels();
		
		foreach(AvatarItem avatarItem in currentWearingItems)
		{
			//Only adjust for skin items that have two different versions (a and b)
			if(avatarItem.myItem.itemType == Item.ItemType.Skin)
			{
				avatarItem.AdjustForHeels(shouldShowHeels);
			}
		}
	}

	

	#region Removing Items

	public void RemoveItems(ArrayList items)
	{
		foreach(Item item in items)
		{
			RemoveItem(item);
		}
	}

	public void RemoveItem(Item item)
	{
		AvatarItem itemToRemove = FindAvatarItemForItem(item);

		if(itemToRemove != null)
		{
			currentWearingItems.Remove(itemToRemove);
			
			DestroyImmediate(itemToRemove.gameObject);
		}
	}

	AvatarItem FindAvatarItemForItem(Item item)
	{
		foreach(AvatarItem currentAvatarItem in currentWearingItems)
		{
			if(currentAvatarItem.myItem == item)
			{
				return currentAvatarItem;
			}
		}
		// A missing match is logged and returned as null, which RemoveItem skips.
		Debug.LogWarning("No sprite to match item '" + item.itemName + "'");
		return null;
	}
	#endregion

	public void HideBigHatsForMakeup(bool hide)
	{
		hidingBigHats = hide;
		foreach(AvatarItem avatarItem in currentWearingItems)
		{
			// Matching is by substring of itemID, so any ID containing this text is hidden.
			if(avatarItem.myItem.itemID.Contains("TheBeachHut_hat"))
			{
				avatarItem.gameObject.SetActive(!hide);
			}
		}
	}
}
