using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The scene, the score and the input are static, as in the engine: one test at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// The menu, the round and each script's rules and branches, all through the levels that example/
/// builds and the stand-in's frame loop.
/// </summary>
public class GameTests
{
    public GameTests ()
    {
        // GetTempFileName creates an empty file, so PlayerPrefs finds no keys and HiScore reads 0
        // until a test sets it.
        PlayerPrefs.path = Path.GetTempFileName ();
        Scorekeeper.playerScore = 0;
        Input.axes.Clear ();
        Levels.Register ();
        // Register only asks for level 0; this frame clears whatever scene the previous test left
        // and builds the menu at its end, so the menu's Start and Update first run on the next
        // frame.
        Frames (1);
    }

    static void Frames (int count)
    {
        for (var i = 0; i < count; i++) {
            Application.RunFrame ();
        }
    }

    static T[] All<T> () where T : Component
    {
        // Only GameObject.scene is searched, so prefabs, which are never added to it, are not
        // found.
        return UnityEngine.Object.FindObjectsOfType<T> ();
    }

    static void StartRound ()
    {
        // RunFrame clears buttonsDown at the end of each frame, so this is one press; the round is
        // built at the end of this same frame and its scripts have not run yet when this returns.
        Input.buttonsDown.Add ("Wipers");
        Frames (1);
    }

    static T Spawn<T> (Transform prefab, float x, float z) where T : Component
    {
        // Given the prefab's Transform, Instantiate returns the copy's Transform, so the script is
        // looked up on the copy by type name; (0, 0, 0, 1) is the identity rotation.
        var copy = (Transform)UnityEngine.Object.Instantiate (prefab, new Vector3 (x, -200f, z), new Quaternion (0f, 0f, 0f, 1f));
        return (T)copy.gameObject.GetComponent (typeof (T).Name);
    }

    // What CARRULES spawned this frame: it stands at x 230 until its first Update.
    static T[] AtSpawn<T> () where T : Component
    {
        // The exact compare holds because RunFrame lists behaviours at the frame's start, so a
        // spawn keeps its position until the next frame's Update.
        return All<T> ().Where (c => c.transform.position.x == 230f).ToArray ();
    }

    static bool Alive (Component component)
    {
        // Destroy only marks an object and RunFrame removes marked ones at the end of the frame,
        // so an object destroyed during the last frame is already gone here.
        return All<Transform> ().Contains (component.transform);
    }

    // How far an angle in degrees is from the expected one, the short way round.
    static float Off (float angle, float expected)
    {
        // C#'s % keeps the left side's sign, so +540 makes it positive before the last wrap,
        // giving 0 to 180. Angle 5, expected 355: -350 % 360 = -350, +540 = 190, % 360 = 190, -180
        // = 10.
        return Math.Abs (((angle - expected) % 360 + 540) % 360 - 180);
    }

    [Fact]
    public void MenuShowsTheStoredHiScoreAndWipersStartTheRound ()
    {
        Frames (1);
        // Levels.Menu builds exactly one GUIText, hence Single.
        Assert.Equal ("HI-SCORE: 0", All<GUIText> ().Single ().text);
        // Changing the stored value between frames checks that the menu reads it again instead of
        // keeping the first read.
        PlayerPrefs.SetInt ("HiScore", 1234);
        Frames (1);
        Assert.Equal ("HI-SCORE: 1234", All<GUIText> ().Single ().text);
        StartRound ();
        Assert.Equal (1, Application.loadedLevel);
        Assert.Single (All<CARRULES> ());
    }

    [Fact]
    public void RoundCountsDownSpawnsAndStoresAHigherScore ()
    {
        PlayerPrefs.SetInt ("HiScore", 100);
        StartRound ();
        Frames (1);
        var timer = All<CARRULES> ().Single ().timerText.guiText;
        Assert.Equal ("60/60", timer.text);
        var row = All<BuildingBehaviour> ();
        Assert.Equal (new[] { -65f, -40f, -20f, 20f, 40f, 65f }, row.Select (b => b.transform.position.z).OrderBy (z => z));
        Assert.All (row, b => Assert.Equal (230f, b.transform.position.x));
        // Round frames 1 to 14 show no lamps and the 15th spawns a pair at z ±12; after 27 round
        // frames a second row makes 12 buildings.
        Frames (13);
        Assert.Empty (All<LampBehaviour> ());
        Frames (1);
        Assert.Equal (new[] { -12f, 12f }, All<LampBehaviour> ().Select (l => l.transform.position.z).OrderBy (z => z));
        Frames (12);
        Assert.Equal (12, All<BuildingBehaviour> ().Length);

        // After each Frames call below, the round has run frames + 1 frames and the timer should
        // read 60 - frames / 60: at frames 61 it shows 59/60, and -1/60 first shows at frames
        // 3660, which the loop's last increment leaves at 3661.
        var frames = 27;
        // Range(-10, 20) yields the integers -10 to 9, so no car is expected at z 10.
        var lanes = Enumerable.Range (-10, 20).Select (z => (float)z);
        var spawned = new System.Collections.Generic.List<Component> ();
        for (; timer.text != "-1/60"; frames++) {
            Frames (1);
            if (frames % 60 == 1) {
                Assert.Equal ((60 - frames / 60) + "/60", timer.text);
            }
            var cars = AtSpawn<OncomingCar> ().Concat<Component> (AtSpawn<TrafficCar> ()).ToArray ();
            Assert.All (cars, car => Assert.Contains (car.transform.position.z, lanes));
            spawned.AddRange (cars);
        }
        Assert.Equal (61 * 60 + 1, frames);
        // Spawns are random, so only wide bounds are checked.
        Assert.InRange (spawned.OfType<OncomingCar> ().Count (), 30, 150);
        Assert.InRange (spawned.OfType<TrafficCar> ().Count (), 10, 80);
        while (timer.text != "-10/60") {
            Frames (1);
            Assert.Empty (AtSpawn<BuildingBehaviour> ().Concat<Component> (AtSpawn<OncomingCar> ()).Concat (AtSpawn<TrafficCar> ()));
        }
        // The frame after -10/60 ends the round: 500 beats the stored 100, so it is written, the
        // score is reset and the menu is built in that same frame.
        Scorekeeper.playerScore = 500;
        Frames (1);
        Assert.Equal (0, Application.loadedLevel);
        Assert.Equal (500, PlayerPrefs.GetInt ("HiScore"));
        Assert.Equal (0, Scorekeeper.playerScore);
        Frames (1);
        Assert.Equal ("HI-SCORE: 500", All<GUIText> ().Single ().text);
    }

    [Fact]
    public void RoundEndKeepsAHigherStoredScore ()
    {
        PlayerPrefs.SetInt ("HiScore", 1000);
        StartRound ();
        Frames (1);
        // A gameTimer of 70 is 10 past the round's 60, the same point as -10/60 above, so the next
        // frame ends the round and 300 does not replace 1000.
        All<CARRULES> ().Single ().gameTimer = 70;
        Scorekeeper.playerScore = 300;
        Frames (1);
        Assert.Equal (0, Application.loadedLevel);
        Assert.Equal (1000, PlayerPrefs.GetInt ("HiScore"));
        Assert.Equal (0, Scorekeeper.playerScore);
    }

    [Fact]
    public void CarSteersWithDampedSpeedAndBouncesOffTheRightEdge ()
    {
        StartRound ();
        Input.axes["Sixaxis2"] = 1f;
        Frames (1);
        var car = All<FuckingCarScript> ().Single ();
        Assert.Equal (2f, car.horizontalSpeed);
        // One frame at speed 2 moves the car 2/7 in z and tilts it -10/7 degrees about x, which
        // eulerAngles reads back as about 358.57.
        Assert.Equal (2f / 7, car.transform.position.z, 5);
        Assert.True (Off (car.transform.localRotation.eulerAngles.x, -10f / 7) < 0.001f);
        Frames (1);
        // 2.5 rather than 4 shows the speed is damped, not raised by 2 each frame.
        Assert.Equal (2.5f, car.horizontalSpeed);
        while (car.transform.position.z < 10f) {
            Frames (1);
        }
        // At z 10 the speed turns to -1.25, half of 2.5 reversed.
        Assert.Equal (-1.25f, car.horizontalSpeed);
        Assert.Equal (1f, car.shake);
        // Still steering right, the car stays pinned at z 10 while shake builds to 3; released, it
        // moves off the edge and shake drops to 2.85, which is 3 × 0.95.
        Frames (10);
        Assert.Equal (10f, car.transform.position.z);
        Assert.Equal (3f, car.shake);
        Input.axes["Sixaxis2"] = 0f;
        Frames (1);
        Assert.True (car.transform.position.z < 10f);
        Assert.Equal (2.85f, car.shake, 5);
    }

    [Fact]
    public void CarBouncesOffTheLeftEdge ()
    {
        StartRound ();
        Frames (1);
        var car = All<FuckingCarScript> ().Single ();
        car.transform.position = new Vector3 (0f, 0f, -9.9f);
        car.horizontalSpeed = -2.5f;
        // A step at -2.5 from z -9.9 would pass -10, so the car is held at -10 and sent back at
        // 1.125.
        Frames (1);
        Assert.Equal (-10f, car.transform.position.z);
        Assert.Equal (1.125f, car.horizontalSpeed, 5);
        Assert.Equal (1f, car.shake);
    }

    [Fact]
    public void CameraLooksAtTheCarWithAJitterThatGrowsWithShake ()
    {
        StartRound ();
        var camera = All<FuckingCameraScript> ().Single ();
        var car = All<FuckingCarScript> ().Single ();
        // From (-8, 4, 0) the car at the origin is 26.565 degrees down and 90 degrees round.
        float Jitter (float shake)
        {
            car.shake = shake;
            Frames (1);
            var angles = camera.transform.rotation.eulerAngles;
            return new[] { Off (angles.x, 26.565f), Off (angles.y, 90f), Off (angles.z, 0f) }.Max ();
        }
        // Each Jitter call runs a frame and returns the largest angle error; some jitter is
        // expected even without shake, and about ten times more at shake 3.
        Assert.InRange (Enumerable.Range (0, 20).Max (i => Jitter (0f)), 0.001f, 0.301f);
        Assert.InRange (Enumerable.Range (0, 20).Max (i => Jitter (3f)), 0.31f, 3.3f);
    }

    [Fact]
    public void BuildingsGetASizeRiseTiltAndLeave ()
    {
        StartRound ();
        // Buildings spawned in round frame 1 first update in frame 2, stepping x from 230 to 229
        // with y at -22.9.
        Frames (2);
        var row = All<BuildingBehaviour> ();
        foreach (var building in row) {
            var scale = building.transform.localScale;
            Assert.True (scale.x >= 0.8f && scale.x <= 2.5f && scale.y >= 0.8f && scale.y <= 1.5f && scale.z >= 0.8f && scale.z <= 2.2f);
            Assert.Equal (229f, building.transform.position.x);
            Assert.Equal (-22.9f, building.transform.position.y, 4);
        }
        Frames (1);
        // rotation.z is the stored quaternion field, compared as a plain number rather than
        // through eulerAngles.
        Assert.Equal (-22.9f / 15f, row[0].transform.rotation.z, 4);
        // 229 frames later x is -1 and the building is level and untilted; 49 more bring it to
        // -50, and it goes the frame after.
        Frames (229);
        Assert.Equal (0f, row[0].transform.position.y);
        Assert.Equal (0f, row[0].transform.rotation.z);
        Frames (49);
        Assert.Equal (-50f, row[0].transform.position.x);
        Frames (1);
        Assert.DoesNotContain (row[0], All<BuildingBehaviour> ());
    }

    [Fact]
    public void LampsScrollRiseAndLeave ()
    {
        StartRound ();
        Frames (15);
        var lamp = All<LampBehaviour> ().First ();
        Frames (1);
        Assert.Equal (229f, lamp.transform.position.x);
        Assert.Equal (-14.9f, lamp.transform.position.y, 4);
        // At x 79 the lamp reaches the ground; it is still there at -50 and gone one frame later.
        Frames (150);
        Assert.Equal (0f, lamp.transform.position.y);
        Frames (129);
        Assert.True (Alive (lamp));
        Frames (1);
        Assert.False (Alive (lamp));
    }

    [Fact]
    public void OncomingCarHittingTheFrontCostsPointsAndShakesTheCar ()
    {
        StartRound ();
        Frames (1);
        // Moving 2 a frame from 20, the 4-long box meets the 1-long front box at x 2.5 once |x -
        // 2.5| < 2.5, at x 4, while the player's own box needs |x| < 4; so only the front is hit,
        // where the explosion appears.
        var oncoming = Spawn<OncomingCar> (All<CARRULES> ().Single ().oncomingTraffic, 20f, 0f);
        Frames (1);
        Assert.Equal (18f, oncoming.transform.position.x);
        Assert.Equal (0f, oncoming.transform.position.y);
        while (Alive (oncoming)) {
            Frames (1);
        }
        Assert.Equal (-200, Scorekeeper.playerScore);
        Assert.Equal (2f, All<FuckingCarScript> ().Single ().shake);
        Assert.Equal (4f, All<Explosion> ().Single ().transform.position.x);
    }

    [Fact]
    public void OncomingCarInAnotherLanePassesRisingAndLeaves ()
    {
        StartRound ();
        // Past its time the round spawns no other car that could hit the player.
        All<CARRULES> ().Single ().gameTimer = 61;
        // Lane 8 misses the player's box, which needs |z| < 2; at 2 a frame the car goes from 228
        // to 228 - 2 × 164 = -100, then leaves.
        var oncoming = Spawn<OncomingCar> (All<CARRULES> ().Single ().oncomingTraffic, 230f, 8f);
        Frames (1);
        Assert.Equal (228f, oncoming.transform.position.x);
        Assert.Equal (-3.8f, oncoming.transform.position.y, 4);
        Frames (164);
        Assert.Equal (-100f, oncoming.transform.position.x);
        Frames (1);
        Assert.False (Alive (oncoming));
        Assert.Equal (0, Scorekeeper.playerScore);
    }

    [Fact]
    public void TrafficCarIsPushedArmedAndPaysForTheCarsItTakesOut ()
    {
        StartRound ();
        Frames (1);
        var rules = All<CARRULES> ().Single ();
        // Moving 0.5 a frame, the car first meets the front box at x 4.5; the loop waits for that
        // push to set combo.
        var traffic = Spawn<TrafficCar> (rules.otherTraffic, 12f, 0f);
        Frames (1);
        Assert.Equal (11.5f, traffic.transform.position.x);
        while (traffic.combo == 0) {
            Frames (1);
        }
        Assert.Equal (10, traffic.onboardScore);
        Assert.True (traffic.isWeapon);
        Assert.Equal (new Vector3 (1f, 0f, 0f), traffic.hitPlayerDir);
        Assert.Equal (1f, All<FuckingCarScript> ().Single ().shake);
        Assert.Single (All<Explosion> ());
        var x = traffic.transform.position.x;
        Frames (1);
        // While pushed it gains 0.99 against its own -0.5 each frame, so it pulls away from the
        // player.
        Assert.Equal (x - 0.5f + 0.99f, traffic.transform.position.x, 4);

        // The armed car takes out an oncoming car in its lane, raising combo to 2 and its score on
        // board to 110; the player is paid only when it leaves.
        var oncoming = Spawn<OncomingCar> (rules.oncomingTraffic, traffic.transform.position.x + 8f, 0f);
        while (Alive (oncoming)) {
            Frames (1);
        }
        Assert.Equal (2, traffic.combo);
        Assert.Equal (110, traffic.onboardScore);
        Assert.Equal (2, All<Explosion> ().Length);
        Assert.Equal (0, Scorekeeper.playerScore);

        // With the push cleared, the car leaves from -49.8 on this frame and pays 220, twice its
        // 110.
        traffic.transform.position = new Vector3 (-49.8f, 0f, 0f);
        traffic.hitPlayer = 0f;
        Frames (1);
        Assert.Equal (220, Scorekeeper.playerScore);
        Assert.False (Alive (traffic));
    }

    [Fact]
    public void TrafficCarPushingAnotherArmsItAndAddsToBoth ()
    {
        StartRound ();
        var prefab = All<CARRULES> ().Single ().otherTraffic;
        // 4.5 apart is just outside the 4 their boxes need; at the rates above (+0.49 pushed, -0.5
        // not) the gap closes to 3.51 this frame.
        var pusher = Spawn<TrafficCar> (prefab, 100f, 6f);
        var pushed = Spawn<TrafficCar> (prefab, 104.5f, 6f);
        pusher.hitPlayerDir = new Vector3 (1f, 0f, 0f);
        pusher.hitPlayer = 1f;
        Frames (1);
        // Each of the two cars is the other's pusher.
        Assert.All (new[] { pusher, pushed }, car => Assert.True (car.isWeapon && car.onboardScore == 10 && car.combo == 0));
        Assert.Equal (1f, pushed.hitPlayer);
        Assert.Equal (new Vector3 (1f, 0f, 0f), pushed.hitPlayerDir);
        Assert.Equal (2, All<Explosion> ().Length);
    }

    [Fact]
    public void UnarmedTrafficCarLetsOncomingCarsThrough ()
    {
        StartRound ();
        var rules = All<CARRULES> ().Single ();
        var traffic = Spawn<TrafficCar> (rules.otherTraffic, 100f, -6f);
        var oncoming = Spawn<OncomingCar> (rules.oncomingTraffic, 104f, -6f);
        // One frame brings the gap to 102 - 99.5 = 2.5, so they overlap, yet an unarmed car should
        // leave the oncoming one alone.
        Frames (3);
        Assert.True (Alive (oncoming));
        Assert.Equal (0, traffic.combo);
        Assert.Empty (All<Explosion> ());
    }

    [Fact]
    public void TrafficCarIsKeptOnTheRoad ()
    {
        StartRound ();
        var prefab = All<CARRULES> ().Single ().otherTraffic;
        var unarmed = Spawn<TrafficCar> (prefab, 100f, 9.5f);
        unarmed.hitPlayerDir = new Vector3 (0f, 0f, 1f);
        unarmed.hitPlayer = 1f;
        var armed = Spawn<TrafficCar> (prefab, 150f, -9.5f);
        armed.hitPlayerDir = new Vector3 (0f, 0f, -1f);
        armed.hitPlayer = 1f;
        armed.isWeapon = true;
        Frames (1);
        // The unarmed car is only held at z 10; the armed one is held at -10, sent back with the
        // push cut to 0.9, and explodes one past the edge at z -11.
        Assert.Equal (10f, unarmed.transform.position.z);
        Assert.Equal (1f, unarmed.hitPlayerDir.z);
        Assert.Equal (-10f, armed.transform.position.z);
        Assert.Equal (0.9f, armed.hitPlayerDir.z, 5);
        Assert.Equal (-11f, All<Explosion> ().Single ().transform.position.z);
        unarmed.isWeapon = true;
        Frames (1);
        Assert.Equal (-0.9f, unarmed.hitPlayerDir.z, 5);
    }

    [Fact]
    public void ExplosionsAndSparksScrollAwayAndLeave ()
    {
        StartRound ();
        var rules = All<CARRULES> ().Single ();
        var explosion = ((OncomingCar)rules.oncomingTraffic.gameObject.GetComponent ("OncomingCar")).explosionPrefab;
        var sparkBlast = ((TrafficCar)rules.otherTraffic.gameObject.GetComponent ("TrafficCar")).sparkBlast;
        // Both prefabs carry an Explosion; from -98 they step 1 a frame to -100, and are gone the
        // frame after.
        var blasts = new[] { explosion, sparkBlast }.Select (prefab => Spawn<Explosion> (prefab, -98f, 0f)).ToArray ();
        Frames (2);
        Assert.All (blasts, blast => Assert.Equal (-100f, blast.transform.position.x));
        Frames (1);
        Assert.Empty (All<Explosion> ());
    }

    [Fact]
    public void ScoreIsShownEveryFrame ()
    {
        StartRound ();
        Scorekeeper.playerScore = 42;
        Frames (1);
        Assert.Equal ("42 POINTS!!!", All<Scorekeeper> ().Single ().scoreText.guiText.text);
    }

    [Fact]
    public void WipersToggleAndSwing ()
    {
        StartRound ();
        Frames (1);
        var wiper = All<WiperCode> ().Single ();
        Assert.True (Off (wiper.transform.localRotation.eulerAngles.x, 80f) < 0.01f);
        Input.buttonsDown.Add ("Wipers");
        Frames (1);
        Assert.True (wiper.wipersActive);
        // The swing is 20 ± 60 degrees with a phase in steps of π/16, so 32 frames cover a whole
        // period and reach both 80 and -40.
        Assert.True (Off (wiper.transform.localRotation.eulerAngles.x, (float)Math.Sin (Math.PI * 9 / 16) * 60 + 20) < 0.01f);
        // Adding 180, taking % 360 and subtracting 180 maps [0, 360) to [-180, 180), so the low
        // end reads -40 rather than 320.
        var angles = Enumerable.Range (0, 32).Select (i => { Frames (1); return (wiper.transform.localRotation.eulerAngles.x + 180) % 360 - 180; }).ToArray ();
        Assert.Equal (80f, angles.Max (), 2);
        Assert.Equal (-40f, angles.Min (), 2);
        Input.buttonsDown.Add ("Wipers");
        Frames (1);
        var stopped = wiper.wiperRotation;
        Frames (1);
        Assert.False (wiper.wipersActive);
        Assert.Equal (stopped, wiper.wiperRotation);
    }
}
