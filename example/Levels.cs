using UnityEngine;

/// <summary>
/// Does the part of the engine's scenes, which are not written as files: builds level 0 (the menu)
/// and level 1 (the round) in code.
/// </summary>
public static class Levels
{
    /// <summary>
    /// Registers both levels and asks for level 0, which the next frame loads.
    /// </summary>
    public static void Register ()
    {
        Application.levels.Clear ();
        Application.levels.Add (Menu);
        Application.levels.Add (Round);
        Application.LoadLevel (0);
    }

    public static void Menu ()
    {
        new GameObject ().AddComponent<MenuScript> ().scoreWindow = Text ();
    }

    public static void Round ()
    {
        var explosion = new GameObject (true).AddComponent<Explosion> ().transform;
        var sparkBlast = new GameObject (true).AddComponent<Explosion> ().transform;
        var rules = new GameObject ().AddComponent<CARRULES> ();
        rules.maxGameTime = 60;
        rules.timerText = Text ();
        // A building rises out of the ground only while rotates is set.
        var building = new GameObject (true).AddComponent<BuildingBehaviour> ();
        building.rotates = true;
        rules.building = building.transform;
        rules.streetLamp = new GameObject (true).AddComponent<LampBehaviour> ().transform;
        var oncoming = Car<OncomingCar> ("OncomingCar", true);
        oncoming.explosionPrefab = explosion;
        rules.oncomingTraffic = oncoming.transform;
        var traffic = Car<TrafficCar> ("Traffic", true);
        traffic.explosionPrefab = explosion;
        traffic.sparkBlast = sparkBlast;
        rules.otherTraffic = traffic.transform;

        // The road runs along x toward the player's car at the origin, whose front faces +x.
        var car = Car<FuckingCarScript> ("Player", false);
        var front = new GameObject { tag = "Finish" };
        front.transform.parent = car.transform;
        front.transform.localPosition = new Vector3 (2.5f, 0f, 0f);
        front.AddComponent<Collider> ().size = new Vector3 (1f, 2f, 2f);

        var camera = new GameObject ().AddComponent<FuckingCameraScript> ();
        camera.transform.position = new Vector3 (-8f, 4f, 0f);
        camera.targetLook = car.transform;
        camera.theCar = car.gameObject;
        new GameObject ().AddComponent<WiperCode> ().transform.parent = camera.transform;
        new GameObject ().AddComponent<Scorekeeper> ().scoreText = Text ();
    }

    /// <summary>
    /// Cars in one lane meet: their boxes are 4 long in x and 2 wide in z.
    /// </summary>
    static T Car<T> (string tag, bool prefab) where T : Component, new ()
    {
        var car = new GameObject (prefab) { tag = tag };
        car.AddComponent<Collider> ().size = new Vector3 (4f, 2f, 2f);
        return car.AddComponent<T> ();
    }

    static Transform Text ()
    {
        var text = new GameObject ();
        text.AddComponent<GUIText> ();
        return text.transform;
    }
}
