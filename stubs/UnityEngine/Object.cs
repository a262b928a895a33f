// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform): a plain object tree with the lifecycle messages the scripts use.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string _name = string.Empty;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// A destroyed object compares equal to null and tests false, as in Unity.
        /// </summary>
        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && IsNull(this);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        /// <summary>
        /// Copies a GameObject with its children and components; a null original throws as in
        /// Unity, which is what a missing prefab gives.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            return Instantiate(original, null, true);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Instantiate(original, parent, false);
        }

        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object
        {
            if (IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            var source = original as GameObject;
            // Unity would copy a component's whole GameObject and return the copied component, but
            // here anything other than a GameObject throws.
            if (source == null)
            {
                throw new NotSupportedException("Only GameObjects are instantiated here.");
            }
            GameObject copy = source.CloneTree(null);
            copy.name = source.name + "(Clone)";
            if (parent != null)
            {
                Vector3 world = source.transform.position;
                copy.transform.SetParent(parent, false);
                if (instantiateInWorldSpace)
                {
                    copy.transform.position = world;
                }
            }
            copy.WakeTree();
            return (T)(Object)copy;
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj))
            {
                return;
            }
            if (t > 0f)
            {
                EngineLoop.Schedule(t, obj, () => DestroyNow(obj));
                return;
            }
            // With no delay the object goes at once, so it already compares equal to null on the
            // caller's next line and its components leave the list at once; Unity defers
            // destruction until after the current Update loop.
            DestroyNow(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (IsNull(obj))
            {
                return;
            }
            if (obj is GameObject go)
            {
                go.DestroyTree();
            }
            else if (obj is Component c && !(c is Transform))
            {
                c.DestroyComponent();
                c.gameObject.components.Remove(c);
            }
            else
            {
                // A Transform, or any object that is neither a GameObject nor another component,
                // is only flagged destroyed here; Unity refuses to destroy a Transform and logs an
                // error instead.
                obj.destroyed = true;
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
            {
                go.transform.root.gameObject.dontDestroyOnLoad = true;
            }
        }

        public static Object FindObjectOfType(Type type)
        {
            Object[] all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        /// <summary>
        /// Only objects active in the hierarchy are found, as in Unity.
        /// </summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject go in EngineLoop.objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    found.Add(go);
                }
                foreach (Component c in go.components)
                {
                    if (type.IsInstanceOfType(c) && !(c is Behaviour b && !b.enabled))
                    {
                        found.Add(c);
                    }
                }
            }
            return found.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool dontDestroyOnLoad;
        private bool _activeSelf = true;
        private readonly Transform _transform;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            _transform = new Transform();
            _transform.go = this;
            components.Add(_transform);
            EngineLoop.objects.Add(this);
        }

        public Transform transform
        {
            get { return _transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get { return _activeSelf && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Runs Awake on first activation, then OnEnable, or OnDisable, down the tree.
        /// </summary>
        public void SetActive(bool value)
        {
            if (_activeSelf == value)
            {
                return;
            }
            bool before = activeInHierarchy;
            _activeSelf = value;
            if (before != activeInHierarchy)
            {
                ActivationChanged(activeInHierarchy);
            }
        }

        internal void ActivationChanged(bool active)
        {
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb && !destroyed && !mb.destroyed)
                {
                    if (active)
                    {
                        mb.Wake();
                    }
                    else if (mb.enabled && mb.awoken)
                    {
                        EngineLoop.Send(mb, "OnDisable");
                    }
                }
            }
            foreach (Transform child in _transform.children.ToArray())
            {
                if (child.gameObject._activeSelf)
                {
                    child.gameObject.ActivationChanged(active);
                }
            }
        }

        public T AddComponent<T>() where T : Component
        {
            var c = (T)Activator.CreateInstance(typeof(T), true);
            Attach(c);
            if (c is MonoBehaviour mb && activeInHierarchy)
            {
                mb.Wake();
            }
            return c;
        }

        private void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour mb)
            {
                EngineLoop.behaviours.Add(mb);
            }
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t && !c.destroyed)
                {
                    return t;
                }
            }
            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }

        private void Collect<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            foreach (Component c in components)
            {
                if (c is T t && !c.destroyed)
                {
                    found.Add(t);
                }
            }
            foreach (Transform child in _transform.children)
            {
                child.gameObject.Collect(found, includeInactive);
            }
        }

        /// <summary>
        /// Calls the named method on every script of this object.
        /// </summary>
        public void SendMessage(string methodName)
        {
            // Unlike Unity, this sends even when the object is inactive and stays silent when no
            // script has the method, where Unity's default option logs an error.
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    EngineLoop.Send(mb, methodName);
                }
            }
        }

        /// <summary>
        /// Finds an active object by name, or by a path such as "Canvas/Cards".
        /// </summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in EngineLoop.objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy || go.name != parts[parts.Length - 1])
                {
                    continue;
                }
                Transform t = go.transform;
                bool match = true;
                for (int i = parts.Length - 2; i >= 0 && match; i--)
                {
                    t = t.parent;
                    match = t != null && t.name == parts[i];
                }
                if (match && (!name.StartsWith("/") || t.parent == null))
                {
                    return go;
                }
            }
            return null;
        }

        internal GameObject CloneTree(Transform parent)
        {
            var copy = new GameObject(name);
            copy._activeSelf = _activeSelf;
            copy.transform.parentT = parent;
            if (parent != null)
            {
                parent.children.Add(copy.transform);
            }
            copy.transform.CopyPlacement(_transform);
            foreach (Component c in components)
            {
                if (!(c is Transform) && !c.destroyed)
                {
                    copy.Attach(c.CloneComponent());
                }
            }
            foreach (Transform child in _transform.children)
            {
                child.gameObject.CloneTree(copy.transform);
            }
            return copy;
        }

        internal void WakeTree()
        {
            if (activeInHierarchy)
            {
                ActivationChanged(true);
            }
        }

        internal void DestroyTree()
        {
            foreach (Transform child in _transform.children.ToArray())
            {
                child.gameObject.DestroyTree();
            }
            foreach (Component c in components.ToArray())
            {
                c.DestroyComponent();
            }
            destroyed = true;
            if (_transform.parentT != null)
            {
                _transform.parentT.children.Remove(_transform);
                _transform.parentT = null;
            }
            EngineLoop.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject
        {
            get { return go; }
        }

        public Transform transform
        {
            get { return go == null ? null : go.transform; }
        }

        public override string name
        {
            get { return go == null ? base.name : go.name; }
            set { if (go == null) base.name = value; else go.name = value; }
        }

        public T GetComponent<T>()
        {
            return go == null ? default(T) : go.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return go.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return go.GetComponentsInChildren<T>(includeInactive);
        }

        public void SendMessage(string methodName)
        {
            go.SendMessage(methodName);
        }

        internal virtual Component CloneComponent()
        {
            // This shallow copy leaves fields that point at objects inside the copied tree
            // pointing at the originals, and lists and arrays are shared with the original,
            // whereas Unity's Instantiate redirects such references to the new copies.
            var c = (Component)MemberwiseClone();
            c.go = null;
            return c;
        }

        internal virtual void DestroyComponent()
        {
            destroyed = true;
        }
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;

        /// <summary>
        /// A script gets OnEnable or OnDisable when this changes while its object is active.
        /// </summary>
        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value)
                {
                    return;
                }
                _enabled = value;
                if (this is MonoBehaviour mb && mb.awoken && go != null && go.activeInHierarchy)
                {
                    EngineLoop.Send(mb, value ? "OnEnable" : "OnDisable");
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EngineLoop.StartCoroutine(this, routine);
        }

        /// <summary>
        /// Calls the named method after the given game time.
        /// </summary>
        public void Invoke(string methodName, float time)
        {
            EngineLoop.Schedule(time, this, () => EngineLoop.Send(this, methodName));
        }

        internal void Wake()
        {
            if (!awoken)
            {
                awoken = true;
                EngineLoop.Send(this, "Awake");
            }
            if (enabled && !destroyed && go != null && go.activeInHierarchy)
            {
                EngineLoop.Send(this, "OnEnable");
            }
        }

        internal override Component CloneComponent()
        {
            var c = (MonoBehaviour)base.CloneComponent();
            c.awoken = false;
            c.started = false;
            return c;
        }

        internal override void DestroyComponent()
        {
            if (destroyed)
            {
                return;
            }
            if (awoken && enabled && go != null && go.activeInHierarchy)
            {
                EngineLoop.Send(this, "OnDisable");
            }
            if (awoken)
            {
                EngineLoop.Send(this, "OnDestroy");
            }
            destroyed = true;
            EngineLoop.behaviours.Remove(this);
        }
    }

    public enum Space { World, Self }

    public class Transform : Component
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        private Vector3 _localPosition = Vector3.zero;
        private Vector3 _localScale = Vector3.one;

        internal Vector3 localEulerAngles = Vector3.zero;

        public Transform parent
        {
            get { return parentT; }
            set { SetParent(value, true); }
        }

        internal Transform root
        {
            get { return parentT == null ? this : parentT.root; }
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        /// <summary>
        /// Keeps the world position when asked to; an object moved under an inactive parent gets
        /// OnDisable, as in Unity.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            bool wasActive = go.activeInHierarchy;
            if (parentT != null)
            {
                parentT.children.Remove(this);
            }
            parentT = p;
            if (p != null)
            {
                p.children.Add(this);
            }
            if (worldPositionStays)
            {
                position = world;
            }
            if (wasActive != go.activeInHierarchy && !go.destroyed)
            {
                go.ActivationChanged(go.activeInHierarchy);
            }
        }

        public Vector3 position
        {
            // The world position here only adds the parents' positions, while Unity also applies
            // each parent's rotation and scale.
            get { return parentT == null ? _localPosition : parentT.position + _localPosition; }
            set { _localPosition = parentT == null ? value : value - parentT.position; }
        }

        public Vector3 localPosition
        {
            get { return _localPosition; }
            set { _localPosition = value; }
        }

        public Vector3 localScale
        {
            get { return _localScale; }
            set { _localScale = value; }
        }

        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo)
        {
            // relativeTo is ignored and the angles simply add up, while Unity composes the
            // rotation in the given space.
            localEulerAngles = localEulerAngles + new Vector3(xAngle, yAngle, zAngle);
        }

        /// <summary>
        /// Finds a child by name or by a path of names, active or not.
        /// </summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t == null)
                {
                    return null;
                }
            }
            return t;
        }

        public void SetSiblingIndex(int index)
        {
            if (parentT == null)
            {
                return;
            }
            parentT.children.Remove(this);
            parentT.children.Insert(Math.Max(0, Math.Min(index, parentT.children.Count)), this);
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        internal void CopyPlacement(Transform other)
        {
            _localPosition = other._localPosition;
            _localScale = other._localScale;
            localEulerAngles = other.localEulerAngles;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }
}
