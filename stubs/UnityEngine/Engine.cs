// Stand-in for the Unity engine (not the engine itself): the frame loop that Unity runs for a
// loaded scene. The host builds a scene after Reset and calls Step once a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        // The clips started in the last frame.
        public static readonly List<AudioClip> heard = new List<AudioClip>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static int frame;
        private static bool loading;
        private static List<Routine> routines = new List<Routine>();
        private static HashSet<(CircleCollider2D, CircleCollider2D)> touching = new HashSet<(CircleCollider2D, CircleCollider2D)>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public int wakeFrame;
        }

        /// <summary>
        /// Starts a new scene at time 0. Behaviours get OnEnable when the first frame runs, after
        /// the host has set their fields.
        /// </summary>
        public static void Reset() {
            objects.Clear();
            heard.Clear();
            doomed.Clear();
            routines.Clear();
            touching.Clear();
            Input.held.Clear();
            Random.numbers = new System.Random(1);
            frame = 0;
            loading = true;
        }

        // An object kept out of the scene, to be copied by Instantiate.
        public static GameObject Prefab(string name) {
            return new GameObject(name) { prefab = true };
        }

        /// <summary>
        /// Runs one frame with these keys held: Start, physics and its messages, Update, the
        /// coroutines whose wait is over, then the destroys.
        /// </summary>
        public static void Step(params string[] keys) {
            if (loading) {
                loading = false;
                foreach (MonoBehaviour m in Live<MonoBehaviour>()) { Enabled(m); }
            }
            heard.Clear();
            Input.heldBefore = Input.held;
            Input.held = new HashSet<string>(keys);
            foreach (MonoBehaviour m in Live<MonoBehaviour>()) { Begin(m); }
            Physics();
            foreach (MonoBehaviour m in Live<MonoBehaviour>()) {
                if (m.enabled && m.gameObject.activeInHierarchy) {
                    Begin(m);
                    Send(m, "Update");
                }
            }
            foreach (Routine r in routines.ToArray()) {
                if (r.wakeFrame <= frame && routines.Remove(r)) { Resume(r); }
            }
            foreach (Object o in doomed) {
                if (o is GameObject go) {
                    go.destroyed = true;
                    StopCoroutines(go);
                    objects.RemoveAll(g => Within(g, go));
                } else {
                    ((Component)o).gameObject.components.Remove((Component)o);
                }
            }
            doomed.Clear();
            frame++;
        }

        // The components of this kind on the objects active in the scene, as they are now.
        private static List<T> Live<T>() {
            return objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToList();
        }

        private static void Begin(MonoBehaviour m) {
            if (!m.started && m.enabled && m.gameObject.activeInHierarchy) {
                m.started = true;
                Send(m, "Start");
            }
        }

        internal static void Enabled(Behaviour b) {
            if (!loading && b is MonoBehaviour m && m.enabled && m.gameObject.activeInHierarchy) { Send(m, "OnEnable"); }
        }

        internal static void Resume(Routine r) {
            if (!r.steps.MoveNext()) { return; }
            WaitForSeconds wait = r.steps.Current as WaitForSeconds;
            r.wakeFrame = frame + (wait == null ? 1 : Math.Max(1, (int)Math.Ceiling(wait.seconds / Time.deltaTime - 0.001)));
            routines.Add(r);
        }

        internal static void StopCoroutines(GameObject go) {
            routines.RemoveAll(r => Within(r.owner.gameObject, go));
        }

        private static bool Within(GameObject g, GameObject root) {
            for (Transform t = g.transform; t != null; t = t.parent) {
                if (t == root.transform) { return true; }
            }
            return false;
        }

        private static void Send(MonoBehaviour m, string message, object arg = null) {
            if (!messages.TryGetValue((m.GetType(), message), out MethodInfo method)) {
                method = m.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                messages[(m.GetType(), message)] = method;
            }
            method?.Invoke(m, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { arg }, null);
        }

        /// <summary>
        /// Moves every body, puts each hinged body back on its anchor, then tells the colliders
        /// that began or stopped touching.
        /// </summary>
        private static void Physics() {
            foreach (Rigidbody2D body in Live<Rigidbody2D>()) {
                body.Step(Time.deltaTime);
            }
            foreach (HingeJoint2D j in Live<HingeJoint2D>().Where(j => j.enabled)) {
                if (j.connectedBody != null) {
                    j.transform.position += j.connectedBody.transform.TransformPoint(j.connectedAnchor) - j.transform.TransformPoint(j.anchor);
                }
            }
            List<CircleCollider2D> colliders = Live<CircleCollider2D>().Where(c => c.enabled).ToList();
            HashSet<(CircleCollider2D, CircleCollider2D)> now = new HashSet<(CircleCollider2D, CircleCollider2D)>();
            for (int i = 0; i < colliders.Count; i++) {
                for (int k = i + 1; k < colliders.Count; k++) {
                    CircleCollider2D a = colliders[i], b = colliders[k];
                    // A pair needs a body, and two colliders of one body never meet.
                    if (a.attachedRigidbody == b.attachedRigidbody) { continue; }
                    if (Vector3.Distance(Centre(a), Centre(b)) < Radius(a) + Radius(b)) { now.Add((a, b)); }
                }
            }
            foreach ((CircleCollider2D a, CircleCollider2D b) in now.Except(touching).ToList()) {
                if (a.isTrigger || b.isTrigger) {
                    Tell(a, "OnTriggerEnter2D", b);
                    Tell(b, "OnTriggerEnter2D", a);
                } else {
                    Vector2 point = Centre(a) + (Centre(b) - Centre(a)) * (Radius(a) / (Radius(a) + Radius(b)));
                    Tell(a, "OnCollisionEnter2D", new Collision2D { collider = b, contacts = new[] { new ContactPoint2D { point = point } } });
                    Tell(b, "OnCollisionEnter2D", new Collision2D { collider = a, contacts = new[] { new ContactPoint2D { point = point } } });
                }
            }
            foreach ((CircleCollider2D a, CircleCollider2D b) in touching.Except(now).ToList()) {
                if (a.isTrigger || b.isTrigger) {
                    Tell(a, "OnTriggerExit2D", b);
                    Tell(b, "OnTriggerExit2D", a);
                }
            }
            touching = now;
        }

        private static Vector2 Centre(CircleCollider2D c) {
            return c.transform.position;
        }

        private static float Radius(CircleCollider2D c) {
            return c.radius * Mathf.Abs(c.transform.localScale.x);
        }

        // Sent to every behaviour, enabled or not, on the collider's object and on its body's.
        private static void Tell(Collider2D c, string message, object arg) {
            IEnumerable<Component> targets = c.gameObject.components;
            Rigidbody2D body = c.attachedRigidbody;
            if (body != null && body.gameObject != c.gameObject) { targets = targets.Concat(body.gameObject.components); }
            foreach (MonoBehaviour m in targets.OfType<MonoBehaviour>().ToList()) { Send(m, message, arg); }
        }
    }
}
