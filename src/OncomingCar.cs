/*
 * Drives an oncoming car toward negative x at two units per frame, raising it to ground level
 * along y = (190 - x) / 10, and removes it past x = -100. Touching a collider tagged Finish costs
 * 200 points, leaves an explosion and adds 2 to the shake of the car script on that collider's
 * parent.
 */
using UnityEngine;

[System.Serializable]
public class OncomingCar : MonoBehaviour
{
    public Transform explosionPrefab;

    // Use this for initialization
    public virtual void Start ()
    {

    }

    // Update is called once per frame
    public virtual void Update ()
    {
        var pos = transform.position;
        pos.x = transform.position.x - 2.0f;
        transform.position = pos;
        var ypos = (-transform.position.x + 190) / 10;
        pos = transform.position;
        pos.y = ypos;
        transform.position = pos;
        if (0 < (transform.position.y)) {
            pos = transform.position;
            pos.y = 0;
            transform.position = pos;
        }
        if (-100.0f > transform.position.x) {

            Destroy (this.gameObject);
        }
    }

    public virtual void OnTriggerEnter (Collider other)
    {

        if (other.CompareTag ("Finish")) {
            
            Scorekeeper.playerScore -= 200;
            Instantiate (explosionPrefab, transform.position, new Quaternion (0f, 0f, 0f, 1f));
            // Destroy only takes effect at the end of the frame, so the lines after it still run.
            Destroy (this.gameObject);
            var carScript = (FuckingCarScript)other.transform.parent.gameObject.GetComponent ("FuckingCarScript");
            carScript.shake += 2;
        }
        
    }
    public virtual void Main() {
        
    }
}
