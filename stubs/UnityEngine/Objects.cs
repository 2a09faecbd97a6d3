// Part of the plain stand-in for the Unity engine: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform.
using System;
using System.Collections;
using System.Collections.Generic;

#pragma warning disable CS0660, CS0661 // == compares like Unity; Equals stays reference equality

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public class Object
    {
        internal bool destroyed;
        string m_name = "";

        public virtual string name { get { return m_name; } set { m_name = value; } }

        internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            return xn || yn ? xn && yn : ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object obj) { Engine.Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { Engine.Destroy(obj, t); }
        public static void DontDestroyOnLoad(Object target) { Engine.DontDestroyOnLoad(target); }
        public static Object Instantiate(Object original) { return Engine.Instantiate(original, false, default(Vector3), default(Quaternion)); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Instantiate(original, true, position, rotation); }
        public static Object[] FindObjectsOfType(Type type) { return Engine.FindObjectsOfType(type, false); }
        public static Object FindObjectOfType(Type type) { var a = Engine.FindObjectsOfType(type, true); return a.Length > 0 ? a[0] : null; }

        // Copy of an asset (Material, texture, ...) for Instantiate.
        internal virtual Object CloneAsset() { var c = (Object)MemberwiseClone(); c.destroyed = false; return c; }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly Transform m_transform;
        internal bool m_active = true, dontDestroy;
        internal readonly bool isAsset;
        string m_tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            isAsset = Engine.AssetDepth > 0;
            m_transform = new Transform();
            Attach(m_transform);
            Engine.Register(this);
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is accepted as a tag and null becomes "Untagged"; Unity reports an error when
        /// a tag is set that is not defined in the tag manager.
        /// </summary>
        public string tag { get { return m_tag; } set { m_tag = value ?? "Untagged"; } }
        /// <summary>
        /// Any int is stored here; Unity only accepts layers 0 to 31 and logs an error for others.
        /// </summary>
        public int layer { get; set; }
        public bool isStatic { get; set; }
        public bool activeSelf { get { return m_active; } }
        internal bool activeInHierarchy
        {
            get
            {
                for (var t = m_transform; t != null; t = t.m_parent)
                    if (!t.m_go.m_active) return false;
                return true;
            }
        }
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
        internal void SetActive(bool value)
        {
            if (m_active == value) return;
            bool was = activeInHierarchy;
            m_active = value;
            Engine.ActiveChanged(this, was);
        }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

        public Component GetComponent(Type type)
        {
            if (type == null) return null;
            foreach (var c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public Component GetComponent(string type) { return GetComponent(Engine.FindType(type)); }
        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract || componentType == typeof(Transform))
            {
                Debug.LogError("AddComponent: cannot add a component of type " + (componentType == null ? "null" : componentType.Name));
                return null;
            }
            Component c;
            try
            {
                c = (Component)Activator.CreateInstance(componentType, true);
                if (c is MonoBehaviour) Engine.FillDefaults(c, 0);
            }
            catch (Exception e) { Engine.LogException(e); return null; }
            Attach(c);
            Engine.ComponentAdded(c);
            return c;
        }
        public Component AddComponent(string className)
        {
            var t = Engine.FindType(className);
            if (t == null) { Debug.LogError("AddComponent: no component class named '" + className + "'"); return null; }
            return AddComponent(t);
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        internal void Attach(Component c) { c.m_go = this; components.Add(c); }

        public void SendMessage(string methodName) { Engine.Send(this, methodName, null, SendMessageOptions.RequireReceiver, 0); }
        public void SendMessage(string methodName, SendMessageOptions options) { Engine.Send(this, methodName, null, options, 0); }
        public void SendMessage(string methodName, object value) { Engine.Send(this, methodName, value, SendMessageOptions.RequireReceiver, 0); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.Send(this, methodName, value, options, 0); }
        public void SendMessageUpwards(string methodName) { Engine.Send(this, methodName, null, SendMessageOptions.RequireReceiver, 1); }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { Engine.Send(this, methodName, null, options, 1); }
        public void SendMessageUpwards(string methodName, object value) { Engine.Send(this, methodName, value, SendMessageOptions.RequireReceiver, 1); }
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { Engine.Send(this, methodName, value, options, 1); }
        public void BroadcastMessage(string methodName) { Engine.Send(this, methodName, null, SendMessageOptions.RequireReceiver, 2); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { Engine.Send(this, methodName, null, options, 2); }
        public void BroadcastMessage(string methodName, object parameter) { Engine.Send(this, methodName, parameter, SendMessageOptions.RequireReceiver, 2); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { Engine.Send(this, methodName, parameter, options, 2); }

        public static GameObject Find(string name) { return Engine.Find(name); }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.FindWithTag(tag); }
    }

    public class Component : Object
    {
        internal GameObject m_go;

        public GameObject gameObject { get { return m_go; } }
        public Transform transform { get { return m_go == null ? null : m_go.m_transform; } }
        public override string name { get { return m_go == null ? "" : m_go.name; } set { if (m_go != null) m_go.name = value; } }
        public string tag { get { return m_go.tag; } set { m_go.tag = value; } }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Light light { get { return GetComponent<Light>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

        public Component GetComponent(Type type) { return m_go.GetComponent(type); }
        public Component GetComponent(string type) { return m_go.GetComponent(type); }
        public T GetComponent<T>() where T : Component { return m_go.GetComponent<T>(); }

        public void SendMessage(string methodName) { m_go.SendMessage(methodName); }
        public void SendMessage(string methodName, SendMessageOptions options) { m_go.SendMessage(methodName, options); }
        public void SendMessage(string methodName, object value) { m_go.SendMessage(methodName, value); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { m_go.SendMessage(methodName, value, options); }
        public void SendMessageUpwards(string methodName) { m_go.SendMessageUpwards(methodName); }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { m_go.SendMessageUpwards(methodName, options); }
        public void SendMessageUpwards(string methodName, object value) { m_go.SendMessageUpwards(methodName, value); }
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { m_go.SendMessageUpwards(methodName, value, options); }
        public void BroadcastMessage(string methodName) { m_go.BroadcastMessage(methodName); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { m_go.BroadcastMessage(methodName, options); }
        public void BroadcastMessage(string methodName, object parameter) { m_go.BroadcastMessage(methodName, parameter); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { m_go.BroadcastMessage(methodName, parameter, options); }

        // Instantiate: copy this built-in component's state from src (references re-pointed through map).
        internal virtual void CopyFrom(Component src, Dictionary<Object, Object> map) { Engine.CopyFields(this, src, map, false); }
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;
        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (this is MonoBehaviour mb) Engine.EnabledChanged(mb);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, onEnabled;
        internal ScriptInfo info;
        internal Action cbUpdate, cbFixedUpdate, cbLateUpdate, cbOnGUI;

        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { Engine.CancelInvoke(this, null); }
        public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
        public bool IsInvoking(string methodName) { return Engine.IsInvoking(this, methodName); }

        internal override void CopyFrom(Component src, Dictionary<Object, Object> map)
        {
            m_enabled = ((Behaviour)src).m_enabled;
            Engine.CopyFields(this, src, map, true);
            Engine.FillDefaults(this, 0);
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 m_localPosition;
        internal Quaternion m_localRotation = Quaternion.identity;
        internal Vector3 m_localScale = Vector3.One;

        internal Transform() { }

        public Transform parent { get { return m_parent; } set { SetParent(value, true); } }
        internal void SetParent(Transform p, bool keepWorld)
        {
            if (p == m_parent) return;
            for (var t = p; t != null; t = t.m_parent) if (t == this) return;
            Vector3 pos = position, scale = LossyScale(); Quaternion rot = rotation;
            bool was = m_go.activeInHierarchy;
            if (m_parent != null) m_parent.children.Remove(this);
            m_parent = p;
            if (p != null) p.children.Add(this);
            if (keepWorld)
            {
                position = pos; rotation = rot;
                m_localScale = p == null ? scale : Vector3.Divide(scale, p.LossyScale());
            }
            Engine.ActiveChanged(m_go, was);
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
        public Transform Find(string name)
        {
            Transform t = this;
            foreach (var part in name.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (var c in t.children) if (c.m_go.name == part && !c.destroyed) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
        public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = value.Normalized(); } }
        public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }
        public Vector3 localEulerAngles { get { return m_localRotation.EulerAngles(); } set { m_localRotation = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
            set { m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return m_parent == null ? m_localRotation : Quaternion.Mul(m_parent.rotation, m_localRotation); }
            set { m_localRotation = (m_parent == null ? value : Quaternion.Mul(Quaternion.Inverse(m_parent.rotation), value)).Normalized(); }
        }
        public Vector3 right { get { return Quaternion.Rotate(rotation, new Vector3(1, 0, 0)); } }
        public Vector3 up { get { return Quaternion.Rotate(rotation, new Vector3(0, 1, 0)); } }

        public Vector3 TransformPoint(Vector3 position)
        {
            var p = m_localPosition + Quaternion.Rotate(m_localRotation, Vector3.Scale(m_localScale, position));
            return m_parent == null ? p : m_parent.TransformPoint(p);
        }
        internal Vector3 InverseTransformPoint(Vector3 position)
        {
            var p = m_parent == null ? position : m_parent.InverseTransformPoint(position);
            return Vector3.Divide(Quaternion.Rotate(Quaternion.Inverse(m_localRotation), p - m_localPosition), m_localScale);
        }
        internal Vector3 LossyScale()
        {
            return m_parent == null ? m_localScale : Vector3.Scale(m_parent.LossyScale(), m_localScale);
        }
        public void Rotate(Vector3 eulerAngles) { localRotation = Quaternion.Mul(m_localRotation, Quaternion.Euler(eulerAngles)); }

        internal Transform root { get { var t = this; while (t.m_parent != null) t = t.m_parent; return t; } }
        internal override void CopyFrom(Component src, Dictionary<Object, Object> map) { }
    }
}
