// Stand-in for the Unity engine's object model (UnityEngine.CoreModule): objects, game objects,
// components and the transform hierarchy, with only the members the game's scripts call. It is not
// the engine: nothing is drawn or simulated. The player loop lives in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        string objectName = string.Empty;
        internal bool isDestroyed;
        internal bool destroyPending;

        public virtual string name { get => objectName; set => objectName = value; }

        static bool IsNull(Object o) => o is null || o.isDestroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other is null && isDestroyed;
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name;

        public static T Instantiate<T>(T original) where T : Object => Cloner.Clone(original, null, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Cloner.Clone(original, position, rotation, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => Cloner.Clone(original, position, rotation, parent);

        /// <summary>Marks the object; it goes at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (obj is null || obj.isDestroyed) return;
            obj.destroyPending = true;
            Host.destroyQueue.Add(obj);
        }

        public static void DestroyImmediate(Object obj) => Host.DestroyNow(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        /// <summary>First component of type T on an active object that is not being destroyed.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Host.objects.ToList())
            {
                if (!go.activeInHierarchy || go.destroyPending) continue;
                if (go is T self) return self;
                foreach (Component c in go.components)
                    if (c is T found && !c.destroyPending) return found;
            }
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keepOnLoad;
        bool active = true;

        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            components.Add(new Transform { gameObjectRef = this, awoken = true });
            Host.objects.Add(this);
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            if (value) Host.AwakeTree(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent need in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(need.m_Type0) == null) AddComponent(need.m_Type0);
            if (type == typeof(RectTransform)) return ToRectTransform();
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObjectRef = this;
            components.Add(c);
            Host.Added(c);
            return c;
        }

        internal RectTransform ToRectTransform()
        {
            if (transform is RectTransform rt) return rt;
            Transform old = transform;
            rt = new RectTransform { gameObjectRef = this, awoken = true };
            rt.CopyPlace(old);
            components[0] = rt;
            return rt;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(transform, found, includeInactive);
            return found.ToArray();
        }

        static void Collect<T>(Transform t, List<T> found, bool includeInactive)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy) return;
            found.AddRange(t.gameObject.components.OfType<T>());
            foreach (Transform child in t.children) Collect(child, found, includeInactive);
        }

        /// <summary>Calls the method of that name on every script here, private ones too.</summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!activeInHierarchy) return;
            bool received = false;
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
                received |= Host.Call(b, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name) =>
            Host.objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy && !go.isDestroyed);
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Component : Object
    {
        internal GameObject gameObjectRef;
        internal bool awoken;

        public GameObject gameObject => gameObjectRef;
        public Transform transform => gameObjectRef.transform;
        public string tag { get => gameObjectRef.tag; set => gameObjectRef.tag = value; }
        public override string name { get => gameObjectRef.name; set => gameObjectRef.name = value; }

        public T GetComponent<T>() => gameObjectRef.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObjectRef.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObjectRef.GetComponentsInChildren<T>(includeInactive);
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            gameObjectRef.SendMessage(methodName, value, options);
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentRef;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;
        Vector3 scale = Vector3.one;

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Quaternion localRotation { get => localRot; set => localRot = value; }
        public Vector3 localScale { get => scale; set => scale = value; }

        public Vector3 position
        {
            get => parentRef == null ? localPos : parentRef.TransformPoint(localPos);
            set => localPos = parentRef == null ? value : parentRef.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentRef == null ? localRot : parentRef.rotation * localRot;
            set => localRot = parentRef == null ? value : Quaternion.Inverse(parentRef.rotation) * value;
        }

        public Vector3 lossyScale => parentRef == null ? scale : Vector3.Scale(parentRef.lossyScale, scale);
        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * Vector3.right;
        public Transform root => parentRef == null ? this : parentRef.root;
        public int childCount => children.Count;

        public Transform parent { get => parentRef; set => SetParent(value, true); }

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, lossy = lossyScale;
            Quaternion rot = rotation;
            parentRef?.children.Remove(this);
            parentRef = p;
            p?.children.Add(this);
            if (!worldPositionStays) return;
            position = pos;
            rotation = rot;
            Vector3 ps = p == null ? Vector3.one : p.lossyScale;
            scale = new Vector3(Div(lossy.x, ps.x), Div(lossy.y, ps.y), Div(lossy.z, ps.z));
        }

        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public Transform GetChild(int index) => children[index];
        public int GetSiblingIndex() => parentRef == null ? 0 : parentRef.children.IndexOf(this);

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public void SetSiblingIndex(int index)
        {
            if (parentRef == null) return;
            List<Transform> list = parentRef.children;
            list.Remove(this);
            list.Insert(Math.Clamp(index, 0, list.Count), this);
        }

        public void Translate(Vector3 translation) => position += rotation * translation;
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
        public void Rotate(float xAngle, float yAngle, float zAngle) => localRot = localRot * Quaternion.Euler(xAngle, yAngle, zAngle);

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale, q = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(Div(q.x, s.x), Div(q.y, s.y), Div(q.z, s.z));
        }

        internal void CopyPlace(Transform old)
        {
            localPos = old.localPos;
            localRot = old.localRot;
            scale = old.scale;
            parentRef = old.parentRef;
            if (parentRef != null) parentRef.children[parentRef.children.IndexOf(old)] = this;
            children.AddRange(old.children);
            foreach (Transform c in children) c.parentRef = this;
        }
    }

    /// <summary>The transform of a UI object: a rectangle of sizeDelta around its position.</summary>
    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
    }

    public static class RectTransformUtility
    {
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint)
        {
            Vector3 c = rect.position, s = rect.lossyScale;
            float hw = Math.Abs(rect.sizeDelta.x * s.x) / 2, hh = Math.Abs(rect.sizeDelta.y * s.y) / 2;
            return Math.Abs(screenPoint.x - c.x) <= hw && Math.Abs(screenPoint.y - c.y) <= hh;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
    }
}
