/*
 * Moves the object each physics step along cosine on x and sine on y, both scaled by amplitude,
 * while its starting z is kept.
 */
using UnityEngine;

public class MovingBird : MonoBehaviour
{
    public float horizontalSpeed;
    public float verticalSpeed;
    public float amplitude;
    private Vector3 tempPosition;
    // Start is called before the first frame update
    void Start()
    {
        tempPosition = transform.position;
    }

    void FixedUpdate()
    {
        // With equal speeds this traces a circle of radius amplitude around x 0, y 0.
        tempPosition.x = Mathf.Cos(Time.realtimeSinceStartup * horizontalSpeed) * amplitude;
        tempPosition.y = Mathf.Sin(Time.realtimeSinceStartup * verticalSpeed) * amplitude;
        transform.position = tempPosition;
    }
}
