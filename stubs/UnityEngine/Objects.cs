// Stand-in for Unity's object model (UnityEngine): Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform and RectTransform, with Instantiate, Destroy and GameObject.Find, and the
// coroutine and async waits.
// The frame loop that drives them is UnityStub.Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityStub;

namespace UnityEngine
{
    /// <summary>
    /// No == or != is defined here, so a destroyed object still compares unequal to null. In Unity
    /// it compares equal to null.
    /// </summary>
    public class Object
    {
        string objectName = "";
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject copy = Engine.Clone(SourceOf(original));
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Spawned(copy);
            return original is Component c ? (T)(Object)copy.GetComponent(c.GetType()) : (T)(Object)copy;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject copy = Engine.Clone(SourceOf(original));
            Engine.Spawned(copy);
            return original is Component c ? (T)(Object)copy.GetComponent(c.GetType()) : (T)(Object)copy;
        }

        static GameObject SourceOf(Object original)
        {
            if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
            return original is Component c ? c.gameObject : (GameObject)original;
        }

        /// <summary>Removes a GameObject (with its children) or a component at the end of the frame,
        /// or after t seconds of scaled time.</summary>
        public static void Destroy(Object obj, float t = 0f) => Engine.Destroy(obj, t);
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class RuntimeInitializeOnLoadMethodAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }
    /// <summary>
    /// The limits are dropped here, unlike Unity's RangeAttribute, which keeps them in its min and
    /// max fields. TooltipAttribute below drops its text the same way, where Unity's keeps it in a
    /// tooltip field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute { }

    public enum Space { World, Self }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool inScene;
        Transform t;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, null) { }

        /// <summary>As Unity: a component list holding RectTransform makes it the object's transform.</summary>
        public GameObject(string name, params Type[] componentTypes)
        {
            this.name = name;
            bool rect = componentTypes != null && Array.IndexOf(componentTypes, typeof(RectTransform)) >= 0;
            t = rect ? new RectTransform() : new Transform();
            t.gameObject = this;
            components.Add(t);
            if (componentTypes != null)
                foreach (Type c in componentTypes)
                    if (c != typeof(RectTransform) && c != typeof(Transform)) AddComponent(c);
            Engine.Created(this);
        }

        public Transform transform => t;
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (t.parentT == null || t.parentT.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            // Deactivating calls nothing here, unlike Unity, which sends OnDisable to the object's
            // enabled scripts.
            if (value) Engine.Activated(this);
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            Engine.Added(c);
            return c;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T found) return found;
            return default;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components)
                if (c is T found) list.Add(found);
            return list.ToArray();
        }

        /// <summary>Components of this object and its active descendants, depth first.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>();
            Collect(this, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> list)
        {
            if (!go.activeInHierarchy) return;
            list.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.t.children) Collect(child.gameObject, list);
        }

        /// <summary>The first active object in the scene with this name, as Unity finds it.</summary>
        public static GameObject Find(string name) => Engine.Find(name);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);

        /// <summary>Called on a copy made by Instantiate once its fields are copied, so the copy owns its
        /// own state objects.</summary>
        internal virtual void Cloned() { }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here, so setting it calls nothing, unlike Unity, whose enabled property
        /// sends OnEnable or OnDisable when it changes.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public sealed class Coroutine { }

    public sealed class WaitForEndOfFrame { }

    /// <summary>What an async script awaits to go on at a point of the frame loop; here only the end
    /// of the frame, where the continuation runs as WaitForEndOfFrame coroutines do.</summary>
    public sealed class Awaitable : System.Runtime.CompilerServices.INotifyCompletion
    {
        Action continuation;

        public static Awaitable EndOfFrameAsync()
        {
            var a = new Awaitable();
            Engine.endOfFrameWaits.Add(a);
            return a;
        }

        public Awaitable GetAwaiter() => this;
        public bool IsCompleted => false;
        public void GetResult() { }
        public void OnCompleted(Action continuation) => this.continuation = continuation;
        internal void Complete() => continuation?.Invoke();
    }

    public class Transform : Component
    {
        internal Vector3 local;
        internal Quaternion rot = Quaternion.identity;
        internal Vector3 scale = Vector3.one;
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        /// <summary>Children follow their parent's position; rotation and scale stay the object's own.</summary>
        public Vector3 position
        {
            get => parentT == null ? local : parentT.position + local;
            set => local = parentT == null ? value : value - parentT.position;
        }

        public Vector3 localPosition { get => local; set => local = value; }
        public Quaternion rotation { get => rot; set => rot = value; }
        public Vector3 eulerAngles { get => rot.eulerAngles; set => rot = Quaternion.Euler(value); }
        public Vector3 localScale { get => scale; set => scale = value; }
        public Vector3 up => rot * Vector3.up;

        /// <summary>Setting the parent keeps the world position, as Unity does by default.</summary>
        public Transform parent
        {
            get => parentT;
            set
            {
                Vector3 world = position;
                parentT?.children.Remove(this);
                parentT = value;
                value?.children.Add(this);
                position = world;
            }
        }

        public Vector3 TransformDirection(Vector3 direction) => rot * direction;

        public void Translate(Vector3 translation) => position += rot * translation;
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            Quaternion q = Quaternion.Euler(eulers);
            rot = relativeTo == Space.Self ? rot * q : q * rot;
        }

        public void Rotate(float x, float y, float z, Space relativeTo = Space.Self) => Rotate(new Vector3(x, y, z), relativeTo);
    }

    /// <summary>Anchors sit at the parent's centre: the anchored position is the local position's x and y.</summary>
    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get => local; set => local = new Vector3(value.x, value.y, local.z); }
    }
}
