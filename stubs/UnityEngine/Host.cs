// Part of the plain stand-in for the Unity engine: the host calls (not Unity API) that the example program and the tests drive it with.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Host
    {
        public static float FrameTime = 0.02f;
        public static readonly List<string> Errors = new List<string>();
        public static event Action<AudioSource> SoundStarted;
        public static event Action<TextMesh> TextChanged;
        public static event Action<string> LevelLoaded;

        internal static void RaiseSoundStarted(AudioSource s) { SoundStarted?.Invoke(s); }
        internal static void RaiseTextChanged(TextMesh t) { TextChanged?.Invoke(t); }
        internal static void RaiseLevelLoaded(string name) { LevelLoaded?.Invoke(name); }

        // ---- scenes, prefabs, resources ----
        public static void RegisterScene(string name, Action build) { Engine.RegisterScene(name, build); }
        public static GameObject Prefab(string name, Action<GameObject> build)
        {
            Engine.AssetDepth++;
            try
            {
                var root = new GameObject(name);
                build?.Invoke(root);
                return root;
            }
            finally { Engine.AssetDepth--; }
        }
        public static void RegisterResource(string path, Object asset) { Resources.registered[path] = asset; }

        // ---- the loop ----
        public static void Reset()
        {
            Engine.Reset();
            Input.Reset();
            Gui.Reset();
            Physics.Reset();
            Time.Reset();
            lock (Errors) Errors.Clear();
        }
        public static void LoadLevelNow(string name)
        {
            Application.LoadLevel(name);
            Engine.ProcessLoad();
        }
        public static void Step() { Engine.Step(); }
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
            for (int i = 0; i < frames; i++) Engine.Step();
        }

        // ---- input ----
        public static void SetButton(string name, bool down) { Input.Set(false, name, down); }
        public static void SetKey(string name, bool down) { Input.Set(true, name, down); }
        public static void SetTouches(params Touch[] touches) { Input.SetTouches(touches); }
        public static Touch Touch(TouchPhase phase, Vector2 position) { return new Touch { m_phase = phase, m_position = position }; }

        // ---- GUI ----
        public static IList<GuiControl> Controls { get { return Gui.controls.AsReadOnly(); } }
        public static void Click(string text) { Gui.click = text; Gui.unusedClick = null; }
        public static string UnusedClick { get { return Gui.unusedClick; } } // the last click that no control took
        public static void Type(string text) { Gui.typed = text; }
        public static void Slide(int index, float value) { Gui.slides[index] = value; }
        public static void Toggle(int index) { Gui.toggles.Add(index); }

        // ---- contacts ----
        public static void Collide(GameObject a, GameObject b)
        {
            if (Object.IsNull(a) || Object.IsNull(b) || a == b || Physics.Ignored(a, b)) return;
            // A trigger collider is passed through: it gets a trigger contact, not a collision
            if (IsTrigger(a) || IsTrigger(b)) { TriggerEnter(a, b); return; }
            Engine.RunStarts();
            Vector3 va = Velocity(a), vb = Velocity(b);
            // Unlike Unity, which needs a Rigidbody on at least one of the pair and takes contact
            // points from the colliders' surfaces, any two objects collide here, the contact point
            // is the midpoint of their positions, and relativeVelocity is just the difference of
            // their Rigidbody velocities (zero without one).
            var contact = new[] { new ContactPoint { m_point = (a.transform.position + b.transform.position) * 0.5f } };
            Engine.SendTo(a, "OnCollisionEnter", new Collision { m_gameObject = b, m_contacts = contact, m_relativeVelocity = vb - va });
            Engine.SendTo(b, "OnCollisionEnter", new Collision { m_gameObject = a, m_contacts = contact, m_relativeVelocity = va - vb });
        }
        static bool IsTrigger(GameObject go) { var c = go.collider; return c != null && c.isTrigger; }
        static Vector3 Velocity(GameObject go) { var rb = go.rigidbody; return rb == null ? Vector3.zero : rb.velocity; }
        public static void TriggerEnter(GameObject a, GameObject b) { Trigger(a, b, "OnTriggerEnter"); }
        public static void TriggerExit(GameObject a, GameObject b) { Trigger(a, b, "OnTriggerExit"); }
        static void Trigger(GameObject a, GameObject b, string message)
        {
            if (Object.IsNull(a) || Object.IsNull(b) || a == b) return;
            Engine.RunStarts();
            Collider ca = FirstCollider(a), cb = FirstCollider(b);
            Engine.SendTo(a, message, cb);
            Engine.SendTo(b, message, ca);
        }
        /// <summary>
        /// An object without a collider is given a SphereCollider here so it can take part in a
        /// trigger, whereas in Unity an object without a collider gets no contact at all.
        /// </summary>
        static Collider FirstCollider(GameObject go) { return go.collider ?? go.AddComponent<SphereCollider>(); }

        // ---- PlayerPrefs file ----
        static string prefsPath;
        public static string PrefsPath
        {
            get { return prefsPath; }
            set { prefsPath = value; PlayerPrefs.Load(value); }
        }
    }
}
