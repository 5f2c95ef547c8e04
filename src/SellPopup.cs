/*
 * Builds a sell confirmation. SetupWithItem splits the localised question around an amount
 * placeholder, fills two text meshes, and lays them out centred on zero with the coin or diamond
 * icon between them. Yes_Btn sells the item once, records the icon's screen position as the start
 * of the money animation, and hides the popup when that animation ends. No_Btn just hides the
 * popup.
 */
using UnityEngine;

public class SellPopup : MonoBehaviour
{
    public tk2dTextMesh preTextMesh;
    public tk2dTextMesh postTextMesh;
    public tk2dSprite coinsIcon;
    private Item myItem;
    private bool coinsGiven = false;

    public void SetupWithItem(Item item)
    {
        myItem = item;
        coinsGiven = false;
        int sellCost = item.sellCost;
        // A negative sellCost means the price is in diamonds, and only its magnitude is shown.
        if (sellCost < 0)
        {
            sellCost = -sellCost;
            coinsIcon.SetSprite("diamond_icon");
        }
        else
        {
            coinsIcon.SetSprite("coin_icon");
        }

        // Get the text
        Localiser.DoTextLocalisations (this.gameObject);
        string questionStr = Language.Get("WARDROBE_SELL_QUESTION");
        string stringToSplit = "[%amount]";
        // The localised question must contain the placeholder; if it does not, IndexOf returns -1
        // and Substring throws.
        int start = questionStr.IndexOf(stringToSplit);
        string preText = questionStr.Substring(0, start);
        int end = start + stringToSplit.Length;
        string postText = " " + sellCost + questionStr.Substring(end, questionStr.Length - end);

        Debug.Log("Pretext: '" + preText + "' postText: '" + postText + "'");

        // Size everything up
        preTextMesh.text = preText;
        preTextMesh.Commit();
        postTextMesh.text = postText;
        postTextMesh.Commit();
        float preLength = preTextMesh.GetMeshDimensionsForString(preText).x;
        float iconSize = coinsIcon.GetBounds().extents.x;
        float postLength = postTextMesh.GetMeshDimensionsForString(postText).x;
        // Icon extents are half-widths, so they are doubled to get the full width. Example: pre
        // 100, extents 10 and post 60 give a total of 180, so the pre text starts at -90, the icon
        // centre sits at 20 and the post text starts at 30.
        float totalLength = preLength + iconSize * 2 + postLength;
        Debug.Log("preLength: " + preLength);
        Debug.Log("icon size " + iconSize);
        Debug.Log("postLength: " + postLength);
        Debug.Log("totalLength: " + totalLength);

        // Move things around

        float posY = preTextMesh.transform.localPosition.y;
        float posZ = preTextMesh.transform.localPosition.z;
        preTextMesh.transform.localPosition = new Vector3((-totalLength / 2), posY, posZ);
        coinsIcon.transform.localPosition = new Vector3((preLength + iconSize - (totalLength / 2)), posY, posZ);
        postTextMesh.transform.localPosition = new Vector3((preLength + iconSize * 2) - totalLength / 2, posY, posZ);
    }

    void Yes_Btn()
    {
        // Stops a second tap from selling the item again while the delayed hide is pending.
        if (coinsGiven)
            return;
        coinsGiven = true;
        WorldModule.Instance().currentHUDManager.animatedMoneyStartScreenPos = Camera.main.WorldToScreenPoint(coinsIcon.transform.position);
        WardrobeDresser.Instance.SellItem(myItem);
        Invoke("Yes_Btn_Continue", WorldModule.Instance().currentHUDManager.diamondCoinAnimationTime);
    }

    void Yes_Btn_Continue()
    {
        WardrobeDresser.Instance.HideSellPopup();
    }

    void No_Btn()
    {
        WardrobeDresser.Instance.HideSellPopup();
    }
    
}
