// Part of the plain stand-in for the Unity engine: built-in components, assets and physics (no drawing, sound or simulation).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }

    // ---- assets ----
    public class Texture : Object { }
    public class Texture2D : Texture
    {
        static Texture2D white;
        public static Texture2D whiteTexture { get { return white ?? (white = new Texture2D { name = "white" }); } }
    }
    public sealed class AudioClip : Object { }
    public sealed class Font : Object { }
    public class PhysicMaterial : Object { }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        /// <summary>
        /// Any name gives a shader, created on first use and reused after that. Unity's Shader.Find
        /// returns null for a shader it does not know.
        /// </summary>
        public static Shader Find(string name)
        {
            if (!shaders.TryGetValue(name, out var s)) shaders[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Material : Object
    {
        Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Material(Shader shader) { this.shader = shader; color = Color.white; }
        public Material(Material source)
        {
            name = source.name; shader = source.shader;
            colors = new Dictionary<string, Color>(source.colors);
        }
        public Shader shader { get; set; }
        public Color color { get { return colors.TryGetValue("_Color", out var c) ? c : Color.white; } set { colors["_Color"] = value; } }
        public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
        internal override Object CloneAsset() { return new Material(this); }
    }

    public class Mesh : Object
    {
        public Bounds bounds { get; set; } = new Bounds(Vector3.zero, Vector3.One);
    }

    // ---- rendering ----
    public class Renderer : Component
    {
        Material m_material;
        bool m_ownsMaterial;
        public bool enabled { get; set; } = true;
        // Like Unity, the first read gives this renderer its own copy of a shared material (or a default one).
        public Material material
        {
            get
            {
                if (!m_ownsMaterial || IsNull(m_material))
                {
                    m_material = IsNull(m_material) ? new Material((Shader)null) { name = "Default-Material (Instance)" }
                        : new Material(m_material) { name = m_material.name + " (Instance)" };
                    m_ownsMaterial = true;
                }
                return m_material;
            }
            set { m_material = value; m_ownsMaterial = false; }
        }
        internal override void CopyFrom(Component src, Dictionary<Object, Object> map)
        {
            base.CopyFrom(src, map);
            m_ownsMaterial = false;
        }
    }
    public class MeshRenderer : Renderer { }

    public class MeshFilter : Component
    {
        Mesh m_mesh;
        public Mesh mesh { get { return m_mesh ?? (m_mesh = new Mesh { name = "Mesh" }); } set { m_mesh = value; } }
    }

    public class TextMesh : Component
    {
        string m_text = "";
        public string text
        {
            get { return m_text; }
            set { if (m_text == value) return; m_text = value; Host.RaiseTextChanged(this); }
        }
    }

    public class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
        public float range { get; set; } = 10f;
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// The field of view is fixed at 60 degrees, which is Unity's default. Unlike Unity's
        /// Camera, this stub has no fieldOfView to change it, and it has no orthographic mode.
        /// </summary>
        const float FieldOfView = 60f;
        Rect? m_pixelRect;
        public Rect pixelRect { get { return m_pixelRect ?? new Rect(0, 0, Screen.width, Screen.height); } set { m_pixelRect = value; } }
        // Perspective projection into pixels (origin bottom left); z is the depth in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var t = transform;
            var p = Quaternion.Rotate(Quaternion.Inverse(t.rotation), position - t.position);
            var r = pixelRect;
            float tan = (float)Math.Tan(FieldOfView * 0.5f * Mathf.Deg2Rad), z = Math.Abs(p.z) < 1e-6f ? 1e-6f : p.z;
            float ny = p.y / (z * tan), nx = p.x / (z * tan * (r.width / r.height));
            return new Vector3(r.x + (nx + 1f) * 0.5f * r.width, r.y + (ny + 1f) * 0.5f * r.height, p.z);
        }
        public static Camera main
        {
            get
            {
                foreach (var go in Engine.FindWithTag("MainCamera"))
                {
                    var c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }
    }

    public class ParticleEmitter : Component
    {
        internal int emitted;
        public bool emit { get; set; } = true;
        public float minSize { get; set; } = 0.1f;
        public float maxSize { get; set; } = 0.1f;
        public float minEnergy { get; set; } = 3f;
        public float maxEnergy { get; set; } = 3f;
        public float minEmission { get; set; } = 50f;
        public float maxEmission { get; set; } = 50f;
        public Vector3 rndVelocity { get; set; }
        public Vector3 worldVelocity { get; set; }
        /// <summary>
        /// Both overloads only count the call in emitted. No particle is made, whereas Unity's
        /// legacy emitter spawns particles with the given or configured settings.
        /// </summary>
        public void Emit() { emitted++; }
        public void Emit(Vector3 pos, Vector3 velocity, float size, float energy, Color color) { emitted++; }
    }

    public class ParticleAnimator : Component
    {
        Color[] m_colors = { Color.white, Color.white, Color.white, Color.white, Color.white };
        public Color[] colorAnimation { get { return (Color[])m_colors.Clone(); } set { m_colors = value == null ? new Color[0] : (Color[])value.Clone(); } }
    }

    // ---- sound ----
    public class AudioSource : Behaviour
    {
        const float PlayLength = 1f; // a non-looping sound counts as playing for this long (game time)
        bool m_playing;
        float m_startTime;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool isPlaying { get { return m_playing && (loop || Time.time - m_startTime < PlayLength); } }
        public void Play() { m_playing = true; m_startTime = Time.time; Host.RaiseSoundStarted(this); }
        public void Stop() { m_playing = false; }
    }

    // ---- physics ----
    [Flags]
    public enum RigidbodyConstraints
    {
        /// <summary>
        /// Only the position flags exist here. Unity's enum also has the FreezeRotation flags,
        /// which this stub lacks.
        /// </summary>
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public bool useGravity { get; set; } = true;
        public RigidbodyConstraints constraints { get; set; }
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }

        static float Step { get { return Host.FrameTime; } }
        public void AddForce(Vector3 force) { velocity = velocity + force * (Step / mass); }
        public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
        /// <summary>
        /// The position is ignored, so the body gets no torque. Unity adds the torque that comes
        /// from the force's offset to the centre of mass.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position) { AddForce(force); }
        public void AddTorque(Vector3 torque) { angularVelocity = angularVelocity + torque * (Step / mass); }
        public void AddRelativeTorque(Vector3 torque) { AddTorque(Quaternion.Rotate(transform.rotation, torque)); }

        /// <summary>
        /// The body moves by its velocity alone. This stub applies no gravity, drag or collisions,
        /// even though useGravity defaults to true. Unity's physics would pull such a body down and
        /// resolve its contacts.
        /// </summary>
        internal void Move(float dt)
        {
            var v = velocity * dt;
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
            if (v.sqrMagnitude > 0) transform.position = transform.position + v;
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public PhysicMaterial material { get; set; }
        public Bounds bounds
        {
            get
            {
                var s = transform.LossyScale();
                return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
    }
    public class SphereCollider : Collider { }
    public class MeshCollider : Collider { }

    public static class Physics
    {
        static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
        public static void IgnoreCollision(Collider collider1, Collider collider2) { IgnoreCollision(collider1, collider2, true); }
        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore)
        {
            if (ReferenceEquals(collider1, null) || ReferenceEquals(collider2, null)) return;
            if (ignore) { ignored.Add((collider1, collider2)); ignored.Add((collider2, collider1)); }
            else { ignored.Remove((collider1, collider2)); ignored.Remove((collider2, collider1)); }
        }
        internal static bool Ignored(GameObject a, GameObject b)
        {
            if (ignored.Count == 0) return false;
            foreach (var ca in a.components)
                if (ca is Collider x)
                    foreach (var cb in b.components)
                        if (cb is Collider y && ignored.Contains((x, y))) return true;
            return false;
        }
        internal static void Reset() { ignored.Clear(); }
    }

    public struct ContactPoint
    {
        internal Vector3 m_point;
        public Vector3 point { get { return m_point; } }
    }

    public class Collision
    {
        internal GameObject m_gameObject;
        internal ContactPoint[] m_contacts;
        internal Vector3 m_relativeVelocity;
        public GameObject gameObject { get { return m_gameObject; } }
        public ContactPoint[] contacts { get { return m_contacts; } }
        public Vector3 relativeVelocity { get { return m_relativeVelocity; } }
    }
}
