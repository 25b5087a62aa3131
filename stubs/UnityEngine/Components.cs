// Stands in for the Unity engine: physics, rendering, sound and animation as plain state. Nothing
// is simulated, drawn or heard. Not the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class PropertyAttribute : Attribute { }

    public enum RigidbodyConstraints { None = 0 }

    /// <summary>
    /// Setting velocity moves nothing in this stub; in Unity the physics step moves the body by it
    /// every fixed frame.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public RigidbodyConstraints constraints { get; set; }
    }

    public class PhysicMaterial : Object { }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider { }

    public class CapsuleCollider : Collider
    {
        public PhysicMaterial material { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
    }

    public class Collision
    {
        public Collider collider;

        public Collision(Collider collider) { this.collider = collider; }
    }

    public class Material : Object
    {
        public Material() { }
        /// <summary>
        /// This copy takes only the name and texture offset; Unity's copy constructor copies every
        /// property of the source material.
        /// </summary>
        public Material(Material source) { name = source.name; mainTextureOffset = source.mainTextureOffset; }

        public Vector2 mainTextureOffset { get; set; }
    }

    public class Renderer : Component
    {
        Material[] mats = new Material[0];
        bool ownCopies;

        public bool enabled { get; set; } = true;

        /// <summary>Reading gives this renderer its own copies of its materials, as in Unity.</summary>
        public Material[] materials
        {
            get
            {
                if (!ownCopies) mats = Array.ConvertAll(mats, m => m == null ? null : new Material(m));
                ownCopies = true;
                return (Material[])mats.Clone();
            }
            set { mats = (Material[])value.Clone(); ownCopies = true; }
        }

        public Material material
        {
            get => materials.Length > 0 ? mats[0] : null;
            set { if (mats.Length == 0) mats = new Material[1]; mats[0] = value; ownCopies = true; }
        }

        // Stand-in for the host: the materials as the scene holds them, shared.
        public Material[] sharedMaterials { get => (Material[])mats.Clone(); set { mats = (Material[])value.Clone(); ownCopies = false; } }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }

    public class Mesh : Object { }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }

    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
        public Color color { get; set; } = Color.white;
    }

    public class LensFlare : Behaviour { }

    public class Canvas : Behaviour { }

    public class Camera : Behaviour
    {
        /// <summary>The enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject g in StandIn.Live())
                    if (g.tag == "MainCamera" && g.GetComponent<Camera>() is Camera c && c.enabled) return c;
                return null;
            }
        }

        public float fieldOfView { get; set; } = 60f;
        public RenderTexture targetTexture { get; set; }

        // Draws nothing: what it rendered into is only the texture's size.
        public void Render() { }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    public enum TextureFormat { RGB24 = 3 }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) { this.width = width; this.height = height; }

        // The pixels are not kept: nothing is drawn.
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        /// <summary>
        /// The rect and pivot are dropped in this stub; Unity keeps them as the sprite's rect and
        /// pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }

        /// <summary>Set by Play; the host may clear it to hear the next one.</summary>
        public bool isPlaying { get; set; }

        /// <summary>
        /// Play only raises the flag, with or without a clip, and it stays up until set back; in
        /// Unity isPlaying is read-only and falls back to false once the clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
    }

    public struct AnimatorStateInfo
    {
        internal string state;

        public bool IsName(string name) => state == name;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        string state;

        /// <summary>Stand-in for the host: the triggers set, in order.</summary>
        public List<string> triggers = new List<string>();

        public void SetTrigger(string name) => triggers.Add(name);
        public void SetBool(string name, bool value) => bools[name] = value;
        public void SetFloat(string name, float value) => floats[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
        public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0f;

        /// <summary>Nothing animates: the host puts the animator in a state.</summary>
        public void Play(string stateName) => state = stateName;

        /// <summary>
        /// The layer index is ignored here: every layer reports the one state; Unity reads the
        /// state of the layer asked for.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { state = state };
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public bool isPaused { get; private set; }
        public bool isStopped { get; private set; } = true;
        Color startColor = Color.white;

        public void Play() { isPlaying = true; isPaused = isStopped = false; }
        public void Pause() { isPaused = true; isPlaying = false; }
        public void Stop() { isStopped = true; isPlaying = isPaused = false; }
        /// <summary>
        /// Stop makes this false at once in this stub; in Unity, Stop by default only ends
        /// emission, and IsAlive stays true while particles already emitted live on.
        /// </summary>
        public bool IsAlive() => !isStopped;

        public MainModule main => new MainModule(this);

        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system) { this.system = system; }

            public Color startColor { get => system.startColor; set => system.startColor = value; }
        }
    }

    public class TerrainData
    {
        public float wavingGrassStrength { get; set; } = 0.5f;
    }

    public class Terrain : Behaviour
    {
        public TerrainData terrainData { get; set; } = new TerrainData();
    }
}
