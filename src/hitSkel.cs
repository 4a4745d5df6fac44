/*
 * Plays the impact clip through this object's AudioSource whenever a ghost-tagged object collides
 * with it.
 */
using UnityEngine;

public class hitSkel : MonoBehaviour {

	public AudioClip impact;

	AudioSource audio;

	// Use this for initialization
	void Start () {
		audio = GetComponent<AudioSource> ();
	}
	
	void OnCollisionEnter (Collision col) {
		if (col.gameObject.tag == "ghost") {
			audio.PlayOneShot (impact);
		}
	}
}
