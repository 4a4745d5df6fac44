/*
 * Shows the static score on this object's Text each frame. Once it equals 45, it plays a clip,
 * spawns a prefab once, and reloads scene 0 four seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour
{
	AudioSource audio;
	public AudioClip impact;
	/// <summary>
	/// Static, so all instances share one value, and Awake resets it to zero.
	/// </summary>
	public static int score;
	public GameObject splashPrefab;
	public bool hasPlayed;
	Text text;
	
	void Awake ()
	{
		audio = GetComponent<AudioSource> ();
		text = GetComponent <Text> ();
		hasPlayed = false;
		score = 0;
	}
	
	void Update()
	{
		text.text = "Score: " + score;
		if (score == 45)
		{
			// This starts a new coroutine on every frame the score stays at 45; hasPlayed keeps
			// the sound and spawn to one.
			StartCoroutine (WaitAndPrint ());
		}
	}

	IEnumerator WaitAndPrint()
	{
		if (!hasPlayed) {
			audio.PlayOneShot (impact);
			Instantiate (splashPrefab, new Vector3 (0, 1.6f, 18), Quaternion.Euler (0, 0, 0));
			hasPlayed = true;
		}
		yield return new WaitForSeconds(4);
		Application.LoadLevel (0);
	}
}
