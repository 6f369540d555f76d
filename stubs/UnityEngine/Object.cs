// Stand-in for the Unity engine: objects, components and behaviours, written from what the game calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);

        // The object or component goes at the end of the frame.
        public static void Destroy(Object obj) => Engine.toDestroy.Add(obj);

        // Copies the GameObject and its components; references into the original point to the copy.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name + "(Clone)", false) { tag = original.tag, layer = original.layer, active = original.active };
            // MemberwiseClone leaves references that are not components, such as arrays of clips,
            // shared between original and copy, whereas Unity copies serialized arrays.
            copy.components = original.components.Select(c => (Component)c.MemberwiseClone()).ToList();
            foreach (var c in copy.components)
            {
                for (var t = c.GetType(); t != null; t = t.BaseType)
                {
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var v = f.GetValue(c);
                        int index = v is Component o ? original.components.IndexOf(o) : -1;
                        if (ReferenceEquals(v, original)) f.SetValue(c, copy);
                        else if (index >= 0) f.SetValue(c, copy.components[index]);
                    }
                }
                if (c is MonoBehaviour b) b.awoken = b.started = false;
                if (c is Animator a) a.parameters = new Dictionary<string, object>();
                if (c is Renderer r) r.material = new Material();
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            GameObject.all.Add(copy);
            if (copy.active) copy.Wake();
            return copy;
        }
    }

    public class GameObject : Object
    {
        public static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        internal bool active = true;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool listed)
        {
            this.name = name;
            if (!listed) return;
            AddComponent<Transform>();
            all.Add(this);
        }

        public bool activeSelf => active;
        public Transform transform => (Transform)components[0];

        /// <summary>
        /// Activating wakes behaviours not yet woken; no OnEnable or OnDisable is sent, as Unity
        /// would send.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
            if (value) Wake();
        }

        internal void Wake()
        {
            foreach (var b in components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
            {
                b.awoken = true;
                b.Call("Awake");
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (active) Wake();
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public static GameObject[] FindGameObjectsWithTag(string tag) => all.Where(g => g.active && g.tag == tag).ToArray();
        public static GameObject Find(string name) => all.FirstOrDefault(g => g.active && g.name == name);

        // Calls the method on each behaviour that has it; true if any had it.
        public bool SendMessage(string method, object arg = null)
        {
            // Unlike Unity, this returns whether anything received the message, raises no error
            // when nothing did, and reaches behaviours of inactive objects too.
            bool any = false;
            foreach (var b in components.OfType<MonoBehaviour>().ToList()) any |= b.Call(method, arg);
            return any;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        internal bool Call(string method, object arg = null)
        {
            var m = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(m => m.Name == method && m.GetParameters().Length == (arg == null ? 0 : 1));
            m?.Invoke(this, arg == null ? null : new[] { arg });
            return m != null;
        }

        // The first step runs at once; the rest go on in the frames after.
        public void StartCoroutine(IEnumerator routine)
        {
            // Returns nothing, where Unity returns a Coroutine handle.
            var co = new Engine.Coroutine { owner = this, routine = routine };
            if (co.Next()) Engine.coroutines.Add(co);
        }
    }

    public class WaitForSeconds
    {
        public float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
