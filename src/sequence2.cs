/*
 * Spawns the prefab at this object once isDead turns true, and hasPlayed stops it from spawning
 * again.
 */
using UnityEngine;

public class sequence2 : MonoBehaviour {
	public bool isDead;
	public bool hasPlayed;
	public GameObject splashPrefab;

	void Start ()
	{
		isDead = false;
		hasPlayed = false;
	}
	
	void Update ()
	{
		if (isDead && !hasPlayed)
		{
			Instantiate (splashPrefab, transform.position, transform.rotation);
			hasPlayed = true;
		}
	}
}
