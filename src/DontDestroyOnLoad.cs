/*
 * Keeps the GameObject that carries this component alive across scene loads, starting from Awake.
 */
using UnityEngine;

public class DontDestroyOnLoad : MonoBehaviour
{
	void Awake ()
	{
		DontDestroyOnLoad(gameObject);
	}
}
