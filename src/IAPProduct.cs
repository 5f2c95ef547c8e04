/*
 * Holds a store product's ID, title, description, price and currency symbol as strings, set once
 * by the constructor and read-only afterwards; PrintOut logs them all on one line.
 */
using UnityEngine;

public class IAPProduct
{
	public IAPProduct(string aID, string aTitle,  string aDescription, string aPrice, string aCurrencySymbol)
	{
		title = aTitle;
		description =aDescription;
		price = aPrice;
		currencySymbol = aCurrencySymbol;	
		productID = aID;
	}

	public string title {get; private set;}
	public string price {get; private set;}
	public string description {get; private set;}
	public string currencySymbol {get; private set;}
	public string productID {get; private set;}

	public void PrintOut()
	{
		Debug.Log("Product with productID:"+productID+", Title: " + title + ", Descripion: " + description + ", Price: " + price + ", CurrencySymbol: " + currencySymbol);
	}
}
