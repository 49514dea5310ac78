// Stand-in for the Unity engine (UnityEngine): rendering and animation objects as plain state, no
// drawing. Assets are blank placeholders (new Sprite(), new Texture2D(w, h), Shader.Find(name),
// new Material(shader)); an Animator plays nothing (a trigger only runs the animation events the
// scene gave it) and reports a blank clip; the camera maps screen points to the same world points.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { }
    }

    public class Sprite : Object { }

    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Shader shader;
        public Texture mainTexture;

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            shader = source.shader;
            mainTexture = source.mainTexture;
        }
    }

    public class Renderer : Component
    {
        [SerializeField] Material shared;
        bool own;
        public bool enabled = true;

        // As in Unity: reading material gives this renderer its own copy of the assigned one.
        public Material material
        {
            get { if (shared != null && !own) { shared = new Material(shared); own = true; } return shared; }
            set { shared = value; own = false; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class AnimationClip : Object
    {
        public float length;
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip;
    }

    public class Animator : Behaviour
    {
        // The clips' animation events, as the editor's controller holds them (the scene wires them):
        // a trigger runs its state's events at once, while the animator is active.
        [System.Serializable]
        public class Event { public string trigger; public Events.UnityEvent call = new Events.UnityEvent(); }
        public List<Event> events = new List<Event>();

        public void SetTrigger(string name)
        {
            if (isActiveAndEnabled) foreach (var e in events) if (e.trigger == name) e.call.Invoke();
        }
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { }
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            return new[] { new AnimatorClipInfo { clip = new AnimationClip { name = "" } } };
        }
    }

    public class ParticleSystem : Component
    {
        public float startSize = 1f;
    }

    // Screen and world are the same plane here.
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                    if (c.isActiveAndEnabled) return c;
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    public struct LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
        };

        // Unity's built-in layers; any other name gets the next user layer (8, 9, ...) and keeps it.
        public static int NameToLayer(string layerName)
        {
            int l;
            if (!layers.TryGetValue(layerName, out l))
                layers[layerName] = l = 8 + layers.Count - 5;
            return l;
        }
    }
}
