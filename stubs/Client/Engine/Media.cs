// Stand-in for the engine's assets and scene components without output: Texture2D (decoded and
// encoded with StbImageSharp / StbImageWriteSharp), Sprite, AudioClip, AudioSource (prints what it
// plays), Animator (records its parameters), ParticleSystem (emission switch), Renderer/Material,
// Camera and Collider (no physics: trigger messages never come).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, ARGB32 = 5, RGB24 = 3, RGBA32 = 4 }

    public class Texture2D : Object
    {
        byte[] rgba;

        public int width { get; private set; }
        public int height { get; private set; }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        /// <summary>
        /// Format and mipChain are ignored: every texture holds 4 bytes per pixel in RGBA order
        /// with no mipmaps. Unity stores pixels in the requested format.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            rgba = new byte[width * height * 4];
        }

        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length == 0) return false;
            try
            {
                var image = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
                width = image.Width;
                height = image.Height;
                rgba = image.Data;
                return true;
            }
            catch (Exception) { return false; }
        }

        public byte[] EncodeToPNG()
        {
            var stream = new MemoryStream();
            new StbImageWriteSharp.ImageWriter().WritePng(rgba, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
            return stream.ToArray();
        }

        public byte[] EncodeToJPG(int quality = 75)
        {
            var stream = new MemoryStream();
            new StbImageWriteSharp.ImageWriter().WriteJpg(rgba, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream, quality);
            return stream.ToArray();
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
            => new Sprite { texture = texture, rect = rect };
    }

    public class AudioClip : Object
    {
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
            => new AudioClip { name = name };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }

        static string Name(AudioClip c) => c is null ? "(no clip)" : c.name;

        /// <summary>
        /// Only prints the clip name. isPlaying then stays true until Stop is called, while in
        /// Unity it turns false by itself once a non-looping clip has finished.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
            Console.Out.WriteLine("[audio] play " + Name(clip) + (loop ? " (loop)" : ""));
        }

        public void PlayOneShot(AudioClip clip) => Console.Out.WriteLine("[audio] play " + Name(clip));

        public void Stop()
        {
            if (isPlaying) Console.Out.WriteLine("[audio] stop " + Name(clip));
            isPlaying = false;
        }
    }

    public class Animator : Behaviour
    {
        internal readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public void SetBool(string name, bool value) => values[name] = value;
        public void SetTrigger(string name) => values[name] = "trigger";
    }

    public class ParticleSystem : Component
    {
        internal bool emissionOn = true;

        public EmissionModule emission => new EmissionModule(this);

        public struct EmissionModule
        {
            readonly ParticleSystem system;
            internal EmissionModule(ParticleSystem system) { this.system = system; }
            public bool enabled { get => system.emissionOn; set => system.emissionOn = value; }
        }
    }

    public class Material : Object
    {
        public Vector2 mainTextureOffset { get; set; }
    }

    public class Renderer : Component
    {
        Material own;
        public Material material { get => own ?? (own = new Material()); set => own = value; }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Returns the first active Camera found, with no tag or enabled check. Unity returns the
        /// first enabled camera tagged "MainCamera".
        /// </summary>
        public static Camera main => Object.FindObjectOfType<Camera>();
    }

    public class Collider : Component { }
}
