/*
 * Shows a dress-code tag's icon, optionally with a coloured label, plus a tick that marks the tag
 * as completed.
 */
using UnityEngine;

public class DressCodeIcon : MonoBehaviour {

	public tk2dSprite iconSprite;
	public tk2dTextMesh label;
	public tk2dSprite tickSprite;

	public void SetupForItemTag(Item.ItemTag tag, bool showLabel) {
		// The label defaults to black.
		SetupForItemTag(tag, showLabel, Color.black);
	}

	public void SetupForItemTag(Item.ItemTag tag, bool showLabel, Color labelColor) {
		iconSprite.SetSprite(Item.GetDressCodeSpriteNameForTag(tag));
		if(showLabel) {
			label.gameObject.SetActive(true);
			label.color = labelColor;
			label.text = Item.GetDressCodeTextForTag(tag);
			label.Commit();
		} else {
			label.gameObject.SetActive(false);
		}
		// Setting up for a tag always clears the tick, so callers must call ShowCompleted(true)
		// afterwards if needed.
		ShowCompleted(false);
	}

	public void ShowCompleted(bool yes) {
		if(yes) {
			tickSprite.gameObject.SetActive(true);
		} else {
			tickSprite.gameObject.SetActive(false);
		}
	}
}
