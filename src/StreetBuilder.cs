/*
 * Builds a street from two copies of the segment. Each copy gets one exterior per shop of the
 * current game package, and every exterior is kept in a list for later status and button updates.
 * Start also finds the in-game ad anchor in each segment's billboard and requests an ad for
 * players who have made no in-app purchase. The ad framework calls back with a loaded billboard or
 * an error. The singleton is set in Awake.
 */
using UnityEngine;
using System.Collections;

public class StreetBuilder : MonoBehaviour, Spil.SpilInGameAdsListener {
	
	public static StreetBuilder	Instance { get; private set; }
	
	public const float		segmentWidth	= 30f;
	
	public Transform		streetHolder;
	public GameObject		streetSegmentPrefab;
	public GameObject		storeExteriorPrefab;
	
	public Camera			streetCamera;
	
	[HideInInspector]
	public Transform[]		segments;

	private	InGameAd		inGameAd1, inGameAd2;
	
	private	ArrayList		shopExteriors;
	
	void	Awake()	{	Instance = this;	}
	
	void	Start()
	{
		// The scene's segment becomes the first segment, suffixed _A, and a clone suffixed _B sits
		// one segmentWidth to its right: x 0 gives x 30.
		GameObject newSegment = Instantiate( streetSegmentPrefab ) as GameObject;
		newSegment.name = streetSegmentPrefab.name + "_B";
		streetSegmentPrefab.name = streetSegmentPrefab.name + "_A";
		newSegment.transform.parent = streetHolder;
		
		Vector3 orgPos = streetSegmentPrefab.transform.localPosition;
		
		newSegment.transform.localPosition = new Vector3(orgPos.x + segmentWidth, orgPos.y, orgPos.z);
		
		segments = new Transform[2];
		segments[0] = streetSegmentPrefab.transform;
		segments[1] = newSegment.transform;
		
		shopExteriors = new ArrayList();

		// Each shop is built once per segment, so the list holds two exteriors per shop.
		for(int i = 0; i < segments.Length; i++)
		{
			MakeStreetShops( PlayerModule.Instance().GetCurrentGamePackage(), segments[i].transform );
		}
		
		
		// Renaming gives the two ad anchors distinct names.
		Transform	inGameAd1Trm = segments[0].FindChild("StoreExteriors").FindChild("AdBillboard").FindChild("InGameAd");
		inGameAd1Trm.name = "InGameAd1";
		inGameAd1	= inGameAd1Trm.gameObject.GetComponent<InGameAd>();
		
		
		Transform	inGameAd2Trm = segments[1].FindChild("StoreExteriors").FindChild("AdBillboard").FindChild("InGameAd");
		inGameAd2Trm.name = "InGameAd2";
		inGameAd2	= inGameAd2Trm.gameObject.GetComponent<InGameAd>();
		
		
		Debug.Log("#SBDR: In game ads are " + inGameAd1.transform.parent.parent.parent.name + ", " + inGameAd2.transform.parent.parent.parent.name);
		
		// if user hasn't made any IAP, show ad
		if( !PlayerModule.Instance().HasMadeIAP() )
		{
			RequestAd();
		}
		else
		{
			Debug.Log("#SBDR: user made IAP");
		}
	}

	private	void	MakeStreetShops(GamePackage gamePackage, Transform streetSeg)
	{
		foreach(Shop shop in gamePackage.shops)
		{
			MakeExteriorForShop(shop, streetSeg);
		}
	}

	private	void	MakeExteriorForShop(Shop shop, Transform streetSeg)
	{
		GameObject instance = Instantiate( storeExteriorPrefab ) as GameObject;
		instance.name = shop.shopName + "Store";
		
		instance.transform.parent = streetSeg.FindChild("StoreExteriors");
		
		ShopExterior shopExterior = instance.GetComponent<ShopExterior>();
		shopExterior.SetupForShop(shop);
		
		shopExterior.SetButtonCamera( streetCamera );
		
		shopExteriors.Add(shopExterior);
		
		instance.transform.localPosition = shop.exteriorPos;
		instance.transform.localScale = new Vector3(1,1,1);
	}
	
	public void RemoveLockedExteriorForShop(Shop shop)
	{
		// Exteriors are matched by shop name, so the exteriors of that shop in both segments
		// refresh their bubble and particles.
		foreach(ShopExterior shopExterior in shopExteriors)
		{
			if(shopExterior.myShop.shopName == shop.shopName)
			{
				shopExterior.UpdateForShopStatus();
			}
		}
	}

	public	void	ShowParticleForShop(Shop shop, bool show)
	{
		foreach(ShopExterior shopExterior in shopExteriors)
		{
			if(shopExterior.myShop.shopName == shop.shopName)
			{
				shopExterior.UpdateForShopStatus();
			}
		}
	}

	/// <summary>
	/// Applies the same screen limits to every exterior's button in both segments.
	/// </summary>
	public	void	ChangeButtonLimitForStores(float limit)
	{
		foreach(ShopExterior shopExterior in shopExteriors)
		{
			shopExterior.ChangeButtonXLimit(limit);
		}
	}

	
	// ads
	
	public void RequestAd()
	{
		if(FrameworkRunner.Instance != null)
		{
			Debug.Log("#SBDR: requesting in-game ad");
			FrameworkRunner.Instance.RequestInGameAd(this);
		}
		else
		{
			Debug.Log("#SBDR: requesting in-game ad but FWR IS NULL");
		}
	}
	
	public void AdDidLoadIngameAsset(GameObject billboard)
    {
		Debug.Log("#SBDR: AdDidLoadIngameAsset: '" + billboard.name + "'");
		Debug.Log("#SBDR: AdDidLoadIngameAsset position:" + billboard.transform.localPosition);
		Debug.Log("#SBDR: AdDidLoadIngameAsset scale:" + billboard.transform.localScale);
		Debug.Log("#SBDR: AdDidLoadIngameAsset rotation:" + billboard.transform.eulerAngles);
		
      	// The loaded billboard goes to the first anchor and a clone of it goes to the second, so
      	// each segment shows its own copy.
      	if(inGameAd1 != null)
		{
			Debug.Log("#SBDR: showing board 1");
			inGameAd1.SendAdObject(billboard, 1);
		}
		else
		{
			Debug.Log("#SBDR: inGameAd1 is NULL");
		}
	
		if(inGameAd2 != null)
		{
			Debug.Log("#SBDR: showing board 2");

			var	newBillboard	= Instantiate(billboard) as GameObject;
			inGameAd2.SendAdObject( newBillboard, 2 );
		}
		else
		{
			Debug.Log("#SBDR: inGameAd2 is NULL");
		}
    }

    /// <summary>
    /// A failed load is only logged, and no new request is made here.
    /// </summary>
    public void AdDidFailIngameAsset(string error)
    {
        Debug.Log("#SBDR: AdDidFailIngameAsset: '"+error+"'");
    }
}
