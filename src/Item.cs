/*
 * Holds one shop item: the fields filled from the shop asset, plus the ownership, wear and laundry
 * state that changes during play. A Shop calls SetupFromAsset (or SetupManual) to build the ID and
 * prices, and then ResetItem runs; saved progress is applied afterwards through LoadOwnedItem or
 * LoadWornItem. Buy, Unpack, Wear and Sell move boughtState through its stages. PutInLaundry and
 * CheckFinishedLaundry run a timed laundry cycle against the GameBalancing settings. The remaining
 * methods classify the item by type and tag and work out the offsets, scales and depth layer used
 * to place its sprite on the model, in the wardrobe and in the shop.
 */
using UnityEngine;

[System.Serializable]
public class Item {
	
	/// offset added to layerZ when worn, in case multiple items of same type.
	/// so that later ones are in front and kind of like layered.
	private const float layerTypeGapZ = 0.001f;
	
	/// these two defined in asset
	[SerializeField]
	public string itemName;
	[SerializeField]
	public string fileName;
	[SerializeField]
	public int buyCost;
	[SerializeField]
	public ItemType itemType;
	[SerializeField]
	public ItemSubType itemSubType;
	[SerializeField]
	public ItemTag[] itemTags;
	[SerializeField]
	public int shopPositionIndex;
	[SerializeField]
	public DresscodeStoreLoc dresscodeStoreLoc;
	[SerializeField]
	public string timedEventName;
	
	/// <summary>
	/// Values run on from None=0 without gaps; GetWardrobeDisplayScale tests album gear by the
	/// numeric range AlbumGearBkrd to AlbumGearText, so those four must stay next to each other.
	/// </summary>
	public enum ItemType{
		None=0,
		/// model parts
		Eyes,Hair,Skin,
		/// clothing things
		Top,Jacket,Pants,Skirt,Dress,Swimwear,
		Hat,Bag,Belt,Shawl,Gloves,Shoes,
		/// makeup
		Lipstick,EyeShadow,Blush,Facepaint,
		/// jewellery
        Bracelet, Necklace, Earring, Glasses,
		/// albumgear
		AlbumGearBkrd,AlbumGearFrame,AlbumGearSticker,AlbumGearText,
		/// Cupboard0 - underwear
		Underwear
	}
	
	/// opposite order to Cupboard categories.
	/// This is the order they're drawn onto the model.
	public enum ItemSubType{
		None,
		TankTop,LongSleevedShirt,
		Shorts,LongDress,Leggings,TransparentDress,
		Socks,Boots,Fascinator,Sweatband,
		OpenJacket,
		Jeans,
		FatDress,
		HighHeels,
		ShortDress,
		UnderwearTop,
		UnderwearBottom
	}
	
	/// Add tags to bottom here and in
	/// EN sharedresources
	/// Common sharedresources to add changes
	/// Backend mapping: types+subtypes+tags
	public enum ItemTag{
		/// <summary>
		/// Unknown sits below zero so it is never taken as a colour; IsItemSameTypeAndColour treats
		/// exactly the values 0 to 10 as colours, which is why Black to Grey carry fixed numbers.
		/// </summary>
		Unknown=-1,
		/// First 11 colours
		Black=0,White=1,Red=2,Orange=3,
		Yellow=4,Green=5,Blue=6,Purple=7,Pink=8,
		Brown=9,Grey=10,
		/// then patterns
		Animal,Army,Chequered,Flowers,
		Glitters,PolkaDots,Stripes,
		/// then Clothing Types - straightforward equivalents to Item Type: 
		Top,Jacket,Pants,Skirt,Dress,Swimwear,
		Shoes,
		/// more accessory types
		Hat,Bag,Belt,Scarf,Gloves,Jewellery,Glasses,
		/// Exclusive - not in dress code (when available)
		Exclusive,
		/// <summary>
		/// Takes the value one past Exclusive, so it equals the number of real tags; new tags go
		/// above it.
		/// </summary>
		NumTags
	}
	
	/// <summary>
	/// Read by GetDresscodeStoreOffset; ToLeft is value 0, so an unset field means ToLeft.
	/// </summary>
	public enum DresscodeStoreLoc{
		ToLeft,
		ToRight,
		Above,
		Below
	}
	
	/// <summary>
	/// Buy sets JustBought, Unpack sets Unpacked, Wear sets BeenWorn and Sell returns to Unowned;
	/// only Sell looks at the current state first.
	/// </summary>
	public enum BoughtState{
		Unowned,
		JustBought,
		Unpacked,
		BeenWorn
	}
	
	// stuff which is also defined in game
	public string itemID{get;private set;}
	public int sellCost{get;private set;}
	public bool isWorn{get;private set;}
	public bool isInLaundry{get;private set;}
	public long laundryStartTime{get;private set;}
	public float saleFactor{get;private set;}
	public BoughtState boughtState{get;private set;}
	public int boughtIndex{get;private set;}
	public Shop itemShop{get;private set;}
	public Cupboard.CupboardCategory cupboardCategory{get;private set;}
	public float wornLayerZ{get;private set;}
	public int timesWorn{get;private set;}
	
	/// both of these result in
	/// identical items going in
	public void SetupFromAsset(Shop shop)
	{
		// The ID joins the shop name and the item name with an underscore, so it is unique only
		// while item names are unique within a shop.
		itemID = shop.shopName + "_" + itemName;
		itemShop = shop;
		// Half the buy price, rounded by Mathf.RoundToInt, which sends halves to the even integer:
		// buyCost 25 gives 12.5 and then 12, and buyCost 30 gives 15.
		sellCost = Mathf.RoundToInt(buyCost * 0.5f);
		// Only this path derives the cupboard category from the type; SetupManual leaves it
		// Unknown, so manual items skip the category branches in GetWardrobeDisplayScale.
		cupboardCategory = Cupboard.GetCategoryForType(itemType);
		ResetItem();
	}
	
	public void SetupManual(Shop shop,string iName,string sName,ItemType type)
	{
		itemID = shop.shopName + "_" + iName;
		itemShop = shop;
		cupboardCategory = Cupboard.CupboardCategory.Unknown;
		itemName = iName;
		fileName = sName;
		itemType = type;
		// An empty array rather than null, so the loops over tags simply see no tags.
		itemTags = new ItemTag[]{};
		ResetItem();
	}
	
	/// <summary>
	/// Puts the item back to unowned, unworn and out of laundry, with a sale factor of 1;
	/// boughtIndex, wornLayerZ and laundryStartTime are left as they were.
	/// </summary>
	public void ResetItem()
	{
		boughtState = BoughtState.Unowned;
		isWorn = false;
		isInLaundry = false;
		saleFactor = 1f;
		timesWorn = 0;
	}
	
	/// <summary>
	/// Restores saved state in one step; a saved time of 0 means the item is not in laundry, and
	/// any other value becomes the start time that GetLaundryTimeRemaining measures from.
	/// </summary>
	public void LoadOwnedItem(BoughtState bState,int boughtIndex,bool worn,float layerZ,long time,int timesW)
	{
		boughtState = bState;
		this.boughtIndex = boughtIndex;
		isWorn = worn;
		wornLayerZ = layerZ;
		if (time == 0){
			isInLaundry = false;
		}
		else{
			isInLaundry = true;
			laundryStartTime = time;
		}
		timesWorn = timesW;
	}
	
	/// <summary>
	/// Marks the item worn at a saved depth without changing boughtState or timesWorn, unlike Wear.
	/// </summary>
	public void LoadWornItem(float layerZ)
	{
		isWorn = true;
		wornLayerZ = layerZ;
	}
	
	/// <summary>
	/// Returns the price charged: buyCost times saleFactor, cut toward zero by the int cast; with
	/// the saleFactor of 1 set by ResetItem, buyCost 25 costs 25.
	/// </summary>
	public int Buy()
	{
		boughtState = BoughtState.JustBought;
		return (int)(buyCost * saleFactor);
	}
	
	/// <summary>
	/// Selling an unowned item changes nothing and earns 0. Otherwise the worn and laundry flags
	/// are cleared and the fixed sellCost is paid whatever saleFactor is; timesWorn is kept.
	/// </summary>
	public int Sell()
	{
		if (boughtState == BoughtState.Unowned){
			return 0;
		}
		boughtState = BoughtState.Unowned;
		isWorn = false;
		isInLaundry = false;
		return sellCost;
	}
	
	public void Unpack()
	{
		boughtState = BoughtState.Unpacked;
	}
	
	/// <summary>
	/// timesWorn counts every call, including repeats while the item is already worn. isWorn is set
	/// before GetLayerZ runs, and GetLayerZ asks PlayerModule how many worn items share this type
	/// and subtype.
	/// </summary>
	public void Wear()
	{
		boughtState = BoughtState.BeenWorn;
		isWorn = true;
		timesWorn++;
		wornLayerZ = GetLayerZ();
	}
	
	/// <summary>
	/// Only clears the flag; wornLayerZ and boughtState stay as they are.
	/// </summary>
	public void Unwear()
	{
		isWorn = false;
	}
	
	/// e.g. change between tops -- need the old one
	/// to always come off first
	public void AdjustWearLayer()
	{
		// Adds 0.001 per call, so two calls move a layer of -10.002 up to -10.0.
		wornLayerZ += layerTypeGapZ;
	}
	
	public void PutInLaundry()
	{
		// The start time comes from UtilityFunctions.GetSecondsSinceEpoch, and
		// GetLaundryTimeRemaining counts down from it.
		isInLaundry = true;
		laundryStartTime = UtilityFunctions.GetSecondsSinceEpoch();
	}
	
	public void TakeOutLaundry()
	{
		isInLaundry = false;
		// Passes the item to SaveModule straight after the flag is cleared.
		SaveModule.SaveItemInLaundry(this);
	}
	
	public System.TimeSpan CheckFinishedLaundry()
	{
		// An item that is not in laundry returns one second rather than zero, so it never looks
		// finished. An item in laundry whose remaining time is zero or less is taken out and
		// saved.
		System.TimeSpan span = new System.TimeSpan(0,0,1);
		if (!isInLaundry)
		{
			return span;
		}
		span = GetLaundryTimeRemaining();
		if(span.TotalSeconds <= 0)
		{
			TakeOutLaundry();
		}
		return span;
	}
	
	public System.TimeSpan GetLaundryTimeRemaining()
	{
		// Converts laundryHours to whole seconds, e.g. 1.5 hours gives 5400; quickLaundry replaces
		// this with 20 seconds.
		int seconds = (int)(GameBalancing.Instance().laundryHours*60*60);
		if (GameBalancing.Instance().quickLaundry)
		{
			seconds = 20;
		}
		// UtilityFunctions works out how many of those seconds are left since laundryStartTime.
		int remaining = UtilityFunctions.GetSecondsRemainingFrom(laundryStartTime,seconds);
		System.TimeSpan span = new System.TimeSpan(0,0,remaining);
		return span;
	}
	
	public bool CheckHasTag(ItemTag tag)
	{
		// With no tag array at all, the item has no tags.
		if (itemTags == null){
			return false;
		}
		foreach(ItemTag lTag in itemTags)
		{
			if (lTag == tag)
			{
				return true;
			}
		}
		return false;
	}
	
	public bool CheckIsAlbumArt()
	{
		// The same four types that GetWardrobeDisplayScale picks out by numeric range.
		if (itemType == ItemType.AlbumGearBkrd ||
			itemType == ItemType.AlbumGearFrame ||
			itemType == ItemType.AlbumGearSticker ||
			itemType == ItemType.AlbumGearText)
		{
			return true;
		}
		return false;
	}
	
	public bool CheckIsMakeup()
	{
		if (itemType == ItemType.Blush ||
			itemType == ItemType.EyeShadow ||
			itemType == ItemType.Facepaint ||
			itemType == ItemType.Lipstick)
		{
			return true;
		}
		return false;
	}
	
	public bool CheckIsJewelery()
	{
		// Besides the four jewellery types, any item whose name contains "fascinator" counts,
		// matched case-sensitively; in one shop this gives it the doubled jewellery scale in
		// GetShopDisplayScale.
		if (itemType == ItemType.Necklace ||
			itemType == ItemType.Bracelet ||
			itemType == ItemType.Earring ||
			itemType == ItemType.Glasses ||
			itemName.Contains("fascinator"))
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// The model-part types; Shop.CheckIfSalon asks this of every item in a shop.
	/// </summary>
	public bool CheckIsSalon()
	{
		if (itemType == ItemType.Skin ||
			itemType == ItemType.Eyes ||
			itemType == ItemType.Hair)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// True if any tag is Exclusive; Shop.CheckIfExclusive asks this of every item.
	/// </summary>
	public bool CheckIsExclusive()
	{
		foreach(ItemTag tag in itemTags)
		{
			if (tag == ItemTag.Exclusive){
				return true;
			}
		}
		return false;
	}
	
	public bool CheckIsFatDress()
	{
	    /// fat dresses are in
	    if(itemShop.shopName == "KooKooDresses")
		{
			// Decided by shop name and item name alone, not by the FatDress subtype.
			if(itemName == "dress1a"||
			   itemName == "dress1b"||
			   itemName == "dress4a"||
			   itemName == "dress4b")
			{
				return true;
			}
		}
		return false;
	}
	
	public bool IsItemSameTypeAndColour(Item otherItem)
	{
		// Items of different type never match. Only tags 0 to 10, the colours, are compared, and
		// patterns and clothing tags are skipped. For example, a Top tagged Red and Stripes
		// matches a Top tagged Red and Flowers on Red, while a Red Top and a Red Skirt do not
		// match.
		if (itemType != otherItem.itemType)
		{
			return false;
		}
		foreach(ItemTag ourTag in itemTags)
		{
			if ((int)ourTag < 0 || (int)ourTag > 10)
			{
				continue;
			}
			foreach(ItemTag theirTag in otherItem.itemTags)
			{
				if ((int)theirTag < 0 || (int)theirTag > 10)
				{
					continue;
				}
				/// found the same colour tag
				if (ourTag == theirTag)
				{
					Debug.Log(string.Empty + itemName + " is same type and colour as " + otherItem.itemName);
					Debug.Log("Because " + ourTag + " is same tag as " + theirTag);
					return true;
				}
			}
		}
		return false;

	}
	
	/// <summary>
	/// Each component of GetDisplayOffset is multiplied by the wardrobe scale, e.g. offset (5,-83)
	/// at scale 1 stays (5,-83).
	/// </summary>
	public Vector2 GetWardrobeScaledOffset()
	{
		Vector2 offset = GetDisplayOffset();
		float scale = GetWardrobeDisplayScale();
		return new Vector2(offset.x * scale,offset.y * scale);
	}
	
	/// <summary>
	/// Same as the wardrobe version with the shop scale; a necklace with offset (10,-137) where the
	/// shop scale is 2 gives (20,-274).
	/// </summary>
	public Vector2 GetShopScaledOffset()
	{
		Vector2 offset = GetDisplayOffset();
		float scale = GetShopDisplayScale();
		return new Vector2(offset.x * scale,offset.y * scale);
	}
	
	/// Hacks because the item sprites contain alpha around them.
	public Vector2 GetDisplayOffset()
	{
		// The first matching branch wins, so single items and shop-plus-type cases come before
		// subtype cases, and subtypes come before their type: a Fascinator hat gets (-6,-234), not
		// the Hat offset (0,-189). Types with no branch, such as Skin, Hair, Eyes, Belt, Gloves,
		// Underwear and album gear, return (0,0).
		float offsetX = 0;
		float offsetY = 0;
		if (itemName == "vampirecape1")
		{
			offsetX = 2f;
			offsetY = -12f;
		}
		else if (itemName == "pumpkindress1")
		{
			offsetX = 2f;
			offsetY = -37f;
		}
		else if (itemID.Contains("Shimmer_dress4"))
		{
		    /// this one just needs a y offset... everything which 
		    /// fits in with her body just slightly better
			offsetY = 0;
		}
		else if (itemShop.shopName == "Jewelz" && 
			    (itemName == "necklace1a" || itemName == "necklace1b"))
		{
		    offsetX = 11;
		    offsetY = -137;
		}
		else if (itemShop.shopName == "KooKooDresses" && 
			    (itemName == "dress4a" || itemName == "dress2b" || itemName == "dress2a" ))
		{
		    offsetX = 4;
		    offsetY = -45;
		}
		else if (itemShop.shopName == "KooKooDresses" && 
			    (itemName == "dress1b" || itemName == "dress1a" ))
		{
		    offsetX = 5;
		    offsetY = -54;
		}
		else if (itemShop.shopName == "KooKooDresses" && itemType == ItemType.Dress)
		{
			offsetX = 3;
			offsetY = 0;
		}
		else if (itemShop.shopName == "BohoGirl" && itemType == ItemType.Dress)
		{
			offsetX = 0;
			offsetY = 34;
		}
		else if (itemShop.shopName == "TheBeachHut" && itemType == ItemType.Skirt)
		{
			offsetY = 88;
		}
		else if (itemShop.shopName == "TheBeachHut" &&  itemType == ItemType.Dress)
		{
			offsetX = 0;
			offsetY = 26;
		}
		else if (itemID.Contains("BohoGirl_vest"))
		{
			offsetX = 10f;
			offsetY = -77;
		}
		else if(itemSubType == ItemSubType.Shorts)
		{
			// Checked ahead of the Pants branch, so any item with the Shorts subtype gets (0,3)
			// and never the Pants offset (0,68).
			offsetY = 3f;
		}
		else if (itemSubType == ItemSubType.Fascinator)
		{
			offsetX = -6;
			offsetY = -234;
		}
		else if (itemSubType == ItemSubType.Socks)
		{
			offsetX = -14;
			offsetY = 174;
		}
		else if (itemSubType == ItemSubType.Boots)
		{
			offsetX = -13;
			offsetY = 204;
		}
		else if (itemType == ItemType.Shoes)
		{
			offsetX = -6;
			offsetY = 231;
		}
		else if (itemType == ItemType.Pants)
		{
			offsetY = 68;
		}
		else if (itemType == ItemType.Skirt)
		{
			offsetY = -8;
		}
		else if (itemType == ItemType.Dress)
		{
			offsetY = -70;
		}
		else if(itemType == ItemType.Top)
		{
			offsetX = 5;
			offsetY = -83;
		}
		else if(itemType == ItemType.Jacket)
		{
			offsetX = 2;
			offsetY = -105;
		}
		else if(itemType == ItemType.Glasses){
			offsetX = 5;
			offsetY = -204;
		}else if(itemType == ItemType.Swimwear){
			offsetX = 5;
			offsetY = -75;
		}else if(itemType == ItemType.Bag){ 
			offsetX = 92;
			offsetY = 66;
		}else if(itemType == ItemType.Shawl){
			offsetX = 5;
			offsetY = -139;
		}else if(itemType == ItemType.Hat){
			offsetY = -189;
		}else if(itemType == ItemType.Necklace){
			offsetX = 10; 
			offsetY = -137;
		}else if(itemType == ItemType.Earring){
		 	offsetX = 5;
			offsetY = -191;
		}else if(itemType == ItemType.Bracelet){
		 	offsetX = 75;
			offsetY = -6;
		}else if(itemType == ItemType.Lipstick){
		 	offsetX = 4;
			offsetY = -183;
		}else if(itemType == ItemType.Blush){
		 	offsetX = 4;
			offsetY = -194;
		}else if(itemType == ItemType.Facepaint){
		 	offsetX = 4;
			offsetY = -194;
		}else if(itemType == ItemType.EyeShadow){
		 	offsetX = 6;
			offsetY = -209;
		}
		
		return new Vector2(offsetX,offsetY);
	}
	
	/// <summary>
	/// The first match wins: named items and shop-plus-type cases are checked before the cupboard
	/// category, and anything unmatched draws at 1. Album gear is picked out by its numeric type
	/// range and gets 0.5.
	/// </summary>
	public float GetWardrobeDisplayScale()
	{
		/// vampire cape scale
		if (itemName == "vampirecape1")
		{
			return 0.65f;
		}
		else if (itemID.Contains("Shimmer_dress4"))
		{
			return 0.8f;
		}
		else if (itemShop.shopName == "TheBeachHut" && itemType == ItemType.Skirt)
		{
			return 0.85f;
		}
		else if (itemShop.shopName == "TheBeachHut" &&  itemType == ItemType.Dress)
		{
			return 0.7f;
		}
		else if (itemShop.shopName == "BohoGirl" && itemType == ItemType.Dress)
		{
			return 0.7f;
		}
		else if (itemShop.shopName == "KooKooDresses" && 
			    (itemName == "dress3a" || itemName == "dress3b" || itemName == "dress6b" ))
		{
			return 0.85f;
		}
		else if (itemShop.shopName == "KooKooDresses" && 
			    (itemName == "dress5a" || itemName == "dress5b" ))
		{
			return 0.75f;
		}
		else if (itemShop.shopName == "KooKooDresses" && itemName == "dress6a")
		{
			return 0.65f;
		}
		else if (cupboardCategory == Cupboard.CupboardCategory.Jewellery){
			return 3;
		}else if (cupboardCategory == Cupboard.CupboardCategory.Blushes){
			return 3;
		}else if (cupboardCategory == Cupboard.CupboardCategory.EyeShadows){
			return 4;
		}else if (cupboardCategory == Cupboard.CupboardCategory.Facepaints){
			return 3;
		}else if (cupboardCategory == Cupboard.CupboardCategory.Lipsticks){
			return 5;
		}else if (cupboardCategory == Cupboard.CupboardCategory.Shoes){
			return 1.3f;
		}else if (cupboardCategory == Cupboard.CupboardCategory.Glasses){
			return 2;
		}else if (	(int)itemType >= (int)ItemType.AlbumGearBkrd &&
					(int)itemType <= (int)ItemType.AlbumGearText){
			return 0.5f;
		}
		return 1;
	}
	
	public float GetShopDisplayScale()
	{
		// Album gear gets 0.28 for three named ribbons, 0.45 for backgrounds and 0.56 for the
		// other kinds; jewellery gets 2 only in one named shop; everything else gets 1.
		if (CheckIsAlbumArt()){
			if (itemName == "pinkdotsribbon" ||
				itemName == "yellowstripesribbon" ||
				itemName == "bluedotsribbon"){
				return 0.28f;
			}else if (itemType == ItemType.AlbumGearBkrd){
				return 0.45f;
			}else{
				// Frame, Sticker, Text
				return 0.56f;
			}
		}else if (CheckIsJewelery() && itemShop.shopName == "Jewelz"){
			return 2;
		}
		return 1;
	}
	
	/// bigger layerZ == better drawn on front
	public float GetLayerZ()
	{
		// Starts at -22, which is also the result for types with no branch (None, album gear) and
		// for hats other than fascinators and sweatbands.
		float layer = -22;
		// Tested before any type, so a TransparentDress sits at -12 whatever its itemType.
		if (itemSubType == ItemSubType.TransparentDress)
		{
			layer = -12;
		}
		else if (itemType == ItemType.Hat)
		{
			if (itemSubType != ItemSubType.Fascinator &&
				itemSubType != ItemSubType.Sweatband)
			{
				layer = -22;
			}
			else if (itemSubType == ItemSubType.Fascinator)
			{
				layer = -21;
			}
			else if (itemSubType == ItemSubType.Sweatband)
			{
				layer = -20;
			}			
		}else if(itemType == ItemType.Gloves){
			layer = -19;
		}else if(itemType == ItemType.Earring){
			layer = -18;
		}else if(itemType == ItemType.Hair){
			layer = -17;
		}else if(itemType == ItemType.Glasses){
			layer = -16;
		}else if(itemType == ItemType.Bag){
			layer = -16;
		}else if(itemType == ItemType.Belt){
			layer = -16;
		}else if(itemType == ItemType.Shawl){
			layer = -16;
		}else if(itemType == ItemType.Bracelet){
			layer = -15;
		}else if(itemType == ItemType.Necklace){
			layer = -15;
		}else if(itemType == ItemType.Facepaint){
			layer = -14;
		}else if(itemType == ItemType.Blush){
			layer = -13;
		}else if(itemType == ItemType.Lipstick){
			layer = -13;
		}else if(itemType == ItemType.EyeShadow){
			layer = -13;
		}else if(itemType == ItemType.Jacket){
			layer = -13;
		}else if(itemType == ItemType.Top){
			if (itemSubType == ItemSubType.TankTop)
			{
				layer = -11;
			}
			else if (itemSubType == ItemSubType.LongSleevedShirt)
			{
				layer = -8;
			}
			else{
				layer = -10;
			}
		}else if(itemType == ItemType.Dress){
			layer = -9;
		}else if(itemType == ItemType.Skirt){
			layer = -7;
		}else if(itemType == ItemType.Shoes){
			layer = -6;
		}else if(itemType == ItemType.Pants){
			if (itemSubType == ItemSubType.Leggings)
			{
				layer = -3;
			}
			else{
				layer = -5;
			}
		}else if(itemType == ItemType.Swimwear){
			layer = -4;
		}else if(itemType == ItemType.Eyes){
			layer = -2;
		}
		else if(itemType == ItemType.Underwear){
			layer = -1;
		}
		else if(itemType == ItemType.Skin){
			layer = 0;
		}
		
		/// adjust for multiple items of like type 
		int sameItemCount = PlayerModule.Instance().CountWornItemsOfType(itemType,itemSubType);
		// Each counted item of the same type and subtype lowers the result by another 0.001: a
		// plain Top at -10 with two such items counted gives -10 - 3 * 0.001 = -10.003.
		float layerZ = layer - ((sameItemCount+1) * layerTypeGapZ);
		
		return layerZ;
	}
	
	/// any additional dress code offsets are handled here
	public Vector2 GetDresscodeStoreOffset()
	{
		// Moves 100 sideways or 60 up or down, one axis only; an unset location means ToLeft and
		// gives (-100,0).
		float x = 0;
		float y = 0;
		if (dresscodeStoreLoc == DresscodeStoreLoc.ToLeft)
		{
			x = -100;
		}
		else if (dresscodeStoreLoc == DresscodeStoreLoc.ToRight)
		{
			x = 100;
		}
		else if (dresscodeStoreLoc == DresscodeStoreLoc.Above)
		{
			y = 60;
		}
		else if (dresscodeStoreLoc == DresscodeStoreLoc.Below)
		{
			y = -60;
		}
		return new Vector2(x,y);
	}
	
	public static string GetDressCodeSpriteNameForTag(ItemTag tag)
	{
		// Tags with no branch, such as Unknown, NumTags or any newly added tag, log a warning and
		// return the bare prefix "dcicon_".
		string trimmedName = string.Empty;
		if (tag == ItemTag.Pants)
		{
			trimmedName = "t_pants";
		}
		else if (tag == ItemTag.Top)
		{
			trimmedName = "t_top";
		}
		else if (tag == ItemTag.Skirt)
		{
			trimmedName = "t_skirt";
		}
		else if (tag == ItemTag.Dress)
		{
			trimmedName = "t_dress";
		}
		else if (tag == ItemTag.Jacket)
		{
			trimmedName = "t_jacket";
		}
		else if (tag == ItemTag.Shoes)
		{
			trimmedName = "t_shoe";
		}
		else if (tag == ItemTag.Swimwear)
		{
			trimmedName = "t_swimwear";
		}
		else if (tag == ItemTag.Bag)
		{
			trimmedName = "t_bag";
		}
		else if (tag == ItemTag.Hat)
		{
			trimmedName = "t_hat";
		}
		else if (tag == ItemTag.Jewellery)
		{
			trimmedName = "t_jewellery";
		}
		else if (tag == ItemTag.Glasses)
		{
			trimmedName = "t_glasses";
		}
		else if (tag == ItemTag.Scarf)
		{
			trimmedName = "t_scarf";
		}
		else if (tag == ItemTag.Belt)
		{
			trimmedName = "t_belt";
		}
		else if (tag == ItemTag.Gloves)
		{
			trimmedName = "t_gloves";
		}
		else if (tag == ItemTag.Black)
		{
			trimmedName = "c_black";
		}
		else if (tag == ItemTag.White)
		{
			trimmedName = "c_white";
		}
		else if (tag == ItemTag.Red)
		{
			trimmedName = "c_red";
		}
		else if (tag == ItemTag.Yellow)
		{
			trimmedName = "c_yellow";
		}
		else if (tag == ItemTag.Blue)
		{
			trimmedName = "c_blue";
		}
		else if (tag == ItemTag.Green)
		{
			trimmedName = "c_green";
		}
		else if (tag == ItemTag.Orange)
		{
			trimmedName = "c_orange";
		}
		else if (tag == ItemTag.Purple)
		{
			trimmedName = "c_purple";
		}
		else if (tag == ItemTag.Pink)
		{
			trimmedName = "c_pink";
		}
		else if (tag == ItemTag.Brown)
		{
			trimmedName = "c_brown";
		}
		else if (tag == ItemTag.Grey)
		{
			trimmedName = "c_grey";
		}
		else if (tag == ItemTag.Stripes)
		{
			trimmedName = "p_stripes";
		}
		else if (tag == ItemTag.PolkaDots)
		{
			trimmedName = "p_polka";
		}
		else if (tag == ItemTag.Chequered)
		{
			trimmedName = "p_chequered";
		}
		else if (tag == ItemTag.Flowers)
		{
			trimmedName = "p_flowers";
		}
		else if (tag == ItemTag.Animal)
		{
			trimmedName = "p_animal";
		}
		else if (tag == ItemTag.Army)
		{
			trimmedName = "p_army";
		}
		else if (tag == ItemTag.Glitters)
		{
			trimmedName = "p_glitters";
		}
		else if (tag == ItemTag.Exclusive)
		{
			trimmedName = "x_exclusive";
		}
		else
		{
			Debug.LogWarning("Cant' find dress code sprite for item tag " + tag);
		}
		return "dcicon_" + trimmedName;
	}
	
	public static string GetDressCodeTextForTag(ItemTag tag)
	{
		string spriteName = GetDressCodeSpriteNameForTag(tag);
		// The sprite name doubles as the Language key, so a sprite and its label share one name.
		string clothName = Language.Get(spriteName);
		return clothName;
	}
	
	public static string GetDressCodeTutorialTextForTag(ItemTag tag)
	{
		string spriteName = GetDressCodeSpriteNameForTag(tag);
		// Tutorial text uses the same key with "_tutorial" appended, e.g. dcicon_c_red_tutorial.
		string clothName = Language.Get(spriteName + "_tutorial");
		return clothName;
	}
}
