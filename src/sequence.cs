/*
 * Spawns one prefab on a fixed timetable by stepping a single coroutine through waits and
 * Instantiate calls. Each wait counts from the previous spawn, so delays add up. Positions are
 * either this object's own or fixed world points, and rotation always comes from this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class sequence : MonoBehaviour {
	public GameObject splashPrefab;


	void Start()
	{
		StartCoroutine (WaitAndPrint ());
	}
	
	IEnumerator WaitAndPrint()
	{
		// The first spawn comes 3 seconds after Start.
		yield return new WaitForSeconds (3);
		Instantiate(splashPrefab, transform.position, transform.rotation);
		yield return new WaitForSeconds (3);
		Instantiate (splashPrefab, new Vector3(-1, 1, 0), transform.rotation);
		yield return new WaitForSeconds (3);
		Instantiate (splashPrefab, new Vector3(2, 1, 0), transform.rotation);
		yield return new WaitForSeconds (4);
		Instantiate (splashPrefab, new Vector3(1, 1, 0), transform.rotation);
		yield return new WaitForSeconds (3);
		Instantiate (splashPrefab, transform.position, transform.rotation);
		yield return new WaitForSeconds (3);
		Instantiate (splashPrefab, new Vector3(0, 1, 0), transform.rotation);
		yield return new WaitForSeconds (3);
		Instantiate (splashPrefab, transform.position, transform.rotation);

		// A 6-second gap opens the second group, whose points sit at z 4 to 6.
		yield return new WaitForSeconds (6);
		Instantiate (splashPrefab, new Vector3(-4, 1, 4), transform.rotation);
		yield return new WaitForSeconds (3);
		Instantiate (splashPrefab, new Vector3(2, 1, 4), transform.rotation);
		yield return new WaitForSeconds (4);
		Instantiate (splashPrefab, new Vector3(-4, 1, 5), transform.rotation);
		yield return new WaitForSeconds (3);
		Instantiate (splashPrefab, new Vector3(-1, 1, 5), transform.rotation);
		yield return new WaitForSeconds (3);
		Instantiate (splashPrefab, new Vector3(2, 1, 6), transform.rotation);
		yield return new WaitForSeconds (3);
		// From this spawn, six spawns repeat the first group's second to seventh waits and
		// positions.
		Instantiate (splashPrefab, new Vector3(-1, 1, 0), transform.rotation);
		
		yield return new WaitForSeconds (3);
		Instantiate (splashPrefab, new Vector3(2, 1, 0), transform.rotation);
		yield return new WaitForSeconds (4);
		Instantiate (splashPrefab, new Vector3(1, 1, 0), transform.rotation);
		yield return new WaitForSeconds (3);
		Instantiate (splashPrefab, transform.position, transform.rotation);
		yield return new WaitForSeconds (3);
		Instantiate (splashPrefab, new Vector3(0, 1, 0), transform.rotation);
		yield return new WaitForSeconds (3);
		Instantiate (splashPrefab, transform.position, transform.rotation);

		// The last group uses gaps of 1 to 2 seconds. Summing every wait (22 + 25 + 16 + 16) puts
		// the final spawn 79 seconds after Start, the 25th in all.
		yield return new WaitForSeconds (6);
		Instantiate (splashPrefab, new Vector3(-4, 1, 6), transform.rotation);
		yield return new WaitForSeconds (2);
		Instantiate (splashPrefab, new Vector3(-3, 1, 4), transform.rotation);
		yield return new WaitForSeconds (2);
		Instantiate (splashPrefab, new Vector3(0, 1, 5), transform.rotation);
		yield return new WaitForSeconds (1);
		Instantiate (splashPrefab, new Vector3(-2, 1, 5), transform.rotation);
		yield return new WaitForSeconds (2);
		Instantiate (splashPrefab, new Vector3(-3, 1, 4), transform.rotation);
		yield return new WaitForSeconds (1);
		Instantiate (splashPrefab, new Vector3(2, 1, 6), transform.rotation);
		yield return new WaitForSeconds (2);
		Instantiate (splashPrefab, new Vector3(1, 1, 5), transform.rotation);
	}
}
