/*
 * Describes one minigame power-up: its type, together with the sprite and localised description
 * picked for that type. The HUD uses it to build selection buttons and icons, and Shoe uses it to
 * draw power-up shoes. Relocalise refreshes the description after a language change.
 */
using UnityEngine;

// This class has information about the powerup enum.
//
// It has a type, spritename, description, and a title.
//
// Enumerator contains the different powerup types
public class MiniGamePowerUp {
	/// <summary>
	/// None and NumPowerups have no sprite or description. NumPowerups sits after the four real
	/// types.
	/// </summary>
	public enum PowerUpType {
		None = 0,
		WideBox,
		SlowDown,
		BounceMultiplier,
		ExtraTime,
		NumPowerups
	};

	public PowerUpType type;
	public string spriteName;
    public string description;
    public string title;

	/// <summary>
	/// The sprite numbering does not follow the enum order: BounceMultiplier uses SC_PowerUp1,
	/// although WideBox comes first in the enum. A None type leaves spriteName and description
	/// null.
	/// </summary>
	public MiniGamePowerUp( PowerUpType aType ) {
		type 	= aType;
        
		if(type == PowerUpType.BounceMultiplier) {
            spriteName   = "SC_PowerUp1";
			description = Language.Get("MG_POWERUP_DESC_1");
		}
		if(type == PowerUpType.WideBox) {
			spriteName   = "SC_PowerUp2";
			description = Language.Get("MG_POWERUP_DESC_2");
		}
		if(type == PowerUpType.SlowDown) {
			spriteName   = "SC_PowerUp3";
			description = Language.Get("MG_POWERUP_DESC_3");
		}
		if(type == PowerUpType.ExtraTime) {
			spriteName   = "SC_PowerUp4";
			description = Language.Get("MG_POWERUP_DESC_4");
		}        
	}
    
    /// <summary>
    /// Re-reads only the description for the current language. The sprite name does not depend on
    /// language.
    /// </summary>
    public void Relocalise()
    {
        if(type == PowerUpType.BounceMultiplier) {
            description = Language.Get("MG_POWERUP_DESC_1");
        }
        if(type == PowerUpType.WideBox) {
            description = Language.Get("MG_POWERUP_DESC_2");
        }
        if(type == PowerUpType.SlowDown) {
            description = Language.Get("MG_POWERUP_DESC_3");
        }
        if(type == PowerUpType.ExtraTime) {
            description = Language.Get("MG_POWERUP_DESC_4");
        }
    }
}
