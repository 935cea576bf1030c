using UnityEngine;
/// <summary>
/// Holds the score in a static field that is shared by all instances and kept across level loads.
/// </summary>
[System.Serializable]
public class Scorekeeper : MonoBehaviour
{
    [System.NonSerialized]
    public static int playerScore;
    public Transform scoreText;

    // Use this for initialization
    public virtual void Start ()
    {
        
    }
	
    // Update is called once per frame
    public virtual void Update ()
    {
        // The display is refreshed every frame, so score changes made anywhere show up
        // immediately.
        scoreText.gameObject.guiText.text = playerScore.ToString () + " POINTS!!!";
    }
    public virtual void Main() {
        
    }
}
