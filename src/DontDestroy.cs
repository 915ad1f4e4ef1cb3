/*
 * Keeps this object alive across scene loads from the moment it wakes.
 */
using UnityEngine;

public class DontDestroy : MonoBehaviour 
{
	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
}
