/*
 * Shows the late text for an event whose time ran out, and on OK asks a parent to run
 * HideEventTimeUpPopup.
 */
using UnityEngine;

public class EventTimeUp : MonoBehaviour {

    public tk2dTextMesh eventTitle;

    public void SetupForEvent(EventTask eventTask)
    {
        AudioController.Play("Fail popup music_sound");

        // late
        string lateText = Language.Get("EVENT_LATE");
        // Puts the event's invite title in place of the name placeholder.
        lateText = lateText.Replace("[%eventname]", eventTask.GetInviteTitle());
        eventTitle.text = lateText;
        eventTitle.Commit();
    }

    void Ok_Btn() {

        AudioController.Play("Button click");

        SendMessageUpwards("HideEventTimeUpPopup");
    }
}
