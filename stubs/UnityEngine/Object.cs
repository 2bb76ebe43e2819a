// Stand-in for the Unity engine's scene objects (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform). There is no engine here: this keeps the objects of the running scene
// and their hierarchy; Host.cs runs their callbacks frame by frame as the engine would.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the scene's objects, components and transform tree in plain lists, and a destroyed
    /// object compares equal to null as in Unity. Destroy only queues the object for Host. Cloning,
    /// activation and world transforms are simpler than Unity's, as noted below.
    /// </summary>
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        // A destroyed object equals null, as the singletons' "instance == null" expect.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull == bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static Object Instantiate(Object original)
        {
            GameObject go = original as GameObject;
            // Anything that is not a GameObject throws here. Unity instead clones a Component by
            // copying its whole object, and returns the clone's matching component.
            if (go == null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject copy = Copy(go, null);
            copy.name = go.name + "(Clone)";
            copy.transform.position = go.transform.position;
            copy.transform.rotation = go.transform.rotation;
            copy.Wake();
            return copy;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = (GameObject)Instantiate(original);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent)
        {
            GameObject go = new GameObject(original.name);
            go.tag = original.tag;
            go.activeSelf = original.activeSelf;
            go.transform.parent = parent;
            go.transform.localPosition = original.transform.localPosition;
            go.transform.localRotation = original.transform.localRotation;
            go.transform.localScale = original.transform.localScale;
            foreach (Component c in original.components)
            {
                if (c is Transform)
                    continue;
                // The clone shares every reference field with the original component. Unity
                // deep-copies serialized fields and points references inside the copied hierarchy
                // at the copy.
                Component k = (Component)c.MemberwiseClone();
                k.gameObject = go;
                MonoBehaviour m = k as MonoBehaviour;
                if ((object)m != null)
                {
                    m.awoken = m.started = false;
                    m.inside = new List<BoxCollider2D>();
                }
                go.components.Add(k);
            }
            foreach (Transform child in original.transform.children)
                Copy(child.gameObject, go.transform);
            return go;
        }

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj)
        {
            if ((object)obj != null)
                Host.doomed.Add(obj);
        }

        internal virtual void Kill()
        {
            destroyed = true;
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> scene = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        internal bool isPrefab;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
            scene.Add(this);
            transform = AddComponent<Transform>();
        }

        public Transform transform { get; private set; }
        public bool activeSelf { get; internal set; }

        public bool activeInHierarchy
        {
            get
            {
                if (!activeSelf || destroyed)
                    return false;
                return transform.parent == null ? !isPrefab : transform.parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            // Only the flag changes and Awake may run. Unity also calls OnEnable or OnDisable on
            // the object's enabled behaviours here.
            activeSelf = value;
            Wake();
        }

        // Awake runs once, when the component's object is first active in the scene.
        internal void Wake()
        {
            if (!activeInHierarchy)
                return;
            foreach (Component c in components.ToArray())
            {
                MonoBehaviour m = c as MonoBehaviour;
                if ((object)m != null && !m.awoken)
                {
                    m.awoken = true;
                    Host.Call(m, "Awake");
                }
            }
            foreach (Transform child in transform.children.ToArray())
                child.gameObject.Wake();
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in components)
                if (c is T)
                    return (T)c;
            return null;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            if (transform != null)
                Wake();
            return c;
        }

        internal override void Kill()
        {
            if (destroyed)
                return;
            base.Kill();
            scene.Remove(this);
            foreach (Component c in components)
                c.destroyed = true;
            foreach (Transform child in transform.children.ToArray())
                child.gameObject.Kill();
            if ((object)transform.parent != null)
                transform.parent.children.Remove(transform);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        internal override void Kill()
        {
            base.Kill();
            gameObject.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal List<BoxCollider2D> inside = new List<BoxCollider2D>();

        // Runs at once to the first yield; the rest waits in scaled time.
        public void StartCoroutine(IEnumerator routine)
        {
            Host.Step(this, routine);
        }

        public void Invoke(string methodName, float time)
        {
            InvokeRepeating(methodName, time, 0);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Host.timers.Add(new Host.Timer { owner = this, method = methodName, due = Time.now + time, rate = repeatRate, frame = Host.frameCount });
        }

        public void CancelInvoke(string methodName)
        {
            foreach (Host.Timer t in Host.timers.FindAll(t => t.owner == this && t.method == methodName))
            {
                t.dead = true;
                Host.timers.Remove(t);
            }
        }
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        public Quaternion localRotation = new Quaternion(0, 0, 0, 1);
        public Vector3 localScale = new Vector3(1, 1, 1);

        // Setting the parent keeps the world position and rotation; scale is not passed on.
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                if ((object)parentTransform != null)
                    parentTransform.children.Remove(this);
                parentTransform = value;
                if ((object)value != null)
                    value.children.Add(this);
                position = p;
                rotation = r;
            }
        }

        public Vector3 position
        {
            // World position ignores every parent's localScale. Unity scales localPosition by the
            // parent's scale before rotating and offsetting it.
            get { return (object)parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
            set { localPosition = (object)parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
        }

        public Quaternion rotation
        {
            get { return (object)parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = (object)parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        // Moves along the object's own axes.
        public void Translate(Vector3 translation)
        {
            position = position + rotation * translation;
        }
    }
}
