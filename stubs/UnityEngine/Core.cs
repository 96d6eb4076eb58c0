// Stand-in for the Unity engine's scene graph (UnityEngine): Object with destroyed-equals-null,
// Instantiate with reference remapping, Destroy, GameObject, Component, Behaviour, MonoBehaviour and
// Transform. The frame loop that drives them is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string _name;
        internal bool destroyed;
        /// <summary>A component's name is its object's name.</summary>
        public string name
        {
            get { Component c = this as Component; return c != null && c.gameObject != null ? c.gameObject.name : _name; }
            set { Component c = this as Component; if (c != null && c.gameObject != null) c.gameObject.name = value; else _name = value; }
        }

        internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static implicit operator bool(Object exists) { return !IsNull(exists); }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && IsNull(this); }
        public override int GetHashCode() { return base.GetHashCode(); }
        /// <summary>
        /// Gives the bare name, where Unity's ToString adds the type in brackets after it.
        /// </summary>
        public override string ToString() { return name; }

        public static Object Instantiate(Object original)
        {
            GameObject go = original as GameObject ?? (original as Component)?.gameObject;
            // Any other object, such as a Material or a TextAsset, comes back as the same
            // instance, while Unity clones it.
            if (go == null) return original;
            GameObject copy = Engine.Clone(go);
            return original is Component ? (Object)copy.GetComponent(original.GetType()) : copy;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object o = Instantiate(original);
            Transform t = (o as GameObject)?.transform ?? (o as Component)?.transform;
            if (t != null) { t.position = position; t.rotation = rotation; }
            return o;
        }

        public static void Destroy(Object obj) { Engine.Destroy(obj, 0); }
        public static void Destroy(Object obj, float t) { Engine.Destroy(obj, t); }
        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keep = true;
        }
        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Engine.Objects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (type.IsInstanceOfType(c)) return c;
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf = true, keep, isAsset;
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.Register(this);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && !isAsset && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }
        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            if (value && activeInHierarchy) Engine.Activate(this);
        }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject go = new GameObject(type.ToString());
            // Only a Renderer is added, so Physics.Raycast here never hits a primitive. Unity's
            // primitives also get a mesh filter and a collider, such as a BoxCollider for a cube.
            go.AddComponent<Renderer>();
            return go;
        }

        public static GameObject Find(string name)
        {
            string[] path = name.Trim('/').Split('/');
            foreach (GameObject go in Engine.Objects())
            {
                if (!go.activeInHierarchy || go.name != path[path.Length - 1]) continue;
                Transform t = go.transform;
                bool ok = true;
                for (int i = path.Length - 2; i >= 0 && ok; i--)
                {
                    t = t.parent;
                    ok = t != null && t.name == path[i];
                }
                if (ok && (!name.StartsWith("/") || t.parent == null)) return go;
            }
            return null;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (activeInHierarchy) Engine.Activate(this);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }
        public T[] GetComponents<T>() { return transform.Collect<T>(true, true); }
        public T GetComponentInChildren<T>() { T[] all = transform.Collect<T>(false, false); return all.Length > 0 ? all[0] : default(T); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return transform.Collect<T>(includeInactive, false); }

        public void SendMessage(string methodName) { SendMessage(methodName, null); }
        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour) Engine.Call(c, methodName, value, value != null);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal bool awoken, started;
        public Transform transform { get { return gameObject.transform; } }
        public Renderer renderer { get { return gameObject.GetComponent<Renderer>(); } }
        public Collider collider { get { return gameObject.GetComponent<Collider>(); } }
        public ParticleSystem particleSystem { get { return gameObject.GetComponent<ParticleSystem>(); } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
        public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            object r = Engine.Call(this, methodName, value, value != null);
            return r is IEnumerator ? Engine.StartCoroutine(this, (IEnumerator)r) : null;
        }
        public void Invoke(string methodName, float time) { Engine.Invoke(this, methodName, time, -1); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.Invoke(this, methodName, time, repeatRate); }
        public static void print(object message) { Debug.Log(message); }
    }

    public class Transform : Component, IEnumerable
    {
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get { return _parent; }
            set
            {
                Vector3 p = position; Quaternion r = rotation; Vector3 s = lossyScale;
                if (_parent != null) _parent.children.Remove(this);
                _parent = value;
                if (value != null) value.children.Add(this);
                if (value != null && value.root.gameObject.isAsset && !gameObject.isAsset) Engine.MakeAsset(gameObject);
                position = p; rotation = r;
                Vector3 ps = value == null ? Vector3.one : value.lossyScale;
                localScale = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
                if (gameObject.activeInHierarchy) Engine.Activate(gameObject);
            }
        }
        static float Div(float a, float b) { return b == 0 ? a : a / b; }
        public Transform root { get { return _parent == null ? this : _parent.root; } }
        public Vector3 lossyScale { get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); } }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
            set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : _parent.rotation.inverse * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale, v = rotation.inverse * (p - position);
            return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
        }
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 d = worldPosition - position;
            if (d.magnitude > 1e-5f) rotation = Quaternion.LookRotation(d, worldUp);
        }
        public void Rotate(Vector3 eulerAngles, Space relativeTo)
        {
            // relativeTo is ignored and the turn is always about local axes, where Unity turns
            // about world axes for Space.World.
            localRotation = localRotation * Quaternion.Euler(eulerAngles);
        }

        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        internal T[] Collect<T>(bool includeInactive, bool selfOnly)
        {
            List<T> found = new List<T>();
            Walk(this, t =>
            {
                if (!includeInactive && !t.gameObject.activeSelf) return false;
                foreach (Component c in t.gameObject.components) if (c is T && !c.destroyed) found.Add((T)(object)c);
                return !selfOnly;
            });
            return found.ToArray();
        }
        internal static void Walk(Transform t, Func<Transform, bool> visit)
        {
            if (visit(t)) foreach (Transform c in t.children.ToArray()) Walk(c, visit);
        }
    }

    public enum Space { World, Self }
    public enum PrimitiveType { Sphere, Cube }

    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    [AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { public RequireComponent(Type t) { } }
    public class UnityException : Exception { public UnityException(string message) : base(message) { } }
}
