using UnityEngine;

/// <summary>
/// Applies localisation keys and shrink-to-fit to a GameObject's text meshes, including meshes on
/// inactive children, but commits only meshes that are active in the hierarchy.
/// </summary>
public class Localiser : MonoBehaviour {


	public static void DoTextLocalisations(GameObject myGameObject) {
		tk2dTextMesh textMesh = myGameObject.GetComponent<tk2dTextMesh>();
		if(textMesh != null) {
			textMesh.UseLocalisationKey();
			textMesh.ShrinkToFit();
			if(textMesh.gameObject.activeInHierarchy) { 
				textMesh.Commit();
			}
		}

		// Passing true includes inactive children, which get keys and sizing but no Commit here.
		tk2dTextMesh[] subTextMeshes = myGameObject.transform.GetComponentsInChildren<tk2dTextMesh>(true);
		foreach(tk2dTextMesh subTextMesh in subTextMeshes) {
			subTextMesh.UseLocalisationKey();
			subTextMesh.ShrinkToFit();
			if(subTextMesh.gameObject.activeInHierarchy) {
				subTextMesh.Commit();
			}
		}
	}
}
