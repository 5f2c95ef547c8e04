using UnityEngine;

public class CreditsScreen : MonoBehaviour {

	private const float creditsGap = 50f;
	private const float scrollStart = 165f;

	public CreditsDraggerMenu draggerMenu;
	public Transform creditsHolder;
	public GameObject creditsLinePrefab;

	public void Setup() {
		// Counting down removes every previous line before rebuilding.
		for(int counter = creditsHolder.childCount; counter > 0; counter--) {
			GameObject oldLine = creditsHolder.GetChild(counter - 1).gameObject;
			Destroy(oldLine);
		}
		creditsHolder.localPosition = new Vector3(creditsHolder.localPosition.x, scrollStart, creditsHolder.localPosition.z);

		Localiser.DoTextLocalisations(gameObject);

		int counter2 = 0;
		// Reads Credits keys "0", "1" and so on until a MISSING LANG result; 1000 caps the loop.
		for(counter2 = 0; counter2 < 1000; counter2++) {
			string line = Language.Get("" + counter2, "Credits");
			Debug.Log("Credits line " + counter2 + " is " + line);
			// [%blank] marks an empty spacer line that still takes a row.
			if(line.Contains("[%blank]")) {
				line = "";
			}
			if(line.Contains("MISSING LANG:")) {
				break;
			}
			// A value naming another CREDITS_ key is looked up once more.
			if(line.Contains("CREDITS_")) {
				line = Language.Get(line);
			}
			
			GameObject newLine = Instantiate(creditsLinePrefab) as GameObject;
			newLine.name = "Credits_" + counter2;
			newLine.transform.parent = creditsHolder;
			newLine.transform.localPosition = new Vector3(0, counter2 * -creditsGap, 0);
			tk2dTextMesh lineLabel = newLine.GetComponent<tk2dTextMesh>();
			lineLabel.text = line;
			lineLabel.Commit();
		}
		Debug.Log("Total credits lines is " + counter2);

		// Line n sits at -50n. For example, 30 lines give limits 165 to 1500.
		draggerMenu.SetScrollLimits(scrollStart, counter2 * creditsGap);
		
	}

	private void Close_Btn() {
		WorldModule.Instance().currentHUDManager.HideCreditsScreen();
	}

}
