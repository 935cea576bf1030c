/*
 * Runs a timed round. A repeating one-second callback counts gameTimer up and refreshes the
 * remaining/max text. While time remains, each frame spawns scenery and traffic at x = 230. Ten
 * seconds after the limit, the PlayerPrefs high score is replaced if beaten, the shared score is
 * reset and scene 0 is loaded. Start must run for the timer to move, since its call to Main starts
 * the repeating callback.
 */
using UnityEngine;

[System.Serializable]
public class CARRULES : MonoBehaviour
{
    public float carSpeed;
    public Transform building;
    public Transform streetLamp;
    public Transform oncomingTraffic;
    public Transform otherTraffic;
    public int buildingCountdown;

    public int gameTimer;
    public int maxGameTime;
    public Transform timerText;
    public CARRULES () {
        carSpeed = 50.0f;
        buildingCountdown = 25;
    }

    // Use this for initialization
    public virtual void Start ()
    {
        timerText.guiText.text = (maxGameTime - gameTimer).ToString () + "/" + maxGameTime.ToString ();
        Main ();
    }

    // Update is called once per frame
    public virtual void Update ()
    {
        // Spawning stops once gameTimer passes maxGameTime, so the last ten seconds bring no new
        // objects, and the text shows negative counts such as -3/60.
        if (gameTimer >= maxGameTime + 10) {
            var currHighScore = PlayerPrefs.GetInt ("HiScore");
            if (currHighScore < Scorekeeper.playerScore) {
                PlayerPrefs.SetInt ("HiScore", Scorekeeper.playerScore);
            }

            Scorekeeper.playerScore = 0;
            Application.LoadLevel (0);
        }
        if (gameTimer <= maxGameTime) {
            // Starting from 25, the first frame reaches 26 and spawns buildings at once. After
            // that the counter cycles from 0 to 26, so lamps appear at count 14 and six buildings
            // appear every 26 frames.
            buildingCountdown++;
            if (14 == buildingCountdown) {
                Instantiate (streetLamp, new Vector3 (230, 0, -12), new Quaternion (0f, 0f, 0f, 1f));
                Instantiate (streetLamp, new Vector3 (230, 0, 12), new Quaternion (0f, 1f, 0f, 0f));
            }
            if (buildingCountdown > 25) {
                buildingCountdown = 0;
                Instantiate (building, new Vector3 (230, -200, -20), new Quaternion (0f, 0f, 0f, 1f));
                Instantiate (building, new Vector3 (230, -200, +20), new Quaternion (0f, 0f, 0f, 1f));
                Instantiate (building, new Vector3 (230, -200, -40), new Quaternion (0f, 0f, 0f, 1f));
                Instantiate (building, new Vector3 (230, -200, +40), new Quaternion (0f, 0f, 0f, 1f));
                Instantiate (building, new Vector3 (230, -200, -65), new Quaternion (0f, 0f, 0f, 1f));
                Instantiate (building, new Vector3 (230, -200, +65), new Quaternion (0f, 0f, 0f, 1f));
            }
            // Integer Random.Range excludes its upper bound, so this is a 1-in-50 chance each
            // frame, and the lane z is an integer from -10 to 9.
            if (0 == Random.Range (0, 50)) {
                Instantiate (oncomingTraffic, new Vector3 (230, -200, Random.Range (-10, 10)), new Quaternion (0f, 0f, 0f, 1f));
            }
            if (0 == Random.Range (0, 100)) {
                Instantiate (otherTraffic, new Vector3 (230, -200, Random.Range (-10, 10)), new Quaternion (0f, 0f, 0f, 1f));
            }
        }
    }
    public virtual void FixedUpdate ()
    {
        
    }
    public virtual void timeDown ()
    {
        gameTimer++;
        timerText.guiText.text = (maxGameTime - gameTimer).ToString () + "/" + maxGameTime.ToString ();
    }
    public virtual void Main() {
        InvokeRepeating ("timeDown", 1.0f, 1.0f);        
    }
}
