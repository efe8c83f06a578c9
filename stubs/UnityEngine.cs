// Stand-in for the Unity engine's objects, transforms (turning about z only), messages, coroutines and scene loads,
// driven by the host (the start or a test) through Engine. No renderer, physics or editor.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        internal virtual bool dead => false;

        public static bool operator ==(Object a, Object b) => a is null || a.dead ? b is null || b.dead : ReferenceEquals(a, b);

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToArray();

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            GameObject clone = Copy(original, parent, map);
            clone.name += "(Clone)";
            foreach (Component c in map.Values.OfType<Component>())
                for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object v = f.GetValue(c);
                        if (v is Object o && map.TryGetValue(o, out Object own))
                            f.SetValue(c, own);
                        else if (v is UI.Button.ButtonClickedEvent)
                            f.SetValue(c, new UI.Button.ButtonClickedEvent());
                    }
            Engine.Enable(Engine.Live(clone).ToList());
            return clone;
        }

        private static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
            map[original] = go;
            go.components.Clear();
            foreach (Component c in original.components)
            {
                // Fields are copied shallowly, so a list or other plain reference is shared by the
                // original and the clone. Unity's Instantiate instead gives the clone its own
                // copies of serialized fields.
                var k = (Component)c.MemberwiseClone();
                k.gameObject = go;
                if (k is MonoBehaviour b)
                    b.awoken = b.started = false;
                go.components.Add(k);
                map[c] = k;
            }
            go.transform = (Transform)map[original.transform];
            go.transform.parent = null;
            go.transform.children = new List<Transform>();
            go.transform.SetParent(parent, false);
            foreach (Transform child in original.transform.children)
                Copy(child.gameObject, go.transform, map);
            return go;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public Transform transform { get; internal set; }
        public string tag { get; set; }
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal override bool dead => destroyed;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            if (c is Transform t)
            {
                // The added transform starts with no parent or children, and the old transform's
                // links are dropped. In Unity, a RectTransform that replaces a Transform keeps its
                // place in the hierarchy.
                components.Remove(transform);
                transform = t;
            }
            components.Add(c);
            if (c is MonoBehaviour b && activeInHierarchy)
                Engine.Enable(new List<MonoBehaviour> { b });
            return c;
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value)
                return;
            List<MonoBehaviour> before = Engine.Live(this).ToList();
            activeSelf = value;
            if (value)
                Engine.Enable(Engine.Live(this).ToList());
            else if (!Engine.loading)
                foreach (MonoBehaviour b in before.Where(b => b.awoken))
                    b.Send("OnDisable");
        }

        /// <summary>
        /// A message that no component handles is dropped silently, unlike Unity's SendMessage,
        /// which by default logs an error when there is no receiver.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            if (activeInHierarchy)
                foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
                    b.Send(methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal override bool dead => gameObject.dead;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        private Vector3 localEuler;
        internal List<Transform> children = new List<Transform>();

        public Transform parent { get; internal set; }
        public int childCount => children.Count;
        public Vector3 localEulerAngles { get => Norm(localEuler); set => localEuler = value; }

        public Vector3 eulerAngles
        {
            get => Norm(parent == null ? localEuler : parent.eulerAngles + localEuler);
            set => localEuler = parent == null ? value : value - parent.eulerAngles;
        }

        public Vector3 position
        {
            // Positions ignore localScale, unlike Unity, where a parent's scale multiplies its
            // children's offsets.
            get => parent == null ? localPosition : parent.position + Turn(localPosition, parent.eulerAngles.z);
            set => localPosition = parent == null ? value : Turn(value - parent.position, -parent.eulerAngles.z);
        }

        public Vector3 up => Turn(Vector3.up, eulerAngles.z);

        public Transform GetChild(int index) => children[index];

        public void Rotate(float x, float y, float z) => localEuler += new Vector3(x, y, z);

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 pos = position, euler = eulerAngles;
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                eulerAngles = euler;
            }
        }

        private static Vector3 Norm(Vector3 v) => new Vector3((v.x % 360 + 360) % 360, (v.y % 360 + 360) % 360, (v.z % 360 + 360) % 360);

        private static Vector3 Turn(Vector3 v, float degrees)
        {
            double r = degrees * Math.PI / 180, cos = Math.Cos(r), sin = Math.Sin(r);
            return new Vector3((float)(v.x * cos - v.y * sin), (float)(v.x * sin + v.y * cos), v.z);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        internal bool live => awoken && !dead && gameObject.activeInHierarchy;

        /// <summary>
        /// Returns nothing, unlike Unity's StartCoroutine, which returns a Coroutine that
        /// StopCoroutine can take.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Advance(new Engine.Routine { owner = this, steps = routine });

        public void Invoke(string methodName, float time) => StartCoroutine(InvokeLater(methodName, time));

        private IEnumerator InvokeLater(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Send(methodName);
        }

        internal void Send(string message, params object[] args)
        {
            MethodInfo m = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(this, m.GetParameters().Length == 0 ? null : args);
        }
    }

    public static class Engine
    {
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static string pending;
        internal static bool loading;
        private static readonly List<Routine> routines = new List<Routine>();

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public float wake;
        }

        public static void Load(string scene)
        {
            pending = null;
            // The old scene's objects get OnDisable but never OnDestroy, which Unity also sends
            // when a scene unloads.
            foreach (MonoBehaviour b in Behaviours().ToList())
                b.Send("OnDisable");
            objects.ForEach(go => go.destroyed = true);
            objects.Clear();
            routines.Clear();
            loading = true;
            Scenes[scene]();
            loading = false;
            Enable(objects.Where(go => go.transform.parent == null).SelectMany(Live).ToList());
        }

        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            List<MonoBehaviour> live = Behaviours().ToList();
            foreach (MonoBehaviour b in live.Where(b => !b.started).ToList())
            {
                b.started = true;
                b.Send("Start");
            }
            live.ForEach(b => { if (b.live) b.Send("Update"); });
            foreach (Routine r in routines.ToList())
            {
                if (!r.owner.live)
                    routines.Remove(r);
                else if (Time.time > r.wake)
                    Advance(r);
            }
            DG.Tweening.DOTween.Step(deltaTime);
            live.ForEach(b => { if (b.live) b.Send("LateUpdate"); });
            if (pending != null)
                Load(pending);
        }

        internal static void Advance(Routine r)
        {
            routines.Remove(r);
            if (!r.steps.MoveNext())
                return;
            r.wake = Time.time + (r.steps.Current is WaitForSeconds w ? w.seconds : 0);
            routines.Add(r);
        }

        internal static IEnumerable<MonoBehaviour> Behaviours() =>
            objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<MonoBehaviour>()).Where(b => b.awoken);

        internal static IEnumerable<MonoBehaviour> Live(GameObject go) => go.activeInHierarchy
            ? go.components.OfType<MonoBehaviour>().Concat(go.transform.children.SelectMany(t => Live(t.gameObject)))
            : Enumerable.Empty<MonoBehaviour>();

        internal static void Enable(List<MonoBehaviour> behaviours)
        {
            if (loading)
                return;
            foreach (MonoBehaviour b in behaviours)
            {
                if (!b.awoken)
                {
                    b.awoken = true;
                    b.Send("Awake");
                }
                b.Send("OnEnable");
            }
        }
    }
}
