// Stand-in for the Etcetera plug-in's EtceteraAndroid (no Android here), written from UtilityFunctions.cs and
// SharePhotoPopup.cs: dialogs and the e-mail composer log; saving to the gallery reports whether the image is there.
using System.IO;
using UnityEngine;

public static class EtceteraAndroid
{
	public static void showProgressDialog(string title, string message)
	{
		Debug.Log("EtceteraAndroid: progress dialog '" + title + "': " + message);
	}

	public static void hideProgressDialog()
	{
		Debug.Log("EtceteraAndroid: progress dialog hidden");
	}

	public static bool saveImageToGallery(string pathToPhoto, string title)
	{
		bool found = File.Exists(pathToPhoto);
		Debug.Log("EtceteraAndroid: save image '" + title + "' to gallery from " + pathToPhoto + (found ? "" : " (no such file)"));
		return found;
	}

	public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML, string attachmentFilePath)
	{
		Debug.Log("EtceteraAndroid: e-mail to '" + toAddress + "', subject '" + subject + "', attachment " + attachmentFilePath);
	}
}
