// Plain stand-in of Unity's rendering, camera, particle and audio components (UnityEngine): they hold what they are given; nothing is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component { public bool enabled = true; }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    /// A named blank sprite; its bounds are its rect in units (100 pixels per unit), 1x1 when it has no rect.
    public class Sprite : Object
    {
        public Rect rect;
        public Texture2D texture;
        public Bounds bounds => new Bounds(Vector3.zero, rect.width > 0 ? new Vector3(rect.width / 100f, rect.height / 100f, 0) : new Vector3(1, 1, 0));
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, name = texture ? texture.name : "" };
    }

    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture : Object { public int width, height; }

    public class Texture2D : Texture
    {
        public TextureFormat format;
        public Texture2D(int width, int height, TextureFormat format = TextureFormat.RGBA32, bool mipChain = true) { this.width = width; this.height = height; this.format = format; }
        /// <summary>
        /// This stub's body is empty, so the texture keeps its contents, while Unity copies the
        /// pixels of the active render target into the texture.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;
        public int depth;
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> cache = new Dictionary<string, Shader>();
        /// <summary>
        /// This stub creates and caches a shader for any name it is given, while Unity returns null
        /// for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) => cache.TryGetValue(name, out var s) ? s : cache[name] = new Shader { name = name };
    }

    public class Material : Object
    {
        public Shader shader;
        public Material(Shader shader) { this.shader = shader; name = shader ? shader.name : ""; }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (var c in FindObjectsOfType<Camera>())
                {
                    // This stub falls back to the first active camera that has no MainCamera tag,
                    // while Unity returns null when no enabled camera carries that tag.
                    if (!c.isActiveAndEnabled) continue;
                    if (c.gameObject.tag == "MainCamera") return c;
                    if (first == null) first = c;
                }
                return first;
            }
        }
        /// <summary>
        /// This stub returns the position unchanged, while Unity maps screen pixels to world space
        /// through the camera's projection.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class AudioClip : Object { }

    /// Prints a line "sound: <clip>" for every sound it plays.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public bool isPlaying { get; private set; }
        public void Play()
        {
            if (!isActiveAndEnabled) return;
            isPlaying = true;
            Engine.Log("sound: " + (clip ? clip.name : "(none)") + (loop ? " (loop)" : ""));
        }
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip, float volumeScale = 1)
        {
            if (!isActiveAndEnabled) return;
            Engine.Log("sound: " + (clip ? clip.name : "(none)") + (volumeScale != 1 ? " volume " + volumeScale.ToString(System.Globalization.CultureInfo.InvariantCulture) : ""));
        }
    }
}
