/*
 * Shows the unlock offer for a locked shop and handles its buttons. SetupForShop must run before
 * Confirm_Btn, because it stores the shop that the button checks and unlocks. The question text is
 * split around the amount placeholder into two text meshes, with the coin icon between them, and
 * the row is centred. Button results go up the hierarchy by message.
 */
using UnityEngine;

public class LockedStorePopup : MonoBehaviour
{
	public tk2dTextMesh	shopTitleLabel;

	public tk2dTextMesh	preTextMesh;
	public tk2dTextMesh postTextMesh;
	
	public tk2dSprite		coinsIcon;
	
	public GameObject	confirmButton;
	
	private	Shop		myShop;

	public void SetupForShop(Shop shop)
	{
		myShop				= shop;
		
		Localiser.DoTextLocalisations(gameObject);
		string shopTitle = Language.Get("LOCKED_STORE_TITLE");
		shopTitle = shopTitle.Replace("[%storename]", myShop.shopTitle);
		shopTitleLabel.text = shopTitle;
		shopTitleLabel.Commit();
		
		string preAndPostText = Language.Get("LOCKED_STORE_QUESTION");
		string sampleString = "[%amount]";
		// The localized question is cut at the placeholder: the text before it goes in the pre
		// mesh, and the diamond count plus the text after it goes in the post mesh.
		int preIndex = preAndPostText.IndexOf(sampleString);
		
		string preString = preAndPostText.Substring(0, preIndex);
		
		int postIndex = preIndex + sampleString.Length;
		string postString = " " + shop.unlockDiamonds + preAndPostText.Substring(postIndex, (preAndPostText.Length - postIndex));
		
		Debug.Log("Pretext: '" + preString + "' postText: '" + postString + "'");
		
		preTextMesh.text = preString;
		preTextMesh.Commit();
		
		postTextMesh.text = postString;
		postTextMesh.Commit();
		
		float preTextWidth 		= preTextMesh.GetMeshDimensionsForString(preString).x;
		float coinIconWidth		= coinsIcon.GetBounds().extents.x;
		float postTextWidth 	= postTextMesh.GetMeshDimensionsForString(postString).x;

		// The icon's extents are half its width, so doubling them gives its full width. The row
		// starts at minus half the total. For example, widths 4 and 3 with extent 1 give a total
		// of 9, so the pre text sits at -4.5, the icon centre at 0.5 and the post text at 1.5.
		float totalTextWidth 	= preTextWidth + (coinIconWidth * 2) + postTextWidth;
		
		float placeHolderY = preTextMesh.transform.localPosition.y;
		float placeHolderZ = preTextMesh.transform.localPosition.z;
		preTextMesh.transform.localPosition = new Vector3( ( -totalTextWidth / 2 ), placeHolderY, placeHolderZ);
		
		coinsIcon.transform.localPosition = new Vector3(preTextWidth + coinIconWidth - ( totalTextWidth / 2 ), placeHolderY, placeHolderZ);
		
		postTextMesh.transform.localPosition = new Vector3(preTextWidth + (coinIconWidth  * 2) - ( totalTextWidth / 2 ), placeHolderY, placeHolderZ);
	}

	void Close_Btn()
	{
		AudioController.Play( "Close button click" );
		SendMessageUpwards("CloseLockedPopup");
	}

	void Confirm_Btn()
	{
		// Unlocking updates the player data first, then refreshes this shop's exteriors on the
		// street, then replaces this popup with the unlocked one.
		if( !PlayerModule.Instance().GetUserCanAffordShop(myShop) )
		{
			AudioController.Play( "Close button click" );
			SendMessageUpwards("ShowAffordPopup", myShop);
		}
		else
		{
			AudioController.Play( "Store bought sound" );
			PlayerModule.Instance().UserUnlockedShop(myShop);
			StreetBuilder.Instance.RemoveLockedExteriorForShop(myShop);
			
			StreetBuilder.Instance.ShowParticleForShop(myShop, true);
			SendMessageUpwards("ShopUnlockedPopup", myShop);
		}
	}
}
