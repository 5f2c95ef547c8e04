/*
 * A popup whose only behaviour is localising its text when Setup runs.
 */
using UnityEngine;

public class LoadingPopup : MonoBehaviour {
    public void Setup() {
        Localiser.DoTextLocalisations(gameObject);
    }
}
