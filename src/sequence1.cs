/*
 * Spawns the prefab once at this object's position and rotation, 74 seconds after Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class sequence1 : MonoBehaviour {
	public GameObject splashPrefab;


	void Start ()
	{
		StartCoroutine (WaitAndPrint());
	}

	IEnumerator WaitAndPrint()
	{
		yield return new WaitForSeconds (74);
		Instantiate (splashPrefab, transform.position, transform.rotation);
	}
}
