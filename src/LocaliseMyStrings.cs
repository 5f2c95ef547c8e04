using UnityEngine;

/// <summary>
/// Localises every text mesh on this object and its children at Awake.
/// </summary>
public class LocaliseMyStrings : MonoBehaviour {

	void Awake() {
		Localiser.DoTextLocalisations(gameObject);
	}
}
