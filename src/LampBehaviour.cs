/*
 * Moves a street lamp one unit toward negative x each frame, raising it along y = (80 - x) / 10 up
 * to ground level, and destroys it past x = -50.
 */
using UnityEngine;

[System.Serializable]
public class LampBehaviour : MonoBehaviour
{

    public LampBehaviour(){}
    // Use this for initialization
    public virtual void Start ()
    {
        
    }

    // Update is called once per frame
    public virtual void Update ()
    {
        var pos = transform.position;
        pos.x = transform.position.x - 1.0f;
        transform.position = pos;
        // From x = 230 this starts near -15 and reaches 0 at x = 80, where the clamp holds it.
        var ypos = (-transform.position.x + 80) / 10;
        pos = transform.position;
        pos.y = ypos;
        transform.position = pos;
        if (0 < (transform.position.y)) {
            pos = transform.position;
            pos.y = 0;
            transform.position = pos;
        }
        if (-50.0f > transform.position.x) {

            Destroy (this.gameObject);
        }
    }
    public virtual void Main() {
        
    }
}
