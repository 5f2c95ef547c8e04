using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// One scrap on the desk, photo stack, book page or a popup. Photos show on photoCube from a loaded
/// file; other scraps use gearSprite, with selectedIcon as their highlight.
/// </summary>
public class AlbumScrapPiece : MonoBehaviour {
	
	public GameObject photoCube;
	public tk2dSprite selectedIcon;
	public tk2dSprite gearSprite;
	public Transform shareButton;
	public Transform scrapHolderTrans;
	public tk2dSprite photoBkrdSprite;
	
	[HideInInspector]
	public AlbumScrap myScrap;
	private bool loadingPhoto;
	private bool isPhotoPreview;
	
	public Vector3 preDragPosition{get; private set;}
	
	private bool transformMode; //Only used for photostacks and book.
	
	private Vector3 originalPhotoCubeScale;
	
	private Vector3 originalShareButtonPos;
	
	[HideInInspector]
	public int menuIndex;
	
	/// <summary>
	/// Stored before any setup changes the share button or cube, so Update and the portrait swap
	/// always work from the prefab's values.
	/// </summary>
	void Awake(){
		originalShareButtonPos = shareButton.localPosition;
		originalPhotoCubeScale = photoCube.transform.localScale;
	}

	void Update () {
		if (!shareButton.gameObject.activeInHierarchy) return;
		
		// Keeps the share button at the same spot on the scrap as it is scaled: an original of
		// (100, 80) with holder scale 0.5 gives (50, 40). Z is kept.
		float xPos = originalShareButtonPos.x*scrapHolderTrans.localScale.x;
		float yPos = originalShareButtonPos.y*scrapHolderTrans.localScale.y;
		float zPos = shareButton.transform.localPosition.z;
		
		shareButton.localPosition = new Vector3(xPos, yPos, zPos);
	} 
	
	void OnDestroy(){
		//Release these Unity assets only when the scrap is deleted.
		if (myScrap != null){
			if (myScrap.scrapType == AlbumScrap.ScrapType.Photo){
				DestroyImmediate(photoCube.renderer.material.mainTexture, false);
			}
		}
		//A photo preview has no scrap, and its loaded photo is released with it.
		if (isPhotoPreview){
			DestroyImmediate(photoCube.renderer.material.mainTexture, false);
		}
	}
	
	//================================ Setup Functions // ================================ //
	
	
	public void SetupForAlbumGearScrap(AlbumScrap albumGearScrap){
		myScrap = albumGearScrap;
		
		name = "albumGearScrapPiece_"+albumGearScrap.scrapName;
		gameObject.tag = "AlbumGearScrapPiece";
		
		// Size 2 loads the _thumb file.
		SetupTextures(albumGearScrap, 2);
		
		StopTransformMode(); //This will clear the selected icon.
		
		float scale = 0.25f;
		scrapHolderTrans.localScale = new Vector3(scale, scale, 1f);
	}
	
	public void SetupForPhotoStackScrap(AlbumScrap photoStackScrap, int index){
		menuIndex = index;
		myScrap = photoStackScrap;
		
		name = "albumPhotoStackScrapPiece_"+photoStackScrap.scrapName;
		gameObject.tag = "PhotoStackScrapPiece";
		
		SetupTextures(photoStackScrap, 2);
		
		StopTransformMode(); //This will clear the selected icon.
		
		float scale = 0.4f;
		scrapHolderTrans.localScale = new Vector3(scale, scale, 1f);
	}
	
	public void SetupForAlbumBookScrap(AlbumScrap albumBookScrap, bool isNew){
		Debug.Log("Setting albumScrapPiece for book, sprite: "+albumBookScrap.spriteName);
		myScrap = albumBookScrap;
		
		name = "albumScrapPiece_"+albumBookScrap.scrapName;
		gameObject.tag = "AlbumBookScrapPiece";
		
		SetupTextures(albumBookScrap, 1);
		
		StopTransformMode(); //This will clear the selected icon.
		
		// A saved scrap restores its stored page position, scale and angle; a new one gets a
		// default size: 0.97 for backgrounds, half size for others.
		if (!isNew){
			transform.localPosition = albumBookScrap.pagePos;
			
			//Scale.
			Vector3 newScale = new Vector3(albumBookScrap.pageScale.x, albumBookScrap.pageScale.y, 1f);
			scrapHolderTrans.localScale = newScale;
			
			//Angle.
			scrapHolderTrans.eulerAngles = new Vector3(0.0f, 0.0f, albumBookScrap.pageAngle);
		} else {
			if (myScrap.scrapType == AlbumScrap.ScrapType.Background){
				scrapHolderTrans.localScale = new Vector3(0.97f, 0.97f, 1f);
			} else {
				float scale = 0.5f;
				scrapHolderTrans.localScale = new Vector3(scale, scale, 1f);
			}
		}
	}
	
	public void SetupForPopupAtScale(AlbumScrap popupScrap, float scale){
		myScrap = popupScrap;
		
		name = "albumPopupScrapPiece_"+popupScrap.scrapName;
		
		SetupTextures(popupScrap, 1);
		
		StopTransformMode(); //This will clear the selected icon.
		
		scrapHolderTrans.localScale = new Vector3(scale, scale, 1f);
	}
	
	/// <summary>
	/// Always loads the medium file; the cube's orientation is set later from the loaded texture's
	/// width and height.
	/// </summary>
	public void SetupForPhotoPreview(string photoFilename, bool isPortrait){
		//Photos use the photo cube.
		photoCube.SetActive(true);
		
		gearSprite.gameObject.SetActive(false);
		
		//Hide the transform mode highlight.
		selectedIcon.gameObject.SetActive(false);
		
		StopTransformMode(); //This will clear the selected icon.
		
		//Load the photo.
		loadingPhoto = true;
		isPhotoPreview = true;
		LoadPhotoTexture(photoFilename, photoCube, 1);
	}
	
	private void SetupTextures(AlbumScrap scrap, int size){
		if (scrap.scrapType == AlbumScrap.ScrapType.Photo){
			//Photos use the photo cube.
			photoCube.SetActive(true);
			
			//Hide the transform mode highlight.
			selectedIcon.gameObject.SetActive(false);
			
			gearSprite.gameObject.SetActive(false);
			
			//Load the photo.
			loadingPhoto = true;
			// loadingPhoto stays true until the texture arrives. If the file is missing, the load
			// returns false and it stays true.
			LoadPhotoTexture(scrap, photoCube, size);
		} else {
			//Gears use the tk2dSprites.
			photoCube.SetActive(false);
			
			//Show the transform mode highlight.
			selectedIcon.gameObject.SetActive(true);
			
			gearSprite.gameObject.SetActive(true);
			
			//Use the scrap's scale to define the icon's scale.
			selectedIcon.transform.localScale = gearSprite.transform.localScale;

			// The highlight uses the same sprite as the scrap, so it matches its outline.
			gearSprite.SetSprite(scrap.itemsSpriteCollectionData, scrap.spriteName);

			selectedIcon.SetSprite(scrap.itemsSpriteCollectionData, scrap.spriteName);
		}
	}
	
	//================================ //Setup Functions ================================ //
	
	//================================ Special Functions // ================================ //
	
	public void StartTransformMode(bool withSound){
		
		if (withSound) {
			AudioController.Play("Tap select an item sound"); 
		}
		
		transformMode = true;
		
		SetNewTranslatingPos();
		
		if (!loadingPhoto && myScrap.scrapType != AlbumScrap.ScrapType.Photo){
			//Only show the selected icon when the cube is not showing a photo.
			selectedIcon.gameObject.SetActive(true);
		}
		// Only photos get the share button.
		if (myScrap.scrapType == AlbumScrap.ScrapType.Photo){
			shareButton.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Every setup method calls this, so each piece starts deselected.
	/// </summary>
	public void StopTransformMode(){
		transformMode = false;
		selectedIcon.gameObject.SetActive(false);
		shareButton.gameObject.SetActive(false);
	}
	
	//================================ //Special Functions ================================ //
	
	//================================ Hover Stuff // ================================ //

	public void ShowHoverBin(bool overBin){
		// Red while the dragged piece is over the bin, black otherwise. This tints the highlight,
		// which photo pieces do not show.
		if (overBin){
			selectedIcon.color = new Color(1f, 0f, 0f, 1f);
		} else {
			selectedIcon.color = new Color(0f, 0f, 0f, 1f);
		}
	}
	
	//================================ //Hover Stuff ================================ //
	
	//================================ Getter Functions // ================================ //

	public bool IsPhotoScrapPiece(){
		if (myScrap.scrapType == AlbumScrap.ScrapType.Photo){
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Stored in world space, unlike the local position saved in ApplyTransformationsOnScrap.
	/// </summary>
	public void SetNewTranslatingPos(){
		preDragPosition = transform.position;
	}
	
	/// <summary>
	/// Position and scale are local, while the angle is read in world space.
	/// </summary>
	public void ApplyTransformationsOnScrap(bool saveTimeStamp){
		//Get the local transform
		Vector3 posTransform = transform.localPosition;
		
		//Get the pivot transform's scale & translation.
		Vector3 scale = scrapHolderTrans.localScale;
		
		//Get the pivot transform's rotation.
		Vector3 rot = scrapHolderTrans.eulerAngles;
		
		myScrap.ApplyTransformSettings(posTransform, scale, rot, saveTimeStamp);
	}
	
	public void PushToZForPage(int pageIndex){
		// Backgrounds always sit at z -2 whatever the page's front value is.
		float zPos = PlayerModule.Instance().GetFrontScrapZForPage(pageIndex, myScrap);
		
		if (myScrap.scrapType == AlbumScrap.ScrapType.Background){
			zPos = -2.0f;
		}
		transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, zPos);
	}
	
	public Vector3 GetAdjustedZPagePos(Vector3 pos){
		return pos;
	}
	
	//================================ //Getter Functions ================================ //
	
	//================================ Button Functions // ================================ //
	
	void Share_Btn(){
		// Does nothing while another popup is open, and only acts in the Album scene.
		if (WorldModule.Instance().currentHUDManager.CheckIsShowingPopup()) return;
		
		if (NavModule.Instance().currentScene == NavModule.SceneType.Album){
			AlbumEditor.Instance.ShowSharePhotoPopup(myScrap);
		}
	}
	
	//================================ //Button Functions ================================ //
	
	//================================ Photo Texture Loading // ================================ //
	
	private bool LoadPhotoTexture(AlbumScrap scrap, GameObject applyObject, int size){ //size 2 = very small thumb, 1 = normal medium thumb
		return LoadPhotoTexture(scrap.spriteName, applyObject, size);
	}
	
	/// <summary>
	/// Turns 'x.png' into 'x_thumb.png' (size 2) or 'x_medium.png' (size 1); any other size loads
	/// the full file. Names without '.png' are left unchanged.
	/// </summary>
	private bool LoadPhotoTexture(string filename, GameObject applyObject, int size){ //size 2 = very small thumb, 1 = normal medium thumb
		if (size == 2){
			filename = filename.Replace(".png", "_thumb.png");
		} else if (size == 1){
			filename = filename.Replace(".png", "_medium.png");
		}
		
		// Returns before hiding the object, so a missing file leaves the cube as it was.
		if (!UtilityFunctions.CheckDocsFileExists(filename)){
			return false;
		}
		
		//Hide until the photo texture is loaded.
		applyObject.SetActive(false);
		
		string path = "file://"+UtilityFunctions.GetDocsPathForFileName(filename);
		
		//Load the texture from the documents folder.
		WWW www = new WWW(path);
		StartCoroutine(LoadWWWTexture(www, applyObject));
		
		return true;
	}
	
	public IEnumerator LoadWWWTexture(WWW www, GameObject applyObject)
	{
		yield return StartCoroutine(WaitForWWWTexture(www));
		
		if (www.bytes.Length == 0) {
			yield break;
		}
		
		Texture2D photoTexture = www.texture;
		
		applyObject.renderer.material.mainTexture = photoTexture;
		applyObject.renderer.material.mainTextureScale = new Vector2(1.0f, 1.0f);
		applyObject.SetActive(true);
		
		loadingPhoto = false;
		
		//Check if the texture is portrait or landscape.
		bool isPortrait = false;
		// Square photos count as landscape.
		if (photoTexture.width < photoTexture.height){
			isPortrait = true;
		}
		
		// Portrait swaps the original x and y scale (4 by 3 becomes 3 by 4) and turns the
		// highlight 90 degrees. Landscape restores the originals, so a reused piece can switch
		// either way.
		if (isPortrait){
			//Switch the cube mesh to fit portrait photos.
			Vector3 photoCubeScale = photoCube.transform.localScale;
			photoCubeScale.x = originalPhotoCubeScale.y;
			photoCubeScale.y = originalPhotoCubeScale.x;
			photoCube.transform.localScale = photoCubeScale;
			
			//switch the selected icon scale to fit portrait photos.
			selectedIcon.transform.eulerAngles = new Vector3(0f, 0f, 90f);
		} else {
			//Switch the cube mesh back to fit landscape photos.
			Vector3 photoCubeScale = photoCube.transform.localScale;
			photoCubeScale.x = originalPhotoCubeScale.x;
			photoCubeScale.y = originalPhotoCubeScale.y;
			photoCube.transform.localScale = photoCubeScale;
			
			//switch the selected icon scale to fit landscape photos.
			selectedIcon.transform.eulerAngles = new Vector3(0f, 0f, 0f);
		}
		// Disposed only after the texture has been read from it.
		www.Dispose();
		www = null;
		
		yield return true;
	}
	
	
	public IEnumerator WaitForWWWTexture(WWW www) {
	    yield return www;
	}
	
	//================================ //Photo Texture Loading ================================ //
}
