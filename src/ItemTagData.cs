/*
 * Collects figures for one tag: a caller adds to totalItemsWithThisTag and priceTotal,
 * MakePercentagesWithTotal turns the count into a share of all items and marks the tag as present,
 * and MarkInUnlockedShop marks it as sold in an unlocked shop.
 */
using UnityEngine;

public class ItemTagData{
	
	public Item.ItemTag tag{get;private set;}
	public int totalItemsWithThisTag;
	public float priceAverage{get;private set;}
	public int priceTotal;
	public float frequencyPercentage{get;private set;}
	
	bool isInUnlockedShop;
	bool isAnExistingTagInTheGame;
	
	public ItemTagData(Item.ItemTag aTag){
		tag = aTag;
		priceTotal = 0;
		totalItemsWithThisTag = 0;
		isAnExistingTagInTheGame = false;
		isInUnlockedShop = false;
	}
	
	public void MakePercentagesWithTotal(int totalItemsInPackage){
		if (totalItemsInPackage == 0){
			frequencyPercentage = 0;
		}else{
			// For example, 3 tagged items out of 12 gives 25; a total of 0 gives 0 instead of
			// dividing.
			frequencyPercentage = 
				totalItemsWithThisTag * 100f / totalItemsInPackage;
		}
		if (totalItemsWithThisTag == 0){
			isAnExistingTagInTheGame = false;
		}
		else{
			isAnExistingTagInTheGame = true;
		}
	}
	
	public void MarkInUnlockedShop(){
		isInUnlockedShop = true;
	}
	
	/// <summary>
	/// True only after a count above zero and a call to MarkInUnlockedShop.
	/// </summary>
	public bool IsAllowedTag(){
		bool canAdd = isAnExistingTagInTheGame && isInUnlockedShop;
		return canAdd;
	}
	
}
