// Stand-in for UnityEngine's built-in components and assets that Gravityball's scripts use:
// renderers, materials, textures (PNG through StbImageSharp / StbImageWriteSharp), camera,
// 2D box colliders, Animator, AudioSource, TextMesh, Mesh. Plain C#, not Unity.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Shader : Object
    {
        /// <summary>
        /// Always returns a new Shader carrying the given name, unlike Unity's Shader.Find, which
        /// returns null when no shader of that name exists.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
        Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        Shader m_Shader;

        public Material(Shader shader) { m_Shader = shader; }

        public Material(Material source)
        {
            m_Shader = source.m_Shader;
            name = source.name;
            m_Textures = new Dictionary<string, Texture>(source.m_Textures);
            m_Floats = new Dictionary<string, float>(source.m_Floats);
        }

        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        public void SetTexture(string name, Texture value) { m_Textures[name] = value; }

        public Texture GetTexture(string name) { return m_Textures.TryGetValue(name, out var t) ? t : null; }

        public void SetFloat(string name, float value) { m_Floats[name] = value; }

        public float GetFloat(string name) { return m_Floats.TryGetValue(name, out var f) ? f : 0f; }

        internal override Object CloneObject() { return new Material(this); }
    }

    public class Renderer : Component
    {
        Material m_Material;

        public Material material
        {
            // On first read this stub creates a blank material with no shader, whereas Unity
            // returns a per-renderer copy of the shared material.
            get { return m_Material ?? (m_Material = new Material((Shader)null)); }
            set { m_Material = value; }
        }

        public string sortingLayerName { get; set; } = "Default";
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
        internal Color32[] m_Pixels;

        protected void Allocate(int w, int h)
        {
            width = w;
            height = h;
            m_Pixels = new Color32[w * h];
        }
    }

    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4,
    }

    public class Texture2D : Texture
    {
        TextureFormat m_Format;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }

        /// <summary>
        /// mipChain is ignored, and the stub keeps a single width x height pixel array, whereas
        /// Unity builds mip levels when it is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            Allocate(width, height);
            m_Format = textureFormat;
        }

        // Copies the block of the active RenderTexture (the screen reads black) to (destX, destY).
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture from = RenderTexture.active;
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                {
                    int sx = (int)source.x + x, sy = (int)source.y + y, tx = destX + x, ty = destY + y;
                    if (tx >= width || ty >= height)
                        continue;
                    bool inside = from != null && sx < from.width && sy < from.height;
                    m_Pixels[ty * width + tx] = inside ? from.m_Pixels[sy * from.width + sx] : new Color32(0, 0, 0, 255);
                }
        }

        /// <summary>
        /// Empty here because the pixels live only in m_Pixels; Unity's Apply uploads the changed
        /// pixels to the GPU.
        /// </summary>
        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            int channels = m_Format == TextureFormat.RGB24 ? 3 : 4;
            var data = new byte[width * height * channels];
            for (int i = 0; i < m_Pixels.Length; i++)
            {
                // Unity's rows run bottom-up, a PNG's top-down.
                int row = height - 1 - i / width, column = i % width;
                int at = (row * width + column) * channels;
                Color32 c = m_Pixels[i];
                data[at] = c.r;
                data[at + 1] = c.g;
                data[at + 2] = c.b;
                if (channels == 4)
                    data[at + 3] = c.a;
            }
            using (var stream = new MemoryStream())
            {
                var components = channels == 3 ? StbImageWriteSharp.ColorComponents.RedGreenBlue : StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha;
                new StbImageWriteSharp.ImageWriter().WritePng(data, width, height, components, stream);
                return stream.ToArray();
            }
        }

        internal static Texture2D FromPng(byte[] bytes)
        {
            var image = StbImageSharp.ImageResult.FromMemory(bytes, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            var texture = new Texture2D(image.Width, image.Height);
            for (int i = 0; i < texture.m_Pixels.Length; i++)
            {
                int row = image.Height - 1 - i / image.Width, column = i % image.Width;
                int at = (row * image.Width + column) * 4;
                texture.m_Pixels[i] = new Color32(image.Data[at], image.Data[at + 1], image.Data[at + 2], image.Data[at + 3]);
            }
            return texture;
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        public RenderTexture(int width, int height, int depth) { Allocate(width, height); }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        /// <summary>
        /// rect and pivot are ignored, unlike Unity, where the sprite covers only the given rect of
        /// the texture and is placed by the pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture }; }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }

        public string text { get; private set; }
    }

    // No renderer: Render fills the target texture with the clear colour.
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public RenderTexture targetTexture;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 1f);

        public void Render()
        {
            if (targetTexture == null)
                return;
            Color32 clear = backgroundColor;
            for (int i = 0; i < targetTexture.m_Pixels.Length; i++)
                targetTexture.m_Pixels[i] = clear;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        // World box: position + offset, size x scale.
        internal bool Overlaps(BoxCollider2D other)
        {
            Vector3 scale = transform.lossyScale, otherScale = other.transform.lossyScale;
            Vector3 center = transform.position + Vector3.Scale(offset, scale);
            Vector3 otherCenter = other.transform.position + Vector3.Scale(other.offset, otherScale);
            float halfW = Math.Abs(size.x * scale.x) / 2 + Math.Abs(other.size.x * otherScale.x) / 2;
            float halfH = Math.Abs(size.y * scale.y) / 2 + Math.Abs(other.size.y * otherScale.y) / 2;
            return Math.Abs(center.x - otherCenter.x) < halfW && Math.Abs(center.y - otherCenter.y) < halfH;
        }
    }

    public class Collision2D
    {
        internal Collision2D(Collider2D other) { collider = other; }

        public Collider2D collider { get; private set; }

        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public sealed class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public struct AnimatorStateInfo
    {
        internal string m_Name;

        public bool IsName(string name) { return m_Name == name; }
    }

    // In place of the animation assets the host gives each Animator its states (name, length,
    // events). Play and SetTrigger enter the state of that name; time runs at speed x deltaTime
    // and an event's function is sent to the Animator's GameObject when its time passes. The
    // first state is the default one; a state that ends holds, unless it loops.
    public class Animator : Behaviour
    {
        class State
        {
            public string Name;
            public float Length;
            public bool Loop;
            public AnimationEvent[] Events;
        }

        List<State> m_States = new List<State>();
        State m_Current;
        float m_Time;

        public float speed = 1f;

        public void AddState(string name, float length, bool loop, params AnimationEvent[] events)
        {
            m_States.Add(new State { Name = name, Length = length, Loop = loop, Events = events });
        }

        public void Play(string stateName) { Play(stateName, 0, 0f); }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            State state = m_States.Find(s => s.Name == stateName);
            // An unknown state name is skipped silently in this stub, whereas Unity logs a
            // warning.
            if (state == null)
                return;
            m_Current = state;
            m_Time = normalizedTime * state.Length;
        }

        public void SetTrigger(string name) { Play(name); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { m_Name = m_Current == null ? null : m_Current.Name };
        }

        internal override void EngineUpdate(float deltaTime)
        {
            if (m_Current == null && m_States.Count > 0)
                Play(m_States[0].Name);
            if (m_Current == null || speed == 0)
                return;
            State state = m_Current;
            float from = m_Time, to = m_Time + speed * deltaTime;
            if (from >= state.Length && !state.Loop)
                return;
            m_Time = to;
            foreach (var e in state.Events)
                if (e.time > from && e.time <= to && m_Current == state)
                    gameObject.SendMessage(e.functionName);
            if (m_Current == state && to >= state.Length)
                m_Time = state.Loop && state.Length > 0 ? to % state.Length : state.Length;
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public static class AudioListener
    {
        public static bool pause { get; set; }
    }

    // A clip plays for its length (none ends at once); AudioListener.pause holds every source.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        bool m_Playing;
        float m_Remaining;

        public bool isPlaying { get { return m_Playing; } }

        public void Play()
        {
            m_Playing = clip != null;
            m_Remaining = clip == null ? 0 : clip.length;
        }

        public void Pause() { m_Playing = false; }

        public void Stop()
        {
            m_Playing = false;
            m_Remaining = 0;
        }

        internal override void EngineUpdate(float deltaTime)
        {
            if (!m_Playing || AudioListener.pause)
                return;
            m_Remaining -= deltaTime;
            if (m_Remaining <= 0)
            {
                if (loop)
                    m_Remaining += clip.length;
                else
                    m_Playing = false;
            }
        }
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Color32[] colors32 = new Color32[0];
        public int[] triangles = new int[0];
    }
}
