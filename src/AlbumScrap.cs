/*
 * Models one album item, either a scrap placed on a page or a piece of album gear that can be
 * bought, and saves and deletes the PNG files behind photo scraps. A scrap gets its identity from
 * one of the setup methods. SetupFromAsset and SetupFromGearItem are for asset or shop items.
 * SetupAsPhotoStackScrap and SetupAsNewFromAlbumGearScrap make new page items with a fresh
 * timestamp and id. LoadInAlbum restores saved state. Page placement lives in private-set
 * properties written only by LoadInAlbum, SetupAsNewFromAlbumGearScrap and ApplyTransformSettings.
 * Ownership is a pair: startsBought is the baseline, ResetAlbumScrap copies it into isBought, and
 * Buy or LoadBought set isBought to true.
 */
using System;
using System.IO;
using UnityEngine;

[Serializable]
public class AlbumScrap: ScriptableObject {
	
	/// <summary>
	/// Photo is the type the photo-stack path assigns. SetupFromGearItem maps the four album gear
	/// item types onto Background, Border, Sticker and Text.
	/// </summary>
	public enum ScrapType {
		Photo,
		Background,
		Border,
		Sticker,
		Text
	}
	
	
	[SerializeField]
	public string scrapName;
	[SerializeField]
	public tk2dSpriteCollectionData itemsSpriteCollectionData;
	/// <summary>
	/// DeletePhotoForScrap treats this value as the photo's file name, in the same form
	/// SavePhotoForScrap takes.
	/// </summary>
	[SerializeField]
	public string spriteName;
	[SerializeField]
	public ScrapType scrapType;
	
	// Internal use only
	public int pageNumber {
		get;
		private set;
	}
	public Vector3 pagePos  {
		get;
		private set;
	}
	public Vector2 pageScale  {
		get;
		private set;
	}
	public float pageAngle  {
		get;
		private set;
	}
	public float width  {
		get;
		private set;
	}
	public float height  {
		get;
		private set;
	}
	public bool isPhotoStack {
		get;
		private set;
	}
	public bool startsBought  {
		get;
		private set;
	}
	public bool isBought  {
		get;
		private set;
	}
    public long createdTimeStamp
	{
		get;
		private set;
	}
	public string scrapId
	{
		get;
		private set;
	}
	
	/// <summary>
	/// Scraps defined as assets count as owned from the start, and the reset call copies that into
	/// isBought.
	/// </summary>
	public void SetupFromAsset(){
		startsBought = true;
		ResetAlbumScrap();
	}
	
	/// <summary>
	/// Returns isBought to its baseline. A scrap set up by SetupFromGearItem goes back to unbought,
	/// while an asset scrap stays bought.
	/// </summary>
	public void ResetAlbumScrap(){
		isBought = startsBought;
	}
	
	/// <summary>
	/// Marks the scrap owned when restoring saved purchase state; it has the same effect as Buy.
	/// </summary>
	public void LoadBought(){
		isBought = true;
	}
	
	/// <summary>
	/// Restores a saved page scrap field by field. The sprite collection is not among the
	/// arguments; SetupAsBookScrapToBeLoadedFromAlbumGearScrap copies it from a gear scrap.
	/// </summary>
	public void LoadInAlbum(ScrapType type, string name, string sName, bool photoStack, int page, Vector3 pos, Vector2 scale, float angle, long timeStamp, string idstring){
		scrapType = type;
		scrapName = name;
		spriteName = sName;
		isPhotoStack = photoStack;
		pageNumber = page;
		pagePos = pos;
		pageScale = scale;
		pageAngle = angle;
		createdTimeStamp = timeStamp;
		scrapId = idstring;
	}
	
	/// <summary>
	/// Creates a new photo-stack entry stamped with the current time. The id is the name, an
	/// underscore and a random number from 0 to 9999999, because the integer Random.Range excludes
	/// its upper bound.
	/// </summary>
	public void SetupAsPhotoStackScrap(string name, string sName){
		scrapName = name;
		scrapType = ScrapType.Photo;
		spriteName = sName;
		isPhotoStack = true;
		createdTimeStamp = UtilityFunctions.GetSecondsSinceEpoch();
		scrapId = scrapName+"_"+UnityEngine.Random.Range(0,10000000);
		
		Debug.Log("Albumscrap New photostack scrap has id: '"+scrapId+"'");
	}
	
	
	public void SetupAsNewFromAlbumGearScrap(AlbumScrap gearScrap, int pageNum){
		Debug.Log("Albumscrap SetupAsNew, from albumGearScrap with id: '"+gearScrap.scrapId+"'");
		scrapName = gearScrap.scrapName;
		// Dropping "_stack" turns a stack name into the plain item name, so "photo_stack" becomes
		// "photo". The new id is then built from the shortened name, for example "photo_48213".
		scrapName = scrapName.Replace("_stack", string.Empty);
		scrapType = gearScrap.scrapType;
		spriteName = gearScrap.spriteName;
		itemsSpriteCollectionData = gearScrap.itemsSpriteCollectionData;
		createdTimeStamp = UtilityFunctions.GetSecondsSinceEpoch();
		scrapId = scrapName+"_"+UnityEngine.Random.Range(0,10000000);
		Debug.Log("New scrap id is '"+scrapId+"'");
		
		isPhotoStack = false;
		pageNumber = pageNum;
	}
	
	public void SetupAsBookScrapToBeLoadedFromAlbumGearScrap(AlbumScrap gearScrap){
		itemsSpriteCollectionData = gearScrap.itemsSpriteCollectionData;
	}
	
	/// <summary>
	/// Only the four album gear item types set a scrap type; any other item type leaves scrapType
	/// as it was. startsBought is cleared, but isBought only follows once ResetAlbumScrap runs.
	/// </summary>
	public void SetupFromGearItem(Item gearItem){
		
		startsBought = false;
		
		this.scrapName = gearItem.itemName;
		this.spriteName = gearItem.fileName;
		this.itemsSpriteCollectionData = gearItem.itemShop.itemsSpriteCollectionData;
		
		if(gearItem.itemType == Item.ItemType.AlbumGearBkrd)
		{
			scrapType = ScrapType.Background;
		}
		else if(gearItem.itemType == Item.ItemType.AlbumGearFrame)
		{
			scrapType = ScrapType.Border;
		}
		else if(gearItem.itemType == Item.ItemType.AlbumGearSticker)
		{
			scrapType = ScrapType.Sticker;
		}
		else if(gearItem.itemType == Item.ItemType.AlbumGearText)
		{
			scrapType = ScrapType.Text;
		}
		
		isPhotoStack = false;
	}
	
	/// <summary>
	/// Keeps only what a flat page needs: the x and y of the scale and the rotation about z. With
	/// renewTimeStamp set, the created time moves to now.
	/// </summary>
	public void ApplyTransformSettings(Vector3 trans, Vector3 scales, Vector3 eulers, bool renewTimeStamp){
		pagePos = trans;
		pageScale = new Vector2(scales.x, scales.y);
		pageAngle = eulers.z;
		
		if(renewTimeStamp)
		{
			createdTimeStamp = UtilityFunctions.GetSecondsSinceEpoch();
		}
	}
	
	public void Buy(){
		isBought = true;
	}
	
	//------------------------------------
	// Photos
	//------------------------------------
	public static void SavePhotoForScrap(string filename, Texture2D tex)
	{
		// Writes the full-size PNG, then a medium copy and a thumbnail copy beside it. Their names
		// replace ".png" with "_medium.png" and "_thumb.png", so filename should end in ".png" for
		// the three files to differ, as MakePhotoFilename's names do. Only missing-directory and
		// isolated-storage errors are caught and logged, and each size is still attempted after an
		// earlier one fails.
		string photoPath = UtilityFunctions.GetDocsPathForFileName(filename);
		Debug.Log("#PhotoFile: Saving photo for scrap to '"+photoPath+"'");
		
		try {
			File.WriteAllBytes(photoPath,tex.EncodeToPNG());
		} catch(DirectoryNotFoundException dnfe) {
			Debug.LogWarning("DNFException when saving main photo: "+dnfe.ToString());
		} catch(System.IO.IsolatedStorage.IsolatedStorageException ise) {
			Debug.LogWarning("ISException when saving main photo: "+ise.ToString());
		}
		
		// Medium scale tex
		float bigSide = Mathf.Max(tex.width,tex.height);
		// The longer side is capped at half the screen height and never enlarged, and the same
		// scale applies to both sides to keep the shape. A 1600x1200 photo on an 800-pixel-high
		// screen caps at 400, giving scale 0.25 and 400x300.
		float newBigSide = Mathf.Min(bigSide,Screen.height*0.5f);
		float scale = newBigSide/bigSide;
		int newWidth = Mathf.RoundToInt(tex.width*scale);
		int newHeight = Mathf.RoundToInt(tex.height*scale);
		Texture2D scaledTex = TextureScale.ScaleTexture(tex, newWidth, newHeight);
		scaledTex.Apply();
		string mediumPath = UtilityFunctions.GetDocsPathForFileName(filename.Replace(".png","_medium.png"));
		try {
			File.WriteAllBytes(mediumPath,scaledTex.EncodeToPNG());
		} catch(DirectoryNotFoundException dnfe) {
			Debug.LogWarning("DNFException when saving medium: "+dnfe.ToString());
		} catch(System.IO.IsolatedStorage.IsolatedStorageException ise) {
			Debug.LogWarning("ISException when saving medium: "+ise.ToString());
		}
		
		// Thumb
		bigSide = Mathf.Max(tex.width,tex.height);
		// Scales again from the original texture, with a cap of 0.15 of the screen height. The
		// same 1600x1200 photo on an 800-pixel screen caps at 120, giving scale 0.075 and 120x90.
		newBigSide = Mathf.Min(bigSide,Screen.height*0.15f);
		scale = newBigSide/bigSide;
		newWidth = Mathf.RoundToInt(tex.width*scale);
		newHeight = Mathf.RoundToInt(tex.height*scale);
		Texture2D scaledThumbTex = TextureScale.ScaleTexture(tex, newWidth, newHeight);
		scaledThumbTex.Apply();
		string thumbPath = UtilityFunctions.GetDocsPathForFileName(filename.Replace(".png","_thumb.png"));
		try {
			File.WriteAllBytes(thumbPath,scaledThumbTex.EncodeToPNG());
		} catch(DirectoryNotFoundException dnfe) {
			Debug.LogWarning("DNFException when saving thumb: "+dnfe.ToString());
		} catch(System.IO.IsolatedStorage.IsolatedStorageException ise) {
			Debug.LogWarning("ISException when saving thumb: "+ise.ToString());
		}
		
		// Log
		Debug.Log("Main tex ("+tex.width+","+tex.height+")");
		Debug.Log("Medium tex ("+scaledTex.width+","+scaledTex.height+")");
		Debug.Log("Thumb tex ("+scaledThumbTex.width+","+scaledThumbTex.height+")");
	}
	
	public void DeletePhotoForScrap()
	{
		Debug.Log("Deleting photo "+spriteName);
		DeletePhotoWithFilename(spriteName);
	}
	
	/// <summary>
	/// Deletes the three sizes SavePhotoForScrap writes, deriving the medium and thumb names the
	/// same way. File.Delete does nothing for a file that does not exist, so a missing smaller copy
	/// is not an error; only directory or storage errors are logged.
	/// </summary>
	public static void DeletePhotoWithFilename(string filename)
	{
		// Main
		string photoPath = UtilityFunctions.GetDocsPathForFileName(filename);
		try {
			File.Delete(photoPath);
		} catch(DirectoryNotFoundException dnfe){
			Debug.LogWarning("DNFException when deleting main photo: "+dnfe.ToString());
		} catch(System.IO.IsolatedStorage.IsolatedStorageException ise) {
			Debug.LogWarning("ISException when deleting main photo: "+ise.ToString());
		}
		
		// Medium
		string mediumPath = UtilityFunctions.GetDocsPathForFileName(filename.Replace(".png","_medium.png"));
		try {
			File.Delete(mediumPath);
		} catch(DirectoryNotFoundException dnfe){
			Debug.LogWarning("DNFException when deleting medium: "+dnfe.ToString());
		} catch(System.IO.IsolatedStorage.IsolatedStorageException ise) {
			Debug.LogWarning("ISException when deleting medium: "+ise.ToString());
		}
		
		// Thumb
		string thumbPath = UtilityFunctions.GetDocsPathForFileName(filename.Replace(".png","_thumb.png"));
		try {
			File.Delete(thumbPath);
		} catch(DirectoryNotFoundException dnfe){
			Debug.LogWarning("DNFException when deleting thumb: "+dnfe.ToString());
		} catch(System.IO.IsolatedStorage.IsolatedStorageException ise) {
			Debug.LogWarning("ISException when deleting thumb: "+ise.ToString());
		}		
	}
	
	/// <summary>
	/// Prefixing the current profile index keeps each profile's photos in their own folder; profile
	/// 2 gives "2/albumPhotos".
	/// </summary>
	public static string GetAlbumPhotosFolder()
	{
		return ""+PlayerModule.Instance().profileIndex+"/albumPhotos";	
	}
	
	/// <summary>
	/// The name uses the current time in whole seconds, so two calls within the same second return
	/// the same name.
	/// </summary>
	public static string MakePhotoFilename()
	{
		long currentTimeStamp = UtilityFunctions.GetSecondsSinceEpoch();
		return GetAlbumPhotosFolder()+"/AlbumPhoto_"+currentTimeStamp+".png";
	}
	
}
