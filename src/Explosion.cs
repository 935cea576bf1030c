using UnityEngine;

/// <summary>
/// Scrolls a spawned explosion past the player and removes it once it is far behind.
/// </summary>
[System.Serializable]
public class Explosion : MonoBehaviour
{
    public Explosion(){}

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
        // The limit is -100 rather than -50, so an explosion stays visible longer than the
        // scenery.
        if (-100.0f > transform.position.x) {

            Destroy (this.gameObject);
        }
    }
    public virtual void Main() {
        
    }
}
