using UnityEngine;


/// <summary>
/// Every Unity message in this behaviour is empty.
/// </summary>
[System.Serializable]
public class CarDriver : MonoBehaviour
{

    // Use this for initialization
    public virtual void Start ()
    {
        
    }
	
    // Update is called once per frame
    public virtual void Update ()
    {
        
    }
    public virtual void Main() {
        
    }
}
