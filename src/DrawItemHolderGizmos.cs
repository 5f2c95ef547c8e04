/*
 * Draws a translucent pale-yellow cube, 30 units on a side, at this object's position in the scene
 * view.
 */
using UnityEngine;

public class DrawItemHolderGizmos : MonoBehaviour {
	
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	void OnDrawGizmos() 
	{
    	Gizmos.color = new Color(1, 1, 0.75F, 0.5F);
        Gizmos.DrawCube(transform.position, new Vector3(30, 30, 30));
	}
}
