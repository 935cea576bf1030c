/*
 * Each press of the Wipers button toggles the wipers. While they are active, a phase advances and
 * swings the local x angle as 60 × sin(phase) + 20, between -40 and 80 degrees.
 */
using UnityEngine;
[System.Serializable]
public class WiperCode : MonoBehaviour
{
    public float wiperRotation;
    public bool wipersActive;
    public WiperCode () {
        wiperRotation = 1f * (Mathf.PI/2f);
    }
    // Use this for initialization
    public virtual void Start ()
    {
        
    }

    // Update is called once per frame
    public virtual void Update ()
    {
        if (Input.GetButtonDown ("Wipers")) {
            wipersActive = !wipersActive;
        }
        if (wipersActive) {
            // At this step a full 2π cycle takes about 32 frames; switching off freezes the wiper
            // where it stands.
            wiperRotation += 0.19634955f;
        }
        if (wiperRotation >= 2f * (Mathf.PI)) {
            wiperRotation = 0;
        }
        var newWiperAngleX = Mathf.Sin (wiperRotation) * 60 + 20;
        var quaternion = transform.localRotation;
        Vector3 angles = quaternion.eulerAngles;
        angles.x = newWiperAngleX;
        quaternion.eulerAngles = angles;
        transform.localRotation = quaternion;
    }
    public virtual void Main() {
        
    }
}
