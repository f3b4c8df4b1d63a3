/*
 * Runs the scene by hand, one fixed frame at a time. Prefabs are objects dropped from the scene
 * list, so Frame and Step never see them. Load clears objects, timed calls and contact state
 * before rerunning the level's builder, and waits for the end of the frame when called inside one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

// Stands in for the Unity engine's host part: the running scene, one frame at a time, timed calls,
// a plain physics step (bodies move, new overlaps of circle colliders are reported, no response)
// and level loading. No rendering, no layer matrix.
namespace UnityEngine {

    public static class Host {
        /// <summary>
        /// Fixed in this stub, unlike Unity's Time.deltaTime, which follows the real time of each
        /// frame.
        /// </summary>
        public const float deltaTime = 1f / 60;
        public static int frameCount { get; private set; }
        static double time => frameCount / 60.0;

        static readonly List<GameObject> scene = new List<GameObject>();
        public static IReadOnlyList<GameObject> objects => scene;

        static readonly Dictionary<int, Action> levels = new Dictionary<int, Action>();
        static readonly List<Object> doomed = new List<Object>();
        static readonly List<Call> calls = new List<Call>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        internal static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool inFrame;
        static int pendingLevel = -1;

        class Call {
            public MonoBehaviour target;
            public MethodInfo method;
            public double due;
            public float rate;
        }

        // The builder that Application.LoadLevel runs for that level, as the editor's scene would.
        public static void RegisterLevel(int level, Action build) {
            levels[level] = build;
        }

        // Keeps a built object out of the scene, to Instantiate from.
        public static GameObject Prefab(GameObject original) {
            scene.Remove(original);
            return original;
        }

        // One frame of 1/60 s: Start, physics, Update, due Invoke calls, destroys, level load.
        public static void Frame() {
            inFrame = true;
            frameCount++;
            List<MonoBehaviour> scripts = scene.Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour s in scripts.Where(s => !s.started).ToList()) {
                s.started = true;
                s.update = (Action)Find(s, "Update")?.CreateDelegate(typeof(Action), s);
                Find(s, "Start")?.Invoke(s, null);
            }
            Step();
            foreach (MonoBehaviour s in scripts) {
                if (s.gameObject.activeInHierarchy) {
                    s.update?.Invoke();
                }
            }
            foreach (Call c in calls.ToList()) {
                if (c.target.destroyed) {
                    calls.Remove(c);
                } else if (c.due <= time + 1e-6) {
                    if (c.rate < 0) {
                        calls.Remove(c);
                    } else {
                        c.due += c.rate;
                    }
                    if (c.target.gameObject.activeInHierarchy) {
                        c.method.Invoke(c.target, null);
                    }
                }
            }
            foreach (Object o in doomed.ToList()) {
                Remove(o);
            }
            doomed.Clear();
            inFrame = false;
            if (pendingLevel >= 0) {
                Load(pendingLevel);
            }
        }

        static void Step() {
            GameObject[] active = scene.Where(g => g.activeInHierarchy).ToArray();
            foreach (GameObject g in active) {
                g.GetComponent<Rigidbody2D>()?.Step(deltaTime);
            }
            // Sweep along x: only colliders whose spans meet are compared.
            CircleCollider2D[] all = active
                .SelectMany(g => g.components.OfType<CircleCollider2D>())
                .OrderBy(c => c.transform.position.x - Radius(c)).ToArray();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            List<(Collider2D, Collider2D)> entered = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Length; i++) {
                Vector3 a = all[i].transform.position;
                float reach = a.x + Radius(all[i]);
                for (int j = i + 1; j < all.Length && all[j].transform.position.x - Radius(all[j]) <= reach; j++) {
                    Vector3 b = all[j].transform.position;
                    float r = Radius(all[i]) + Radius(all[j]);
                    var pair = Pair(all[i], all[j]);
                    if ((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) < r * r && !ignored.Contains(pair)) {
                        now.Add(pair);
                        if (!touching.Contains(pair)) {
                            entered.Add(pair);
                        }
                    }
                }
            }
            touching = now;
            foreach ((Collider2D a, Collider2D b) in entered) {
                if (a.isTrigger || b.isTrigger) {
                    Send(a.gameObject, "OnTriggerEnter2D", b);
                    Send(b.gameObject, "OnTriggerEnter2D", a);
                } else {
                    // In this stub the message is sent for any overlapping pair, even when neither
                    // object has a Rigidbody2D. Unity reports no collision between two colliders
                    // that both lack a body.
                    Send(a.gameObject, "OnCollisionEnter2D", new Collision2D(b.gameObject));
                    Send(b.gameObject, "OnCollisionEnter2D", new Collision2D(a.gameObject));
                }
            }
        }

        static float Radius(CircleCollider2D c) {
            Vector3 scale = c.transform.localScale;
            return c.radius * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y));
        }

        internal static (Collider2D, Collider2D) Pair(Collider2D a, Collider2D b) {
            return a.id < b.id ? (a, b) : (b, a);
        }

        static void Send(GameObject target, string message, object argument) {
            foreach (MonoBehaviour s in target.components.OfType<MonoBehaviour>().ToList()) {
                Find(s, message)?.Invoke(s, new[] { argument });
            }
        }

        static MethodInfo Find(MonoBehaviour script, string name) {
            var key = (script.GetType(), name);
            if (!methods.TryGetValue(key, out MethodInfo method)) {
                method = key.Item1.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                methods[key] = method;
            }
            return method;
        }

        internal static void Add(GameObject g) {
            scene.Add(g);
        }

        internal static void Schedule(MonoBehaviour target, string name, float delay, float rate) {
            calls.Add(new Call { target = target, method = Find(target, name), due = time + delay, rate = rate });
        }

        internal static void Destroy(Object obj) {
            doomed.Add(obj);
        }

        // A destroyed GameObject takes its children with it.
        static void Remove(Object obj) {
            if (obj.destroyed) {
                return;
            }
            obj.destroyed = true;
            if (obj is Component c) {
                c.gameObject.components.Remove(c);
                return;
            }
            GameObject g = (GameObject)obj;
            g.components.ForEach(part => part.destroyed = true);
            scene.Remove(g);
            foreach (GameObject child in scene.Where(o => o.transform.parent == g.transform).ToList()) {
                Remove(child);
            }
        }

        // The scene is cleared and the level's builder runs again.
        internal static void Load(int level) {
            if (inFrame) {
                pendingLevel = level;
                return;
            }
            pendingLevel = -1;
            foreach (GameObject g in scene.ToList()) {
                Remove(g);
            }
            calls.Clear();
            touching.Clear();
            ignored.Clear();
            Application.loadedLevel = level;
            levels[level]();
        }
    }
}
