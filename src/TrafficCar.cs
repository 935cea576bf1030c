/*
 * Moves a same-direction traffic car at half a unit per frame up to ground level. It holds points
 * that reach the shared score only when it leaves past x = -50. A hit from the player or from
 * another traffic car makes it a weapon. It is then pushed along hitPlayerDir with a fading
 * strength, bounces inside z = -10..10 and earns more by destroying oncoming cars.
 */
using UnityEngine;
[System.Serializable]
public class TrafficCar : MonoBehaviour
{
    public int onboardScore;
    public int combo;
    public bool isWeapon;
    public float hitPlayer;

    public Vector3 hitPlayerDir;
    public Transform explosionPrefab;
    public Transform sparkBlast;

    // Use this for initialization
    public virtual void Start ()
    {
        
    }

    // Update is called once per frame
    public virtual void Update ()
    {
        var pos = transform.position;
        pos.x = transform.position.x - 0.5f;
        transform.position = pos;
        // From the spawn x of 230, y reaches 0 after 80 frames, at x = 190.
        var ypos = (-transform.position.x + 190) / 10;
        pos = transform.position;
        pos.y = ypos;
        transform.position = pos;
        if (0 < (transform.position.y)) {
            pos = transform.position;
            pos.y = 0;
            transform.position = pos;
        }
        if (-50.0f > transform.position.x) {
            // The payout is combo × onboardScore. Two player hits give 2 × 20 = 40, and a
            // destroyed oncoming car then raises it to 3 × 120 = 360.
            Scorekeeper.playerScore += combo * onboardScore;
            Destroy (this.gameObject);
        }
        // The push loses 1% each frame, and the car also yaws by hitPlayerDir.z × hitPlayer × 40
        // degrees per frame.
        hitPlayer *= 0.99f;
        transform.position += hitPlayerDir * hitPlayer;
        var newRot = transform.rotation.eulerAngles.y + hitPlayerDir.z * hitPlayer * 40;
        var rot = transform.rotation;
        var angles = rot.eulerAngles;
        angles.y = newRot;
        rot.eulerAngles = angles;
        transform.rotation = rot;
        var newInclusivePosZ = Mathf.Min(transform.position.z,10);
        pos = transform.position;
        pos.z = newInclusivePosZ;
        transform.position = pos;
        newInclusivePosZ = Mathf.Max(transform.position.z,-10);
        pos = transform.position;
        pos.z = newInclusivePosZ;
        transform.position = pos;
        // The +10 side bounces only a weapon car. The -10 side reflects every car and removes a
        // tenth of its sideways push.
        if (10 == transform.position.z && isWeapon) {
            hitPlayerDir.z = hitPlayerDir.z * -0.9f;
        }
        if (-10 == transform.position.z) {
            hitPlayerDir.z = hitPlayerDir.z * -0.9f;
            if (isWeapon) {
                Instantiate (sparkBlast, transform.position + new Vector3 (0, 0, -1), new Quaternion (0f, 0f, 0f, 1f));
            }
        }
    }

    public virtual void OnTriggerEnter (Collider other)
    {
        if (other.CompareTag ("Player")) {
            combo++;
            onboardScore += 10;
            hitPlayer = 1f;
            isWeapon = true;
            hitPlayerDir = (transform.position - other.transform.position).normalized;
            var carScript = (FuckingCarScript)other.gameObject.GetComponent ("FuckingCarScript");
            carScript.shake++;
            Instantiate (sparkBlast, transform.position + new Vector3 (0, 0, 1), new Quaternion (0f, 0f, 0f, 1f));
        }
        if (other.CompareTag ("Traffic")) {
            onboardScore += 10;
            var otherScript = (TrafficCar)other.gameObject.GetComponent ("TrafficCar");
            otherScript.isWeapon = true;
            otherScript.hitPlayer = 1f;
            // The other car is pushed away from this one, but only this car earns the 10 points.
            otherScript.hitPlayerDir = (other.transform.position - transform.position).normalized;
            Instantiate (sparkBlast, (transform.position + other.transform.position) / 2, new Quaternion (0f, 0f, 0f, 1f));
        }
        if (other.CompareTag ("OncomingCar") && (isWeapon == true)) {
            combo++;
            onboardScore += 100;
            Instantiate (explosionPrefab, other.transform.position, new Quaternion (0f, 0f, 0f, 1f));
            Destroy (other.gameObject);
        }
    }
    public virtual void Main() {
        
    }
}
