// Stand-in for Unity's engine: objects, components, behaviours, coroutines and the transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        // As in Unity, a destroyed Object equals null.
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => !a && !b || !(a is null) && ReferenceEquals(a, b) && a;
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        /// <summary>
        /// The cast means a component passed here throws in this stub, while Unity destroys just
        /// that component. The delay is measured in 0.02-second frames.
        /// </summary>
        public static void Destroy(Object obj, float t) => Engine.doomed.Add(((GameObject)obj, Time.time + t));

        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;

        /// <summary>
        /// The rotation argument is ignored, and the copy always gets zero Euler angles, while
        /// Unity gives the clone that rotation. The cast also means only GameObjects can be copied,
        /// while Unity can also instantiate a component with its object.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var map = new Dictionary<object, object>();
            GameObject copy = Clone((GameObject)(object)original, null, map);
            foreach (var pair in map)
            {
                if (pair.Key is Component from && !(from is Transform))
                {
                    CopyFields(from, (Component)pair.Value, map);
                }
            }
            copy.name = original.name + "(Clone)";
            copy.transform.localPosition = position;
            copy.transform.eulerAngles = Vector3.zero;
            if (!Engine.loading)
            {
                Engine.Wake(copy);
            }
            return (T)(object)copy;
        }

        static GameObject Clone(GameObject from, Transform parent, Dictionary<object, object> map)
        {
            var to = new GameObject(from.name) { tag = from.tag, layer = from.layer, active = from.active };
            map[from] = to;
            map[from.transform] = to.transform;
            to.transform.parent = parent;
            to.transform.localPosition = from.transform.localPosition;
            to.transform.localScale = from.transform.localScale;
            to.transform.eulerAngles = from.transform.eulerAngles;
            foreach (Component c in from.components.Where(c => !(c is Transform)))
            {
                var n = (Component)Activator.CreateInstance(c.GetType());
                n.gameObject = to;
                to.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in from.transform.children)
            {
                Clone(child.gameObject, to.transform, map);
            }
            return to;
        }

        // Public fields and settings are copied; references into the original's hierarchy point at the copy's.
        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            Type t = from.GetType();
            // Only public fields are copied, while Unity also copies private fields marked
            // SerializeField.
            foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                object v = f.GetValue(from);
                f.SetValue(to, v != null && map.TryGetValue(v, out object m) ? m : v);
            }
            foreach (PropertyInfo p in t.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (p.CanWrite && p.DeclaringType != typeof(Object) && p.DeclaringType != typeof(Component))
                {
                    p.SetValue(to, p.GetValue(from));
                }
            }
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal bool active = true;
        internal bool kept;
        internal List<Component> components = new List<Component>();
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;

        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            if (!value)
            {
                foreach (MonoBehaviour b in Engine.Behaviours(this))
                {
                    b.StopAllCoroutines();
                }
            }
            active = value;
            // A scene's objects are shown or hidden as it is built, before the player sees it.
            if (!Engine.loading)
            {
                Engine.Print($"{name} {(value ? "shown" : "hidden")}");
                if (value)
                {
                    Engine.Wake(this);
                }
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (!Engine.loading)
            {
                Engine.Wake(this);
            }
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// An undefined tag gives null in this stub, where Unity throws. This stub also searches
        /// only active objects.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) =>
            Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public bool CompareTag(string tag) => gameObject.tag == tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting this calls neither OnEnable nor OnDisable here, unlike Unity, which calls them
        /// when a behaviour is enabled or disabled.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        // Runs the routine to its first yield at once; the frame loop resumes it when its wait is over.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(c);
            c.Resume();
            return c;
        }

        public void StopCoroutine(Coroutine routine) => routine.done = true;

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Engine.coroutines.Where(c => c.owner == this))
            {
                c.done = true;
            }
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float until;
        internal bool done;

        internal void Resume()
        {
            try
            {
                // A routine that stops itself, or deactivates its object, stays stopped.
                bool more = routine.MoveNext();
                done = done || !more;
                until = Time.time + (routine.Current is WaitForSeconds w ? w.seconds : 0.01f);
            }
            catch (Exception e)
            {
                done = true;
                Console.Error.WriteLine(e);
            }
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        // Set on root objects by the scripts, so it is kept as the local rotation.
        public Vector3 eulerAngles;

        // As in Unity, a new parent keeps the world position.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 p = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = p;
            }
        }

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition);
            set => localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
        }

        public Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

        public Vector3 TransformPoint(Vector3 p) => position + TransformDirection(Vector3.Scale(p, localScale));

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 d = InverseTransformDirection(p - position);
            return new Vector3(d.x / localScale.x, d.y / localScale.y, d.z / localScale.z);
        }

        public Vector3 TransformDirection(Vector3 d) => parentTransform == null ? Rotate(d, false) : parentTransform.TransformDirection(Rotate(d, false));

        public Vector3 InverseTransformDirection(Vector3 d) => Rotate(parentTransform == null ? d : parentTransform.InverseTransformDirection(d), true);

        // Moves the object along its own axes.
        public void Translate(Vector3 translation) => position += TransformDirection(translation);

        // Unity's order: z, then x, then y; the inverse undoes it in reverse.
        Vector3 Rotate(Vector3 v, bool inverse) => inverse
            ? Turn(Turn(Turn(v, 1, -eulerAngles.y), 0, -eulerAngles.x), 2, -eulerAngles.z)
            : Turn(Turn(Turn(v, 2, eulerAngles.z), 0, eulerAngles.x), 1, eulerAngles.y);

        static Vector3 Turn(Vector3 v, int axis, float degrees)
        {
            if (degrees == 0f)
            {
                return v;
            }
            double r = degrees * Math.PI / 180;
            float c = (float)Math.Cos(r);
            float s = (float)Math.Sin(r);
            switch (axis)
            {
                case 0: return new Vector3(v.x, c * v.y - s * v.z, s * v.y + c * v.z);
                case 1: return new Vector3(c * v.x + s * v.z, v.y, -s * v.x + c * v.z);
                default: return new Vector3(c * v.x - s * v.y, s * v.x + c * v.y, v.z);
            }
        }
    }
}
