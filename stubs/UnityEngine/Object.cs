// Stands in for the engine, which is a whole host program that is not here: the objects, components
// and transforms of a scene, with only the members that src/ calls and that example/ needs to build
// the levels. A prefab is an object kept out of the scene; it never runs.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        /// <summary>
        /// Copies the prefab's object with its tag, collider and components (their fields copied)
        /// into the running scene.
        /// </summary>
        public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
        {
            var prefab = original as GameObject ?? ((Component)original).gameObject;
            var copy = new GameObject { tag = prefab.tag };
            copy.transform.localScale = prefab.transform.localScale;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var component in prefab.components.Where (c => !(c is Transform))) {
                var clone = (Component)component.MemberwiseClone ();
                clone.gameObject = copy;
                copy.components.Add (clone);
            }
            return original is GameObject ? copy : copy.GetComponent (original.GetType ().Name);
        }

        /// <summary>
        /// Marks the object; it leaves the scene at the end of the frame.
        /// </summary>
        public static void Destroy (Object obj)
        {
            ((GameObject)obj).destroyed = true;
        }

        public static T[] FindObjectsOfType<T> () where T : Component
        {
            return GameObject.scene.SelectMany (o => o.components).OfType<T> ().ToArray ();
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject> ();
        internal readonly List<Component> components = new List<Component> ();
        internal bool destroyed;
        public string tag;
        public readonly Transform transform;

        public GameObject (bool prefab = false)
        {
            transform = AddComponent<Transform> ();
            if (!prefab) {
                scene.Add (this);
            }
        }

        public GUIText guiText {
            get { return (GUIText)GetComponent ("GUIText"); }
        }

        public Component GetComponent (string type)
        {
            return components.Find (c => c.GetType ().Name == type);
        }

        public T AddComponent<T> () where T : Component, new ()
        {
            var component = new T { gameObject = this };
            components.Add (component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform {
            get { return gameObject.transform; }
        }

        public GUIText guiText {
            get { return gameObject.guiText; }
        }

        public bool CompareTag (string tag)
        {
            return gameObject.tag == tag;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void InvokeRepeating (string methodName, float time, float repeatRate)
        {
            Application.Repeat (this, methodName, time, repeatRate);
        }
    }

    /// <summary>
    /// A box of the given size around its object's position.
    /// </summary>
    public class Collider : Component
    {
        public Vector3 size;
    }

    public class GUIText : Component
    {
        public string text;
    }

    /// <summary>
    /// A child's position follows its parent's. Rotations stay each object's own: nothing here reads
    /// a child's turn in the world.
    /// </summary>
    public class Transform : Component
    {
        public Transform parent;
        public Vector3 localPosition;
        public Quaternion localRotation = new Quaternion (0f, 0f, 0f, 1f);
        public Vector3 localScale = new Vector3 (1f, 1f, 1f);

        public Vector3 position {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Quaternion rotation {
            get { return localRotation; }
            set { localRotation = value; }
        }

        /// <summary>
        /// Turns the transform so that its forward axis (z) points at the target, with no roll.
        /// </summary>
        public void LookAt (Transform target)
        {
            var direction = (target.position - position).normalized;
            var look = new Quaternion ();
            look.eulerAngles = new Vector3 (Quaternion.Degrees (-System.Math.Asin (direction.y)), Quaternion.Degrees (System.Math.Atan2 (direction.x, direction.z)), 0f);
            rotation = look;
        }
    }
}
