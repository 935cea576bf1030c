/*
 * Gives each building a random size once. Every frame it then slides one unit toward negative x
 * and is removed once past x = -50. When rotates is set, its height follows its x position and its
 * tilt follows its height. Height and tilt are both held at zero once it would rise above ground.
 */
using UnityEngine;

[System.Serializable]
public class BuildingBehaviour : MonoBehaviour
{
    public float sinfloat = 0f;
    public bool rotates = false;
    public float rotateAmount;
    public BuildingBehaviour () {
        rotateAmount = 15f;
    }

    // Use this for initialization
    public virtual void Start ()
    {
        // Each axis gets its own random factor (x 0.8–2.5, y 0.8–1.5, z 0.8–2.2), which replaces
        // the prefab's scale instead of multiplying it.
        var newScale = Random.Range (0.8f, 2.5f);
        var scale = transform.localScale;
        scale.x = newScale;
        transform.localScale = scale;
        newScale = Random.Range (0.8f, 1.5f);
        scale = transform.localScale;
        scale.y = newScale;
        transform.localScale = scale;
        newScale = Random.Range (0.8f, 2.2f);
        scale = transform.localScale;
        scale.z = newScale;
        transform.localScale = scale;

    }

    // Update is called once per frame
    public virtual void Update ()
    {
        sinfloat++;
        var pos = transform.position;
        pos.x = transform.position.x - 1.0f;
        transform.position = pos;
        if (true == rotates) {
            var newRotZ = transform.position.y / rotateAmount;
            var rot = transform.rotation;
            // This writes y / rotateAmount straight into the quaternion's raw z component, not an
            // Euler angle; with the default 15, a height of -15 gives 1.
            rot.z = newRotZ;
            transform.rotation = rot;
        }
        if (true == rotates) {
            // Under this ramp, y is -23 at the spawn x of 230 and reaches 0 at x = 0.
            var ypos = -transform.position.x / 10f;
            pos = transform.position;
            pos.y = ypos;
            transform.position = pos;
        }
        if (0 < (transform.position.y)) {
            var rot = transform.rotation;
            rot.z = 0;
            transform.rotation = rot;
        }
        if (0 < (transform.position.y)) {
            pos = transform.position;
            pos.y = 0;
            transform.position = pos;
        }
        // A building spawned at x = 230 is destroyed after 281 frames.
        if (-50.0f > transform.position.x) {

            Destroy (this.gameObject);
        }
    }
    public virtual void Main() {
        
    }
}
