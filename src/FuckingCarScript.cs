/*
 * Steers the player's car sideways from the Sixaxis2 input axis, using a damped and clamped
 * velocity, and keeps it between z = -10 and 10. Wall hits, like knocks from other scripts, feed a
 * shake value that fades by 5% each frame.
 */
using UnityEngine;
[System.Serializable]
public class FuckingCarScript : MonoBehaviour
{
    public float wheelRotation;
    public float shake;
    public float horizontalSpeed;

    // Use this for initialization
    public virtual void Start ()
    {
        
    }

    // Update is called once per frame
    public virtual void Update ()
    {
        shake *= 0.95f;
        var oldPosition = transform.position.z;
        wheelRotation = Input.GetAxis ("Sixaxis2") * 2;
        // Speed decays by 0.9 before the input is added and is then clamped to ±2.5, so the car
        // moves at most 2.5 / 7 ≈ 0.36 units per frame.
        horizontalSpeed *= 0.9f;
        horizontalSpeed += wheelRotation;
        horizontalSpeed = Mathf.Min (horizontalSpeed, 2.5f);
        horizontalSpeed = Mathf.Max (horizontalSpeed, -2.5f);
        var newPosZ = transform.position.z + (horizontalSpeed / 7);
        var pos = transform.position;
        pos.z = newPosZ;
        transform.position = pos;
        // The tilt uses the move made before the clamp below, at five degrees per unit; a move of
        // +0.36 gives about -1.8 degrees plus jitter.
        var newAngleX = (oldPosition - transform.position.z) * 5 + Random.Range (-shake, shake);
        var quaternion = transform.localRotation;
        Vector3 angles = quaternion.eulerAngles;
        angles.x = newAngleX;
        quaternion.eulerAngles = angles;
        transform.localRotation = quaternion;
        var newAngleZ = Random.Range (-shake, shake);
        quaternion = transform.localRotation;
        angles = quaternion.eulerAngles;
        angles.z = newAngleZ;
        quaternion.eulerAngles = angles;
        transform.localRotation = quaternion;
        var newInclusivePosZ = Mathf.Min (transform.position.z, 10);
        pos = transform.position;
        pos.z = newInclusivePosZ;
        transform.position = pos;
        newInclusivePosZ = Mathf.Max (transform.position.z, -10);
        pos = transform.position;
        pos.z = newInclusivePosZ;
        transform.position = pos;
        // The clamp writes exactly ±10, so an equality test finds a wall hit. For example, speed
        // 2.5 becomes -1.25 and shake rises by 1, capped at 3.
        if (10 == transform.position.z) {
            horizontalSpeed *= -0.5f;
            shake++;
        }
        if (-10 == transform.position.z) {
            horizontalSpeed *= -0.5f;
            shake++;
        }
        shake = Mathf.Min (shake, 3);
    }
    public virtual void Main() {
        
    }
}
