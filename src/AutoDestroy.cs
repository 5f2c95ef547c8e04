/*
 * Destroys its own GameObject timeTillDestroy seconds after Start, using one coroutine wait.
 */
using UnityEngine;
using System.Collections;

public class AutoDestroy : MonoBehaviour 
{
	public float timeTillDestroy = 1.0f;

	void Start () 
	{
		StartCoroutine(DestroySelf());
	}
	
	IEnumerator DestroySelf()
	{    
        yield return new WaitForSeconds(timeTillDestroy);
        Destroy(gameObject);
    }
}
