/*
 * Logs every object entering the trigger, destroying only ghost-tagged ones.
 */
using UnityEngine;

public class death1 : MonoBehaviour {

	void OnTriggerEnter (Collider other)
	{
		Debug.Log ("Hello");
		if (other.gameObject.tag == "ghost") {
			Destroy(other.gameObject);
		}
	}
}
