/*
 * Shows the localized unlock message with the shop's title. Either button asks an ancestor to
 * close the popup, passing back the shop stored by SetupForShop.
 */
using UnityEngine;

public class UnlockedStorePopup : MonoBehaviour
{
	public tk2dTextMesh	unlockMessageLabel;
	
	private Shop		myShop;
	
	public void SetupForShop(Shop shop)
	{
		Localiser.DoTextLocalisations(gameObject);
		
		myShop = shop;
		
		string unlockedMessage = Language.Get("UNLOCKED_STORE");
		unlockedMessage = unlockedMessage.Replace("[%storename]", myShop.shopTitle);
		unlockMessageLabel.text = unlockedMessage;
		unlockMessageLabel.Commit();
	
	}
	
	
	
	void Ok_Btn()
	{
		SendMessageUpwards("CloseUnlockedPopup", myShop);
	}
	
	void Close_Btn()
	{
		SendMessageUpwards("CloseUnlockedPopup", myShop);
	}
}
