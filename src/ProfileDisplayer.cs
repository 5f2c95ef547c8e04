/*
 * Shows one profile's name and its dressed avatar, and sets the selection's alpha and the whole
 * object's scale from percent values, where 100 means full.
 */
using UnityEngine;

public class ProfileDisplayer : MonoBehaviour {

	public tk2dTextMesh nameLabel;
	public tk2dSprite selectedSprite;
    
    public AvatarDresser avatarDresser;

	private float minScaleSize = 0.6f;

    public void SetupForProfile(int index, string name)
	{
		nameLabel.text = name;
		nameLabel.Commit();
        
        avatarDresser.DressUpForPlayerIndex(index);
	}

	public void FadeSelectedSprite(float percent)
	{
		Color c = selectedSprite.color;
		c.a = percent / 100.0f;
		selectedSprite.color = c;
	}

	public void ScaleSelectedSprite(float percent)
	{
        float s = percent/100.0f;
		// Scale is floored at 0.6, so 40 percent gives 0.6 and 80 gives 0.8. The z scale is kept.
		if(s < minScaleSize)
		{
			s = minScaleSize;
		}

		Vector3 v = gameObject.transform.localScale;
		v.x = s;
		v.y = s;
		gameObject.transform.localScale = v;
	}
}
