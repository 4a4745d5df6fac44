/*
 * Counts collisions with "skull"-tagged objects and plays an impact sound on each. On exactly the
 * 30th it adds 10 to ScoreManager.score and destroys itself through a coroutine. A "death"-tagged
 * collision destroys it at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class Hit2 : MonoBehaviour
{
    public GameObject splashPrefab;
    Animation anim1;

    public int countCollisions;

    public int scoreValue;

    private AudioSource audio;
    public AudioClip impact;
    
    void Start()
    {
        audio = GetComponent<AudioSource>();
        anim1 = GetComponent<Animation>();
    }

    void OnCollisionEnter(Collision col){
            if(col.gameObject.tag == "death"){
                Destroy(gameObject);
            }
            if(col.gameObject.tag == "skull"){
                audio.PlayOneShot(impact);
                countCollisions ++;
            if(countCollisions == 30){
                Debug.Log("Hello");
                StartCoroutine(WaitAndPrint());
                ScoreManager.score += scoreValue = 10;
            }
        }
    }
    private IEnumerator WaitAndPrint() {
       // A zero-second wait still puts Destroy after a yield instead of inside the collision call.
       yield return new WaitForSeconds(0);
        Destroy(gameObject); 
    }
        
        
}
