/*
 * Counts collisions with "skull"-tagged objects and plays an impact sound on each. On exactly the
 * 25th it adds 10 to ScoreManager.score, plays "death1" and spawns splashPrefab. Two seconds later
 * it sets isDead on the sequence2 component of "skullStart" and destroys itself. A "death"-tagged
 * collision destroys it at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class Hit1 : MonoBehaviour
{
    public GameObject splashPrefab;
    Animation anim1;

    public int countCollisions;

    public int scoreValue;

    public GameObject otherObject;
    public sequence2 seq2;

    private AudioSource audio;
    public AudioClip impact;

    // Start is called before the first frame update
    void Start()
    {
        anim1 = GetComponent<Animation>();
        audio = GetComponent<AudioSource>();
        // The lookup runs once, so an object named skullStart must exist when Start runs.
        otherObject = GameObject.Find("skullStart");
        seq2 = otherObject.GetComponent<sequence2>();
    }

        void OnCollisionEnter(Collision col){
            if(col.gameObject.tag == "death"){
                Destroy(gameObject);
            }
            if(col.gameObject.tag == "skull"){
                audio.PlayOneShot(impact);
                countCollisions ++;
            if(countCollisions == 25){
                Debug.Log("Hello");
                StartCoroutine(WaitAndPrint());
                ScoreManager.score += scoreValue = 10;
            }
        }
    }
    private IEnumerator WaitAndPrint() {
        anim1.Play("death1");
        Instantiate(splashPrefab, transform.position, transform.rotation);
        yield return new WaitForSeconds(2);
        seq2.isDead = true;
        Destroy(gameObject); 
    }

            
        
        
}
