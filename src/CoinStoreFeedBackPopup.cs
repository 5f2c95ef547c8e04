/*
 * Fills a popup with either a title and plain text or a title and a message whose "[%amount]"
 * placeholder is replaced by a coin icon and the amount. In the coin case the message is split
 * around the placeholder, and both texts and the icon are laid out in one row centred on x zero.
 * The icon's world position is then handed to the HUD as the start point for animated money.
 */
using UnityEngine;

public class CoinStoreFeedBackPopup : MonoBehaviour {

	public tk2dTextMesh titleTextMesh;
	public tk2dTextMesh infoTextMesh;

	public tk2dTextMesh preTextMesh;
	public tk2dTextMesh postTextMesh;
	public tk2dSprite coinsIcon;


	// Use this for initialization
	void Start () {
		Localiser.DoTextLocalisations(this.gameObject);
	}

	public void SetupForInfo(string title, string text)
	{
		titleTextMesh.gameObject.SetActive(true);
		infoTextMesh.gameObject.SetActive(true);
		preTextMesh.gameObject.SetActive(false);
		postTextMesh.gameObject.SetActive(false);
		coinsIcon.gameObject.SetActive(false);

		titleTextMesh.text = title;
		titleTextMesh.Commit();

		infoTextMesh.text = text;
		infoTextMesh.Commit();
	}

	public void SetupForCoinsSuccess(string title, string text, int amount)
	{
		titleTextMesh.gameObject.SetActive(true);
		infoTextMesh.gameObject.SetActive(false);
		preTextMesh.gameObject.SetActive(true);
		postTextMesh.gameObject.SetActive(true);
		coinsIcon.gameObject.SetActive(true);

		titleTextMesh.text = title;
		titleTextMesh.Commit();


		string insertString = "[%amount]";
		//split string by [%amount]
		int amountIndex = text.IndexOf(insertString);
		
		string preText = text.Substring(0, amountIndex);

		int restIndex = amountIndex + insertString.Length;

		// For "You got [%amount] coins" and amount 50, preText is "You got " and postText is " 50
		// coins".
		string postText = " "+amount + text.Substring(restIndex, text.Length - restIndex);

		Debug.Log("Pretext: '"+preText+"' postText: '"+postText+"'");

		preTextMesh.text = preText;
		preTextMesh.Commit();
		postTextMesh.text = postText;
		postTextMesh.Commit();

		float preLength =  preTextMesh.GetMeshDimensionsForString(preText).x;
		float iconSize = coinsIcon.GetBounds().extents.x;
		float postLength = postTextMesh.GetMeshDimensionsForString(postText).x;

		// Extents are half-widths, hence doubled; with pre 100, icon 10 and post 50 the total is
		// 170, giving x values of -85, 25 and 35.
		float totalLength = (preLength) + (iconSize * 2) + postLength;
		
		Debug.Log("preLength: " + preLength);
		Debug.Log("icon size " + iconSize);
		Debug.Log("postLength: " + postLength);
		Debug.Log("totalLength: "+ totalLength);

		float yOffset = preTextMesh.transform.localPosition.y;
		float zOffset = preTextMesh.transform.localPosition.z;


		preTextMesh.transform.localPosition = new Vector3( -totalLength / 2, yOffset, zOffset);
		coinsIcon.transform.localPosition = new Vector3(preLength + iconSize - (totalLength /2), yOffset, zOffset);	
		postTextMesh.transform.localPosition = new Vector3(preLength + (iconSize*2) - (totalLength /2), yOffset, zOffset);

		WorldModule.Instance().currentHUDManager.animatedMoneyStartScreenPos = Camera.main.WorldToScreenPoint(coinsIcon.transform.position);
	}

}
