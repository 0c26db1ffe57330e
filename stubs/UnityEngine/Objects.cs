// Stand-in for the Unity engine (not the engine itself): objects, components, behaviours and the
// transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Puts an active copy of a game object, with its components and children, into the scene.
        /// </summary>
        public static Object Instantiate(Object original) {
            GameObject source = (GameObject)original;
            GameObject copy = source.Clone(null);
            copy.name += "(Clone)";
            copy.SetActive(source.activeSelf);
            return copy;
        }

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj) {
            Engine.doomed.Add(obj);
        }

        // Only components are destroyed at once here; the game never does it to an object.
        public static void DestroyImmediate(Object obj) {
            Component c = (Component)obj;
            c.gameObject.components.Remove(c);
        }

        // Only one scene is ever loaded, so there is nothing to survive.
        public static void DontDestroyOnLoad(Object obj) {
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool active = true, prefab, destroyed;

        public GameObject(string name) {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public bool activeSelf { get { return active; } }

        // Prefabs and destroyed objects are out of the scene, so never active in it.
        public bool activeInHierarchy {
            get {
                Transform parent = transform.parent;
                return active && (parent == null ? !prefab && !destroyed : parent.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value) {
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy) {
                foreach (MonoBehaviour m in GetComponentsInChildren<MonoBehaviour>()) { Engine.Enabled(m); }
            } else if (was && !activeInHierarchy) {
                Engine.StopCoroutines(this);
            }
        }

        public T GetComponent<T>() {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new() {
            T c = new T { gameObject = this };
            components.Add(c);
            // No Awake is sent, and OnEnable is sent only outside loading, whereas Unity runs
            // Awake and OnEnable inside AddComponent on an active object.
            if (c is Behaviour b) { Engine.Enabled(b); }
            return c;
        }

        // This object's own components first, then its children's, depth first.
        public T[] GetComponentsInChildren<T>() {
            // Inactive children are searched too, unlike Unity's default, which skips inactive
            // objects.
            List<T> found = components.OfType<T>().ToList();
            foreach (Transform child in transform) {
                found.AddRange(child.gameObject.GetComponentsInChildren<T>());
            }
            return found.ToArray();
        }

        internal GameObject Clone(Transform parent) {
            GameObject copy = new GameObject(name) { tag = tag, active = false };
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            copy.transform.angle = transform.angle;
            foreach (Component c in components) { copy.components.Add(c.Copy(copy)); }
            foreach (Transform child in transform) {
                child.gameObject.Clone(copy.transform).active = child.gameObject.active;
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform { get { return gameObject.transform; } }
        public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }

        public T GetComponent<T>() {
            return gameObject.GetComponent<T>();
        }

        internal Component Copy(GameObject to) {
            Component c = (Component)MemberwiseClone();
            c.gameObject = to;
            if (c is MonoBehaviour m) { m.started = false; }
            return c;
        }
    }

    public class Behaviour : Component
    {
        private bool on = true;

        public bool enabled {
            get { return on; }
            set {
                bool was = on;
                on = value;
                // Turning a behaviour off sends no OnDisable here, unlike Unity.
                if (value && !was) { Engine.Enabled(this); }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>
        /// Runs the routine to its first yield now; the engine resumes it when its wait is over.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) {
            Engine.Resume(new Engine.Routine { owner = this, steps = routine });
        }
    }

    /// <summary>
    /// A place in the 2D scene: a position, a turn about z and a scale, each relative to the parent.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        private Transform parentTransform;
        private List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        internal float angle;

        public Transform parent {
            get { return parentTransform; }
            set {
                // localPosition is kept, so the world position moves with the new parent, unlike
                // Unity's parent setter, which keeps the world position.
                if (parentTransform != null) { parentTransform.children.Remove(this); }
                parentTransform = value;
                if (value != null) { value.children.Add(this); }
            }
        }

        private float worldAngle { get { return parentTransform == null ? angle : angle + parentTransform.worldAngle; } }

        public Vector3 position {
            get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Vector3 eulerAngles {
            get { return new Vector3(0, 0, Mathf.Repeat(worldAngle, 360)); }
            set { angle += value.z - worldAngle; }
        }

        public Vector3 localEulerAngles {
            get { return new Vector3(0, 0, Mathf.Repeat(angle, 360)); }
            set { angle = value.z; }
        }

        public Vector3 up { get { return Turn(new Vector3(0, 1, 0), worldAngle); } }
        public int childCount { get { return children.Count; } }

        public IEnumerator GetEnumerator() {
            return children.GetEnumerator();
        }

        public Vector3 TransformPoint(Vector3 local) {
            // Scale is ignored here, unlike Unity's TransformPoint, which applies it.
            return position + Turn(local, worldAngle);
        }

        public Vector3 InverseTransformPoint(Vector3 world) {
            return Turn(world - position, -worldAngle);
        }

        private static Vector3 Turn(Vector3 v, float degrees) {
            float c = Mathf.Cos(degrees * Mathf.Deg2Rad), s = Mathf.Sin(degrees * Mathf.Deg2Rad);
            return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }

    public class HideInInspector : Attribute
    {
    }
}
