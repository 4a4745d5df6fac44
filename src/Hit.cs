/*
 * Moves this object from its spawn pose to the pose of the object named "center1" over twelve
 * seconds and counts collisions with "skull"-tagged objects. Each such hit triggers the melee
 * animation and an impact sound. The fourth hit adds to the shared ScoreManager.score, plays the
 * die animation and destroys the object one second later. Touching a "death" trigger destroys it
 * at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Hit : MonoBehaviour
{
    public GameObject splashPrefab;
    Animator anim;
    private int meleeAttackHash = Animator.StringToHash("Melee Attack");
    private int dieHash = Animator.StringToHash("Die");
    public UnityEngine.Transform target;
    public float speed;
    public int scoreValue;
    /// <summary>
    /// Seconds the trip to center1 takes, because lerp grows by deltaTime divided by this value
    /// each frame.
    /// </summary>
    private float duration = 12.0F;
    public int countCollisions;
    private AudioSource audio;
    public AudioClip impact;

    Vector3 startPos;

    Vector3 endPos;

    public Quaternion startRot;

    public Quaternion endRot;

    float lerp;

    
    // Start is called before the first frame update
    
    void Start()
    {
        audio = GetComponent<AudioSource>();
        anim = GetComponent<Animator>();
        startPos = transform.position;
        // Both poses are read once here, so center1 moving later does not change the path.
        endPos = GameObject.Find("center1").transform.position;
        startRot = transform.rotation;
        endRot = GameObject.Find("center1").transform.rotation;
        
    }
    
    

    // Update is called once per frame
    void Update()
    {
        // Both Lerp calls clamp lerp to 0..1, so at 6 seconds the object is halfway and from 12
        // seconds it stays at center1.
        lerp += Time.deltaTime / duration;

        transform.position = Vector3.Lerp(startPos, endPos, lerp);
        transform.rotation = Quaternion.Lerp(startRot, endRot, lerp);
    }
    void OnTriggerEnter(Collider other)
    {
        Debug.Log("Trigger");
        if(other.gameObject.tag == "death"){
            Destroy(gameObject);
        }
    }
    void OnCollisionEnter (Collision col){
        
        if(col.gameObject.tag == "skull"){
            
            anim.SetTrigger(meleeAttackHash);
            audio.PlayOneShot(impact);
            countCollisions ++;
            // Only exactly the fourth hit matches, so a fifth hit during the one-second wait does
            // not score again.
            if(countCollisions == 4){
                Debug.Log("Hello");
                audio.PlayOneShot(impact);
                StartCoroutine(WaitAndPrint());
                ScoreManager.score += scoreValue = 1;
                
            }
        }
    }
    IEnumerator WaitAndPrint() {
        anim.Play("Die");
        // The one-second delay lets the Die animation play before the object is removed.
        yield return new WaitForSeconds(1);
        Destroy(gameObject); 
    }     

}
