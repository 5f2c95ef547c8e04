/*
 * On Awake, sets tk2dSystem.CurrentPlatform to the fixed "2x", and UseLowResTextures always
 * returns false.
 */
using UnityEngine;

public class MultiplatformTK2DSettings : MonoBehaviour
{
	void Awake() 
	{
		tk2dSystem.CurrentPlatform = GetPlatformString();
	}
	
	
	public static string GetPlatformString()
	{
		return "2x";
	}
	
	public static bool UseLowResTextures()
	{
		return false;
	}

}
