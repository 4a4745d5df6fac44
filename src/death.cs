/*
 * Destroys any ghost-tagged object entering this trigger, logging first.
 */
using UnityEngine;

public class death : MonoBehaviour {

	void OnTriggerEnter (Collider other)
	{
		if (other.gameObject.tag == "ghost") {
			Debug.Log("Hello");
			Destroy(other.gameObject);
		}
	}
}
