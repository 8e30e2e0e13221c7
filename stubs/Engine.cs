// A plain stand-in for the Unity engine: objects, components, physics, coroutines and the frame loop
// that the host (the example, the tests) drives one frame at a time. Unity itself is not rebuilt.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        // A live, active copy; fields that pointed at the original or its components point at the copy's.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // Unity gives a copy the original's active state, but here an inactive template still
            // yields an active copy.
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance)
            {
                [original] = copy,
                [original.transform] = copy.transform
            };
            foreach (Component component in original.components.Skip(1))
            {
                var clone = (Component)component.MemberwiseClone();
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (Component clone in copy.components.Skip(1))
            {
                for (System.Type type = clone.GetType(); type != null; type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.GetValue(clone) is object value && map.TryGetValue(value, out object mapped))
                        {
                            field.SetValue(clone, mapped);
                        }
                    }
                }
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        // The object goes at the end of the frame in which t seconds of game time have passed.
        public static void Destroy(GameObject obj, float t = 0f) => Engine.doomed.Add((obj, Time.time + t));
    }

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool started;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;

        public static GameObject Find(string name) => Engine.objects.Find(o => o.activeSelf && o.name == name);

        public T AddComponent<T>() where T : Component, new()
        {
            // Awake waits for the next Engine.Frame here, whereas Unity runs Awake inside
            // AddComponent when the object is active.
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public bool CompareTag(string tag) => this.tag == tag;
        /// <summary>
        /// Unlike Unity, this sends no OnEnable or OnDisable message.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;

        public Vector3 up
        {
            get => new Vector3(-System.MathF.Sin(rotation.angle), System.MathF.Cos(rotation.angle), 0f);
            set => rotation.angle = System.MathF.Atan2(-value.x, value.y);
        }
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(new Engine.Routine { owner = this, routine = routine });
        public void StopCoroutine(IEnumerator routine) => Engine.routines.RemoveAll(r => r.routine == routine);
    }

    // Mass 1, no gravity, no drag.
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        internal Vector2 force;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse)
            {
                velocity += force;
            }
            else
            {
                this.force += force;
            }
        }
    }

    public class Collider2D : Component
    {
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    // The camera's position is the centre of a 1920x1080 screen, with 5 units from centre to top.
    public class Camera : Component
    {
        public static Camera main => Engine.objects.Where(o => o.activeSelf).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return new Vector3(960f + (position.x - transform.position.x) * 108f, 540f + (position.y - transform.position.y) * 108f, 0f);
        }
    }

    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        // The host says what each build index builds.
        public static System.Action<int> buildScene;
        public static int scene = -1;
        internal static int pending = -1;
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<(GameObject obj, float due)> doomed = new List<(GameObject, float)>();
        private static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        private static readonly Dictionary<(System.Type, string), MethodInfo> methods = new Dictionary<(System.Type, string), MethodInfo>();

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public float due;
        }

        public static void Load(int sceneBuildIndex)
        {
            objects.Clear();
            routines.Clear();
            doomed.Clear();
            contacts.Clear();
            pending = -1;
            scene = sceneBuildIndex;
            buildScene(sceneBuildIndex);
        }

        public static void Frame()
        {
            List<GameObject> fresh = objects.FindAll(o => o.activeSelf && !o.started);
            fresh.ForEach(o => o.started = true);
            fresh.ForEach(o => Send(o, "Awake"));
            fresh.ForEach(o => Send(o, "Start"));
            // FixedUpdate runs once per frame with the scaled frame time here. Unity uses a fixed
            // timestep that can run it several times or not at all in a frame.
            Time.deltaTime = (Application.targetFrameRate > 0 ? 1f / Application.targetFrameRate : 1f / 60f) * Time.timeScale;
            Time.time += Time.deltaTime;
            List<GameObject> live = objects.FindAll(o => o.activeSelf && o.started);
            if (Time.deltaTime > 0f)
            {
                live.ForEach(o => Send(o, "FixedUpdate"));
                Step(live);
            }
            live.ForEach(o => Send(o, "Update"));
            foreach (Routine r in routines.ToArray())
            {
                if (!objects.Contains(r.owner.gameObject))
                {
                    routines.Remove(r);
                }
                else if (Time.time >= r.due && routines.Remove(r))
                {
                    Resume(r);
                }
            }
            foreach ((GameObject obj, float due) d in doomed.ToArray().Where(d => d.due <= Time.time))
            {
                doomed.Remove(d);
                objects.Remove(d.obj);
            }
            Input.previous = new HashSet<KeyCode>(Input.keys);
            if (pending >= 0)
            {
                Load(pending);
            }
        }

        // Runs the coroutine up to its next yield; a WaitForSeconds resumes it after that much game time.
        internal static void Resume(Routine r)
        {
            if (r.routine.MoveNext())
            {
                r.due = Time.time + (r.routine.Current is WaitForSeconds wait ? wait.seconds : 0f);
                routines.Add(r);
            }
        }

        private static void Step(List<GameObject> live)
        {
            foreach (Rigidbody2D body in live.SelectMany(o => o.components.OfType<Rigidbody2D>()))
            {
                body.velocity += body.force * Time.deltaTime;
                body.force = new Vector2();
                body.transform.position += (Vector3)body.velocity * Time.deltaTime;
            }
            List<CircleCollider2D> colliders = live.SelectMany(o => o.components.OfType<CircleCollider2D>()).ToList();
            var touching = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    CircleCollider2D a = colliders[i];
                    CircleCollider2D b = colliders[j];
                    // Any two overlapping circles on different objects raise OnTriggerEnter2D
                    // here. Unity needs one collider marked isTrigger and a Rigidbody2D on one of
                    // the two.
                    if (a.gameObject != b.gameObject && Vector3.Distance(a.transform.position, b.transform.position) < a.radius + b.radius
                        && touching.Add((a, b)) && !contacts.Contains((a, b)))
                    {
                        Send(a.gameObject, "OnTriggerEnter2D", b);
                        Send(b.gameObject, "OnTriggerEnter2D", a);
                    }
                }
            }
            contacts = touching;
        }

        // Calls the scripts' own method of that name, private or not, as the engine's messages do.
        private static void Send(GameObject o, string message, params object[] args)
        {
            foreach (Component component in o.components.ToArray())
            {
                System.Type type = component.GetType();
                if (!methods.TryGetValue((type, message), out MethodInfo method))
                {
                    methods[(type, message)] = method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                }
                method?.Invoke(component, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
        }
    }
}
