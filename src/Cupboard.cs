/*
 * Groups wardrobe categories into six cupboard kinds, and maps item types to categories and
 * categories to display names and icon sprite names. The constructor fills one cupboard's category
 * list from its kind. The static lookups need no instance and are walked as if-chains. When
 * nothing matches, GetCategoryForType falls back to Unknown, and the two string lookups fall back
 * to lowercase "unknown". Category tab index and scroll position start at zero for each new
 * cupboard.
 */
using UnityEngine;

public class Cupboard
{
    /// <summary>
    /// Each value picks a fixed category list in the constructor.
    /// </summary>
    public enum CupboardType
    {
        Clothes,
        Hats,
        BagsBelts,
        Shoes,
        Makeup,
        Jewellery,
    }
    public CupboardType cupboardType;

	/// <summary>
	/// Unknown is not placed in any cupboard's list; it only comes back from GetCategoryForType for
	/// item types that chain does not list.
	/// </summary>
	public enum CupboardCategory
	{
		Tops,
        Bottoms,
        Dresses,
        Swimwear,
        Hats,
        Bags,
        Belts,
        Shawls,
        Gloves,
        Shoes,
        Lipsticks,
        EyeShadows,
        Blushes,
        Facepaints,
        Jewellery,
        Glasses,
		Unknown
	}
    /// <summary>
    /// Filled by the constructor with one to four entries in declaration order, e.g. Hats gives
    /// [Hats] and BagsBelts gives [Bags, Belts, Shawls, Gloves].
    /// </summary>
    public CupboardCategory[] categories;
	/// <summary>
	/// Starts at 0, which is the first entry of categories; valid values run up to
	/// categories.Length - 1.
	/// </summary>
	public int lastCupboardCategoryIndex;
    public float lastScrollPos;
    /// <summary>
    /// Not set anywhere in this class, so this keeps its default of false and the particle system
    /// stays null until something outside assigns them.
    /// </summary>
    public bool hasNewItemFX;
    public ParticleSystem sparkleConstantParticleSystem;

    /// <summary>
    /// If type matches none of the six branches, as with an integer cast to the enum, categories
    /// stays null.
    /// </summary>
    public Cupboard(CupboardType type)
    {
        cupboardType = type;
        lastScrollPos = 0;
        lastCupboardCategoryIndex = 0;
        // Clothes and Makeup, like BagsBelts, get four categories, Jewellery gets two, and Hats
        // and Shoes get one each.
        if (type == CupboardType.Clothes)
        {
            categories = new CupboardCategory[4];
            categories[0] = CupboardCategory.Tops;
            categories[1] = CupboardCategory.Bottoms;
            categories[2] = CupboardCategory.Dresses;
            categories[3] = CupboardCategory.Swimwear;
        }
        else if (type == CupboardType.Hats)
        {
            categories = new CupboardCategory[1];
            categories[0] = CupboardCategory.Hats;
        }
        else if (type == CupboardType.BagsBelts)
        {
            categories = new CupboardCategory[4];
            categories[0] = CupboardCategory.Bags;
            categories[1] = CupboardCategory.Belts;
            categories[2] = CupboardCategory.Shawls;
            categories[3] = CupboardCategory.Gloves;
        }
        else if (type == CupboardType.Shoes)
        {
            categories = new CupboardCategory[1];
            categories[0] = CupboardCategory.Shoes;
        }
        else if (type == CupboardType.Makeup)
        {
            categories = new CupboardCategory[4];
            categories[0] = CupboardCategory.Lipsticks;
            categories[1] = CupboardCategory.EyeShadows;
            categories[2] = CupboardCategory.Blushes;
            categories[3] = CupboardCategory.Facepaints;
        }
        else if (type == CupboardType.Jewellery)
        {
            categories = new CupboardCategory[2];
            categories[0] = CupboardCategory.Jewellery;
            categories[1] = CupboardCategory.Glasses;
        }
    }

    /// <summary>
    /// Several item types share a category: Top and Jacket give Tops, Pants and Skirt give Bottoms,
    /// and Bracelet, Necklace and Earring all give Jewellery; Glasses stays separate.
    /// </summary>
    public static CupboardCategory GetCategoryForType(Item.ItemType type)
    {
        if (type == Item.ItemType.Top || type == Item.ItemType.Jacket)
        {
            return CupboardCategory.Tops;
        }
        else if (type == Item.ItemType.Pants || type == Item.ItemType.Skirt)
        {
            return CupboardCategory.Bottoms;
        }
        else if (type == Item.ItemType.Dress)
        {
            return CupboardCategory.Dresses;
        }
        else if (type == Item.ItemType.Swimwear)
        {
            return CupboardCategory.Swimwear;
        }
        else if (type == Item.ItemType.Hat)
        {
            return CupboardCategory.Hats;
        }
        else if (type == Item.ItemType.Bag)
        {
            return CupboardCategory.Bags;
        }
        else if (type == Item.ItemType.Belt)
        {
            return CupboardCategory.Belts;
        }
        else if (type == Item.ItemType.Shawl)
        {
            return CupboardCategory.Shawls;
        }
        else if (type == Item.ItemType.Shoes)
        {
            return CupboardCategory.Shoes;
        }
        else if (type == Item.ItemType.Lipstick)
        {
            return CupboardCategory.Lipsticks;
        }
        else if (type == Item.ItemType.EyeShadow)
        {
            return CupboardCategory.EyeShadows;
        }
        else if (type == Item.ItemType.Blush)
        {
            return CupboardCategory.Blushes;
        }
        else if (type == Item.ItemType.Facepaint)
        {
            return CupboardCategory.Facepaints;
        }
        else if (type == Item.ItemType.Bracelet)
        {
            return CupboardCategory.Jewellery;
        }
        else if (type == Item.ItemType.Necklace)
        {
            return CupboardCategory.Jewellery;
        }
        else if (type == Item.ItemType.Earring)
        {
            return CupboardCategory.Jewellery;
        }
        else if (type == Item.ItemType.Glasses)
        {
            return CupboardCategory.Glasses;
        }
        // Any item type not listed above ends here, so the caller gets a category that appears in
        // no cupboard.
        return CupboardCategory.Unknown;
    }
    /// <summary>
    /// Most names repeat the enum name, but the makeup entries are singular, e.g. Lipsticks gives
    /// "Lipstick" and EyeShadows gives "Eye Shadow".
    /// </summary>
    public static string GetNameForCategory(CupboardCategory category)
    {
        if (category == CupboardCategory.Tops)
        {
            return "Tops";
        }
        else if (category == CupboardCategory.Bottoms)
        {
            return "Bottoms";
        }
        else if (category == CupboardCategory.Dresses)
        {
            return "Dresses";
        }
        else if (category == CupboardCategory.Swimwear)
        {
            return "Swimwear";
        }
        else if (category == CupboardCategory.Hats)
        {
            return "Hats";
        }
        else if (category == CupboardCategory.Bags)
        {
            return "Bags";
        }
        else if (category == CupboardCategory.Belts)
        {
            return "Belts";
        }
        else if (category == CupboardCategory.Shawls)
        {
            return "Shawls";
        }
        else if (category == CupboardCategory.Gloves)
        {
            return "Gloves";
        }
        else if (category == CupboardCategory.Shoes)
        {
            return "Shoes";
        }
        else if (category == CupboardCategory.Lipsticks)
        {
            return "Lipstick";
        }
        else if (category == CupboardCategory.EyeShadows)
        {
            return "Eye Shadow";
        }
        else if (category == CupboardCategory.Blushes)
        {
            return "Blush";
        }
        else if (category == CupboardCategory.Facepaints)
        {
            return "Facepaint";
        }
        else if (category == CupboardCategory.Jewellery)
        {
            return "Jewellery";
        }
        else if (category == CupboardCategory.Glasses)
        {
            return "Glasses";
        }
        // Reached for Unknown and for any value not handled above.
        return "unknown";
    }
    /// <summary>
    /// Sprite names mostly follow the category, with exceptions: Shawls uses the scarf icon and
    /// Jewellery uses the necklace icon.
    /// </summary>
    public static string GetIconSpriteNameForCategory(CupboardCategory category)
    {
        if (category == CupboardCategory.Tops)
        {
            return "wicon_t_top";
        }
        else if (category == CupboardCategory.Bottoms)
        {
            return "wicon_t_pants";
        }
        else if (category == CupboardCategory.Dresses)
        {
            return "wicon_t_dress";
        }
        else if (category == CupboardCategory.Swimwear)
        {
            return "wicon_t_swimwear";
        }
        else if (category == CupboardCategory.Hats)
        {
            return "wicon_t_hat";
        }
        else if (category == CupboardCategory.Bags)
        {
            return "wicon_t_bag";
        }
        else if (category == CupboardCategory.Belts)
        {
            return "wicon_t_belt";
        }
        else if (category == CupboardCategory.Shawls)
        {
            return "wicon_t_scarf";
        }
        else if (category == CupboardCategory.Gloves)
        {
            return "wicon_t_gloves";
        }
        else if (category == CupboardCategory.Shoes)
        {
            return "wicon_t_shoes";
        }
        else if (category == CupboardCategory.Lipsticks)
        {
            return "wicon_t_lipsticks";
        }
        else if (category == CupboardCategory.EyeShadows)
        {
            return "wicon_t_eyeshadows";
        }
        else if (category == CupboardCategory.Blushes)
        {
            return "wicon_t_blushes";
        }
        else if (category == CupboardCategory.Facepaints)
        {
            return "wicon_t_facepaint";
        }
        else if (category == CupboardCategory.Jewellery)
        {
            return "wicon_t_necklace";
        }
        else if (category == CupboardCategory.Glasses)
        {
            return "wicon_t_glasses";
        }
        // Same lowercase fallback as GetNameForCategory, so a missing sprite and a missing name
        // share one value.
        return "unknown";
    }
}
