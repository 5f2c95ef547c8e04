/*
 * Describes a shop: its items, unlock cost, exterior placement and model pose, with locked,
 * visited and entry-count state kept during play. SetupFromAsset prepares each item with this shop
 * and then ResetShop restores the defaults; saved progress comes back through LoadUnlockedShop,
 * and Unlock and Visit change it in play. Static helpers turn a model size, pose and slot into a
 * position and a scale, and CheckIfSalon and CheckIfExclusive report whether any item qualifies.
 */
using UnityEngine;

[System.Serializable]
public class Shop: ScriptableObject{
	
	[SerializeField]
	public string shopName;
	[SerializeField]
	public string shopTitle;
	[SerializeField]
	public bool startsLocked;
	[SerializeField]
	public int unlockDiamonds;
	[SerializeField]
	public tk2dSpriteCollectionData itemsSpriteCollectionData;
	[SerializeField]
	public Item[] items;
	
	/// location/model info
	[SerializeField]
	public string exteriorTexture;
	[SerializeField]
	public Vector3 exteriorPos;
	[SerializeField]
	public float exteriorScale;
	public enum ModelPersp{
		StraightOn=0,
		FaceRight=1,
		FaceLeft=2
	};
	[SerializeField]
	public ModelPersp modelPersp;
	public enum ModelSize{
		Size1=0,
		Size2=1,
		Size3=2,
		Size5=3,
		Size8=4
	};
	[SerializeField]
	public ModelSize modelSize;
	[SerializeField]
	public int modelSlot;
	[SerializeField]
	public string interiorObjName;
	
	public bool locked{get;private set;}
	public bool visited{get;private set;}
    public int timesEntered{get;private set;}
	
	/// both of these result in identical items going in
    public void SetupFromAsset()
	{
		foreach(Item loopItem in items)
		{
			loopItem.SetupFromAsset(this);
		}
		ResetShop();
	}
	
	public void ResetShop()
	{
		// allShopsUnlocked overrides startsLocked; visited is not reset here.
		locked = startsLocked;
		if (GameBalancing.Instance().allShopsUnlocked)
		{
			locked = false;
		}
		timesEntered = 0;
		foreach(Item loopItem in items)
		{
			loopItem.ResetItem();
		}
	}
	
	public void LoadUnlockedShop(bool isLocked, bool hasVisited,int timesE)
	{
		locked = isLocked;
		visited = hasVisited;
		timesEntered = timesE;
	}
	
	public void Unlock()
	{
		locked = false;
	}
	
	public void Visit()
	{
		visited = true;
		timesEntered++;
	}
	
	/// <summary>
	/// Starts from a base position per size, lowers it by 0.72, replaces x with 1, 3 or 5 by pose,
	/// then adds 6 per slot modulo 4: Size3, FaceRight, slot 5 gives (3+6, -0.18-0.72, 7.9) =
	/// (9,-0.9,7.9).
	/// </summary>
	public static Vector3 GetPositionForModel(ModelPersp modelAngle,ModelSize modelSize,int slot)
	{
		Vector3 modelPos;
		if (modelSize == ModelSize.Size1){
			modelPos = new Vector3(0f,-0.3f,7.5f);
		}
		else if (modelSize == ModelSize.Size2){
			modelPos = new Vector3(0f,-0.24f,7.7f);
		}
		else if (modelSize == ModelSize.Size3){
			modelPos = new Vector3(0f,-0.18f,7.9f);
		}
		else if (modelSize == ModelSize.Size5){
			modelPos = new Vector3(0f,-0.06f,8.3f);
		}else if (modelSize == ModelSize.Size8){
			modelPos = new Vector3(0f,+0.09f,8.8f);
		}else{
			Debug.LogWarning("Unknown modelsize " + modelSize);
			modelPos = Vector3.zero;
		}
		modelPos.y += -0.72f;
		if (modelAngle == ModelPersp.StraightOn){
			modelPos.x = 1;
		}
		else if(modelAngle == ModelPersp.FaceRight){
			modelPos.x = 3;
		}
		else if(modelAngle == ModelPersp.FaceLeft){
			modelPos.x = 5;
		}
		/// shift across attraction's width
		modelPos.x += (slot % 4) * 6;
		return modelPos;
	}
	
	public static float GetScaleForModelSize(ModelSize modelSize)
	{
		float scale = 0;
		if (modelSize == ModelSize.Size1){
			scale = 0.4f;
		}
		else if (modelSize == ModelSize.Size2){
			scale = 0.39f;
		}
		else if (modelSize == ModelSize.Size3){
			scale = 0.38f;
		}
		else if (modelSize == ModelSize.Size5){
			scale = 0.36f;
		}else if (modelSize == ModelSize.Size8){
			scale = 0.35f;
		}else{
			Debug.LogWarning("Unknown modelsize " + modelSize);
			scale = 0.4f;
		}
		// Every size loses 0.1, so Size5 gives 0.36 - 0.1 = 0.26, and an unknown size falls back
		// to 0.3.
		scale -= 0.1f;
		return scale;
	}
	
	public bool CheckIfSalon()
	{
		foreach(Item loopItem in items)
		{
			if (loopItem.CheckIsSalon()){
				return true;
			}
		}
		return false;
	}
	
	public bool CheckIfExclusive()
	{
		foreach(Item loopItem in items)
		{
			if (loopItem.CheckIsExclusive()){
				return true;
			}
		}
		return false;
	}
}
