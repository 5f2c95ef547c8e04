/*
 * Shows the player's coin and diamond totals on two text meshes. Start reads them from
 * PlayerModule once, and later changes appear only when UpdateAmounts or a Change method is
 * called.
 */
using UnityEngine;

public class MoneyBarMgr : MonoBehaviour {
	public tk2dTextMesh coinsLabel;
	public tk2dTextMesh diamondsLabel;

	public tk2dSprite coinsSprite;
	public tk2dSprite diamondsSprite;

	void Start() {
		UpdateAmounts();
	}

	public void UpdateAmounts(){
		int coins = PlayerModule.Instance().coins;
		ChangeCoins(coins);
		int diamonds = PlayerModule.Instance().diamonds;
		ChangeDiamonds(diamonds);
	}

	public void ChangeCoins(int newAmount){
		// Prepending string.Empty turns the int into its decimal text, so 250 becomes "250";
		// Commit then applies the new text to the tk2d mesh.
		coinsLabel.text = string.Empty + newAmount;

		coinsLabel.Commit();
	}

	public void ChangeDiamonds(int newAmount){
		diamondsLabel.text = string.Empty + newAmount;

		diamondsLabel.Commit();
	}

}
