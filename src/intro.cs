/*
 * Eighty seconds after Start, spawns the prefab at this object's pose and plays the clip, then
 * destroys this object ten seconds later.
 */
using UnityEngine;
using System.Collections;

public class intro : MonoBehaviour {
	AudioSource audio;
	public AudioClip impact;
	public GameObject splashPrefab;

	void Start()
	{
		audio = GetComponent<AudioSource> ();
		StartCoroutine (WaitAndPrint ());
	}

	IEnumerator WaitAndPrint()
	{
		yield return new WaitForSeconds(80);
		Instantiate (splashPrefab, transform.position, transform.rotation);
		audio.PlayOneShot (impact);
		yield return new WaitForSeconds(10);
		Destroy (gameObject);
	}
}
