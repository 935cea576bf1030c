/*
 * Keeps the camera aimed at targetLook and adds a random jitter each frame. The jitter grows with
 * the shake value of the car script, which Start looks up once from theCar.
 */
using UnityEngine;

[System.Serializable]
public class FuckingCameraScript : MonoBehaviour
{
    public Quaternion cameraRotation;
    public Transform targetLook;
    public FuckingCarScript carScript;
    public GameObject theCar;

    // Use this for initialization
    public virtual void Start ()
    {
        carScript = (FuckingCarScript)theCar.GetComponent ("FuckingCarScript");
        cameraRotation = transform.rotation;
    }
	
    // Update is called once per frame
    public virtual void Update ()
    {
        
        // LookAt resets the orientation first, so the jitter below never builds up across frames.
        transform.LookAt (targetLook);

        // Each axis gets its own offset within ±(0.3 + shake) degrees; with shake at its cap of 3,
        // that is up to ±3.3.
        var newAngleX = transform.rotation.eulerAngles.x + Random.Range (-0.3f - carScript.shake, 0.3f + carScript.shake);
        var quaternion = transform.rotation;
        Vector3 angles = quaternion.eulerAngles;
        angles.x = newAngleX;
        quaternion.eulerAngles = angles;
        transform.rotation = quaternion;
        var newAngleY = transform.rotation.eulerAngles.y + Random.Range (-0.3f - carScript.shake, 0.3f + carScript.shake);
        quaternion = transform.rotation;
        angles = quaternion.eulerAngles;
        angles.y = newAngleY;
        quaternion.eulerAngles = angles;
        transform.rotation = quaternion;
        var newAngleZ = transform.rotation.eulerAngles.z + Random.Range (-0.3f - carScript.shake, 0.3f + carScript.shake);
        quaternion = transform.rotation;
        angles = quaternion.eulerAngles;
        angles.z = newAngleZ;
        quaternion.eulerAngles = angles;
        transform.rotation = quaternion;
    }
    public virtual void Main() {
        
    }
}
