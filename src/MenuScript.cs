using UnityEngine;
/// <summary>
/// Main menu: shows the stored high score, and the Wipers button starts the game.
/// </summary>
[System.Serializable]
public class MenuScript : MonoBehaviour
{
    public Transform scoreWindow;

    // Use this for initialization
    public virtual void Start ()
    {
        
    }

    // Update is called once per frame
    public virtual void Update ()
    {
        if (Input.GetButtonDown ("Wipers")) {
            // Level 1 is the game scene; CARRULES returns to level 0 when a round ends.
            Application.LoadLevel (1);
        }
        scoreWindow.guiText.text = "HI-SCORE: " + PlayerPrefs.GetInt ("HiScore");
    }
    public virtual void Main() {
        
    }
}
