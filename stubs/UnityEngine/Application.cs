// Stands in for the engine's frame loop, its level loading, the gamepad and the stored preferences:
// the members that src/ calls, and those that the host (example/) uses to register the levels, run a
// frame and set the input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>
        /// The code that builds each level, by index.
        /// </summary>
        public static readonly List<Action> levels = new List<Action> ();
        public static int loadedLevel;
        static int levelToLoad = -1;
        // Game time advances a fixed 1/60 s a frame.
        static int frameCount;
        static readonly List<(MonoBehaviour behaviour, string method, int due, int every)> invokes = new List<(MonoBehaviour, string, int, int)> ();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)> ();

        public static void LoadLevel (int index)
        {
            levelToLoad = index;
        }

        internal static void Repeat (MonoBehaviour behaviour, string method, float time, float repeatRate)
        {
            invokes.Add ((behaviour, method, frameCount + (int)Math.Round (time * 60), (int)Math.Round (repeatRate * 60)));
        }

        /// <summary>
        /// One frame: Start on new behaviours, Update on all, OnTriggerEnter on both sides of each pair
        /// of colliders that begin to overlap, the methods that are due; then destroyed objects leave
        /// and a level that was asked for replaces the scene.
        /// </summary>
        public static void RunFrame ()
        {
            frameCount++;
            var behaviours = Object.FindObjectsOfType<MonoBehaviour> ();
            foreach (var behaviour in behaviours.Where (b => !b.started)) {
                behaviour.started = true;
                Send (behaviour, "Start");
            }
            foreach (var behaviour in behaviours) {
                Send (behaviour, "Update");
            }
            var colliders = Object.FindObjectsOfType<Collider> ();
            var overlapping = new HashSet<(Collider, Collider)> ();
            for (var i = 0; i < colliders.Length; i++) {
                for (var j = i + 1; j < colliders.Length; j++) {
                    var (a, b) = (colliders[i], colliders[j]);
                    var gap = a.transform.position - b.transform.position;
                    var reach = (a.size + b.size) / 2;
                    if (Math.Abs (gap.x) < reach.x && Math.Abs (gap.y) < reach.y && Math.Abs (gap.z) < reach.z
                        && overlapping.Add ((a, b)) && !touching.Contains ((a, b))) {
                        Send (a.gameObject, "OnTriggerEnter", b);
                        Send (b.gameObject, "OnTriggerEnter", a);
                    }
                }
            }
            touching = overlapping;
            for (var i = 0; i < invokes.Count; i++) {
                var (behaviour, method, due, every) = invokes[i];
                for (; due <= frameCount; due += every) {
                    Send (behaviour, method);
                }
                invokes[i] = (behaviour, method, due, every);
            }
            GameObject.scene.RemoveAll (o => o.destroyed);
            invokes.RemoveAll (invoke => invoke.behaviour.gameObject.destroyed);
            Input.buttonsDown.Clear ();
            if (levelToLoad >= 0) {
                GameObject.scene.Clear ();
                invokes.Clear ();
                touching.Clear ();
                loadedLevel = levelToLoad;
                levelToLoad = -1;
                levels[loadedLevel] ();
            }
        }

        // Messages are found by name, as the engine finds them.
        static void Send (GameObject target, string message, Collider other)
        {
            foreach (var behaviour in target.components.OfType<MonoBehaviour> ().ToArray ()) {
                Send (behaviour, message, other);
            }
        }

        static void Send (MonoBehaviour behaviour, string message, params object[] args)
        {
            behaviour.GetType ().GetMethod (message)?.Invoke (behaviour, args);
        }
    }

    /// <summary>
    /// Stands in for the gamepad: the axis values and the buttons pressed that the host set for this
    /// frame.
    /// </summary>
    public static class Input
    {
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float> ();
        public static readonly HashSet<string> buttonsDown = new HashSet<string> ();

        public static float GetAxis (string axisName)
        {
            return axes.TryGetValue (axisName, out var value) ? value : 0f;
        }

        public static bool GetButtonDown (string buttonName)
        {
            return buttonsDown.Contains (buttonName);
        }
    }

    /// <summary>
    /// Kept in a small text file of key=value lines, so that they survive a restart.
    /// </summary>
    public static class PlayerPrefs
    {
        public static string path = Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "PlayerPrefs.txt");

        static Dictionary<string, string> Read ()
        {
            return File.Exists (path) ? File.ReadAllLines (path).Select (line => line.Split ('=', 2)).ToDictionary (pair => pair[0], pair => pair[1]) : new Dictionary<string, string> ();
        }

        public static int GetInt (string key)
        {
            return Read ().TryGetValue (key, out var value) ? int.Parse (value) : 0;
        }

        public static void SetInt (string key, int value)
        {
            var prefs = Read ();
            prefs[key] = value.ToString ();
            File.WriteAllLines (path, prefs.Select (pair => pair.Key + "=" + pair.Value));
        }
    }
}
