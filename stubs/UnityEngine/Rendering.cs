// A plain stand-in for the Unity engine, not the engine: cameras, shaders, materials, renderers,
// animators, particle systems and canvases hold state for the scripts and the host to read.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public int targetDisplay;

        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled); }
        }

        /// <summary>A ray from the camera through a point of the screen, with a 60 degree view.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            float w = Math.Max(Screen.width, 1), h = Math.Max(Screen.height, 1);
            float tan = (float)Math.Tan(30f * Mathf.Deg2Rad);
            Vector3 local = new Vector3((position.x / w * 2f - 1f) * tan * w / h, (position.y / h * 2f - 1f) * tan, 1f);
            return new Ray(transform.position, transform.rotation * local);
        }
    }

    public class Shader : Object
    {
        static readonly string[] builtIn = { "Standard", "Unlit/Color", "Unlit/Texture", "Sprites/Default", "UI/Default", "Hidden/Internal-Colored" };
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        /// <summary>The engine's built-in shaders only; any other name gives null.</summary>
        public static Shader Find(string name)
        {
            return Array.IndexOf(builtIn, name) < 0 ? null : new Shader { name = name };
        }

        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out int id))
                ids[name] = id = ids.Count + 1;
            return id;
        }
    }

    public class Material : Object
    {
        public Shader shader;
        public readonly Dictionary<int, float> floats = new Dictionary<int, float>();

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source) : this(source.shader)
        {
            name = source.name;
            foreach (KeyValuePair<int, float> pair in source.floats)
                floats[pair.Key] = pair.Value;
        }

        public void SetFloat(int nameID, float value) { floats[nameID] = value; }

        public float GetFloat(int nameID) { return floats.TryGetValue(nameID, out float value) ? value : 0f; }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        [NonSerialized] Material m_Own;

        /// <summary>The renderer's own copy of its material, made at the first read.</summary>
        public Material material
        {
            get
            {
                if (m_Own == null)
                    m_Own = sharedMaterial == null ? new Material(Shader.Find("Standard")) : new Material(sharedMaterial);
                return m_Own;
            }
            set { m_Own = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class RuntimeAnimatorController : Object { }

    /// <summary>
    /// An event that a clip holds: its message is sent every interval seconds while the clip plays,
    /// that is always, or only while its bool parameter is on.
    /// </summary>
    public class AnimationEvent
    {
        public string functionName;
        public float interval;
        public string whileBool;
        internal float elapsed;
    }

    /// <summary>Holds its parameters for the scripts and the host to read, and sends its clips' events.</summary>
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public readonly List<string> triggers = new List<string>();
        public readonly List<AnimationEvent> events = new List<AnimationEvent>();
        internal static readonly List<Animator> all = new List<Animator>();

        internal override void OnAdded() { all.Add(this); }

        internal override void OnDestroyed() { all.Remove(this); }

        public void SetBool(string name, bool value) { bools[name] = value; }

        public bool GetBool(string name) { return bools.TryGetValue(name, out bool value) && value; }

        public void SetInteger(string name, int value) { ints[name] = value; }

        public void SetTrigger(string name) { triggers.Add(name); }

        /// <summary>After Update: sends to the object, as SendMessage does, each event whose interval has passed.</summary>
        internal void Step()
        {
            if (!enabled || !gameObject.activeInHierarchy)
                return;
            foreach (AnimationEvent e in events)
            {
                if (e.whileBool != null && !GetBool(e.whileBool))
                {
                    e.elapsed = 0f;
                    continue;
                }
                e.elapsed += Time.deltaTime;
                if (e.elapsed < e.interval)
                    continue;
                e.elapsed -= e.interval;
                Engine.SendToObject(gameObject, e.functionName, null);
            }
        }
    }

    /// <summary>A burst emits for its duration, which the host sets; 0 emits until Stop.</summary>
    public class ParticleSystem : Component
    {
        public float duration;
        [NonSerialized] bool m_Playing;
        [NonSerialized] float m_Started;

        public bool isEmitting { get { return m_Playing && (duration <= 0f || Time.time < m_Started + duration); } }

        public bool isPlaying { get { return isEmitting; } }

        public void Play()
        {
            m_Playing = true;
            m_Started = Time.time;
        }

        public void Stop() { m_Playing = false; }
    }

    public class Sprite : Object { }

    public class Canvas : Behaviour
    {
        public int sortingOrder;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool blocksRaycasts = true;
        public bool interactable = true;
    }
}
