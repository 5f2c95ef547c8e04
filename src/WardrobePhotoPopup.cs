/*
 * Popup shown after a photo is saved, giving a preview and the choice to retake it or send it to
 * the album. SetupForPhoto must run first, because both buttons use the filename it stores.
 */
using UnityEngine;

public class WardrobePhotoPopup : MonoBehaviour
{
    public AlbumScrapPiece photoScrapPiece;
    public GameObject messageObject; // WardrobeRoom

    private string myPhotoFilename;

    public void SetupForPhoto(string photoFilename, bool isPortrait)
    {
        Localiser.DoTextLocalisations(gameObject);

        myPhotoFilename = photoFilename;
        photoScrapPiece.SetupForPhotoPreview(photoFilename, isPortrait);

        // Portrait previews are drawn at 0.95 scale and landscape previews at 1.2.
        if (isPortrait)
        {
            photoScrapPiece.transform.localScale = new Vector3(0.95f, 0.95f, 1.0f);
        }
        else
        {
            photoScrapPiece.transform.localScale = new Vector3(1.2f, 1.2f, 1.0f);
        }
    }

    void RetakePhoto_Btn()
    {
        // The saved photo is deleted before messageObject is asked by SendMessage to run
        // RetakePhoto.
        AlbumScrap.DeletePhotoWithFilename(myPhotoFilename);
        AudioController.Play("Button click");
        messageObject.SendMessage("RetakePhoto");
    }

    void Album_Btn()
    {
        AudioController.Play("Button click");
        PlayerModule.Instance().UserAddedPhotoStackScrap(myPhotoFilename, true);
        NavModule.Instance().GoToScene(NavModule.SceneType.Album);
    }
}
