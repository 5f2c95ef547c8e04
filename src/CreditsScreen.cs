using UnityEngine;

public class CreditsScreen : MonoBehaviour {

	private const float creditsGap = 50f;
	private const float scrollStart = 165f;

	public CreditsDraggerMenu draggerMenu;
	public Transform creditsHolder;
	public GameObject creditsLinePrefab;

	public void Setup() {
		// Old lines are removed first so repeated Setup calls don't stack duplicate lines.
		for(int counter = creditsHolder.childCount; counter > 0; counter--) {
			GameObject oldLine = creditsHolder.GetChild(counter - 1).gameObject;
			Destroy(oldLine);
		}
		creditsHolder.localPosition = new Vector3(creditsHolder.localPosition.x, scrollStart, creditsHolder.localPosition.z);

		Localiser.DoTextLocalisations(gameObject);

		int lineIndex = 0;
		for(lineIndex = 0; lineIndex < 1000; lineIndex++) {
			string line = Language.Get("" + lineIndex, "Credits");
			Debug.Log("Credits line " + lineIndex + " is " + line);
			if(line.Contains("[%blank]")) {
				line = "";
			}
			// The first missing key ends the list; the 1000 cap only bounds the loop.
			if(line.Contains("MISSING LANG:")) {
				break;
			}
			if(line.Contains("CREDITS_")) {
				line = Language.Get(line);
			}
			
			GameObject newLine = Instantiate(creditsLinePrefab) as GameObject;
			newLine.name = "Credits_" + lineIndex;
			newLine.transform.parent = creditsHolder;
			newLine.transform.localPosition = new Vector3(0, lineIndex * -creditsGap, 0);
			tk2dTextMesh lineLabel = newLine.GetComponent<tk2dTextMesh>();
			lineLabel.text = line;
			lineLabel.Commit();
		}
		Debug.Log("Total credits lines is " + lineIndex);

		// Example: 20 lines give a scroll range of 165 to 1000.
		draggerMenu.SetScrollLimits(scrollStart, lineIndex * creditsGap);
		
	}

	private void Close_Btn() {
		WorldModule.Instance().currentHUDManager.HideCreditsScreen();
	}

}
