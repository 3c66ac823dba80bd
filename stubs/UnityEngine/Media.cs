// Stand-in for the Unity engine's assets and media components: sprites, textures (PNG through
// StbImageWriteSharp and StbImageSharp), cameras (Render fills the target with the background
// colour: there is no renderer), audio and animation state (no sound device), Resources and
// PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    public enum TextureFormat
    {
        RGBA32,
        RGB24,
    }

    public class Texture : Object
    {
        internal byte[] pixels = new byte[0];

        public int width { get; protected set; }
        public int height { get; protected set; }

        protected void Resize(int w, int h)
        {
            width = w;
            height = h;
            pixels = new byte[w * h * 4];
        }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { Resize(width, height); }
        /// <summary>
        /// format and mipChain are ignored, so pixels always hold four bytes each, even for RGB24,
        /// which in Unity has no alpha byte.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

        /// <summary>Copies the source area of RenderTexture.active to x, y, clipped to both.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture from = RenderTexture.active;
            for (int j = 0; j < (int)source.height; ++j)
            {
                for (int i = 0; i < (int)source.width; ++i)
                {
                    int sx = (int)source.x + i, sy = (int)source.y + j, dx = destX + i, dy = destY + j;
                    if (sx < 0 || sy < 0 || sx >= from.width || sy >= from.height || dx < 0 || dy < 0 || dx >= width || dy >= height) continue;
                    Array.Copy(from.pixels, (sy * from.width + sx) * 4, pixels, (dy * width + dx) * 4, 4);
                }
            }
        }

        public byte[] EncodeToPNG()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                new ImageWriter().WritePng(pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
                return stream.ToArray();
            }
        }

        public bool LoadImage(byte[] data)
        {
            try
            {
                ImageResult image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
                width = image.Width;
                height = image.Height;
                pixels = image.Data;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;

        /// <summary>
        /// depth is ignored here, while Unity gives the texture a depth buffer of that many bits
        /// when it is not zero.
        /// </summary>
        public RenderTexture(int width, int height, int depth) { Resize(width, height); }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public float pixelsPerUnit { get; private set; }

        /// <summary>Size in world units, at 100 pixels a unit.</summary>
        public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0)); } }

        /// <summary>
        /// pivot is ignored, so bounds stay centred on the origin, whereas in Unity the pivot moves
        /// the bounds' centre.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, pixelsPerUnit = 100f, name = texture.name };
        }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public bool flipX;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public Rect rect = new Rect(0, 0, 1, 1);
        public Color backgroundColor = Color.black;
        public RenderTexture targetTexture;

        /// <summary>Fills the camera's viewport on its target with the background colour.</summary>
        public void Render()
        {
            if (null == targetTexture) return;
            byte[] colour = { (byte)(backgroundColor.r * 255), (byte)(backgroundColor.g * 255), (byte)(backgroundColor.b * 255), (byte)(backgroundColor.a * 255) };
            int w = targetTexture.width;
            for (int y = (int)(rect.y * targetTexture.height); y < Math.Min(targetTexture.height, (int)((rect.y + rect.height) * targetTexture.height)); ++y)
            {
                for (int x = (int)(rect.x * w); x < Math.Min(w, (int)((rect.x + rect.width) * w)); ++x)
                {
                    Array.Copy(colour, 0, targetTexture.pixels, (y * w + x) * 4, 4);
                }
            }
        }

        /// <summary>Screen pixels to world space for an orthographic camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 point)
        {
            float w = Screen.width * rect.width, h = Screen.height * rect.height;
            float nx = (point.x - rect.x * Screen.width) / w * 2 - 1;
            float ny = (point.y - rect.y * Screen.height) / h * 2 - 1;
            Vector3 camera = transform.position;
            return new Vector3(camera.x + nx * orthographicSize * w / h, camera.y + ny * orthographicSize, camera.z + point.z);
        }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    /// <summary>Playback state only: what plays, and whether it plays or is paused.</summary>
    public class AudioSource : Behaviour
    {
        private bool _playing;

        public AudioClip clip;
        public bool loop;
        public float volume = 1f;

        public AudioClip lastOneShot { get; private set; }
        public bool paused { get; private set; }
        public bool isPlaying { get { return _playing && false == paused; } }

        public void Play() { _playing = true; paused = false; }
        public void Stop() { _playing = false; paused = false; }
        public void Pause() { paused = true; }
        public void UnPause() { paused = false; }
        public void PlayOneShot(AudioClip clip) { lastOneShot = clip; _playing = true; }

        private void OnDisable() { Stop(); }
    }

    public class Animator : Behaviour
    {
        public string lastTrigger { get; private set; }

        /// <summary>
        /// Only the name is kept and no state machine runs, so unlike Unity's Animator a trigger
        /// changes nothing on the object.
        /// </summary>
        public void SetTrigger(string name) { lastTrigger = name; }
    }

    public class AnimationClip : Object
    {
        public float length = 1f;

        /// <summary>Puts the object in the clip's pose at that time; the stand-in's clips animate nothing.</summary>
        public void SampleAnimation(GameObject go, float time) { }
    }

    /// <summary>Play makes isPlaying true for the clip's length of scaled time.</summary>
    public class Animation : Behaviour
    {
        private float _end = -1f;

        public AnimationClip clip;

        public bool isPlaying { get { return Time.time < _end; } }

        /// <summary>
        /// With no clip set this throws, where Unity returns false; isPlaying also turns false
        /// after one clip length even for a looping clip, which Unity keeps playing.
        /// </summary>
        public bool Play()
        {
            _end = Time.time + clip.length;
            return true;
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

        /// <summary>The host registers the scene's prefabs under their Resources paths.</summary>
        public static void Register(string path, Object asset) { registered[path] = asset; }

        /// <summary>A registered asset, else Resources/path.png as a texture or sprite, or .wav as a clip.</summary>
        public static T Load<T>(string path) where T : Object
        {
            Object asset;
            if (registered.TryGetValue(path, out asset))
            {
                return asset as T;
            }

            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (typeof(AudioClip) == typeof(T) && File.Exists(file + ".wav"))
            {
                return new AudioClip { name = Path.GetFileName(path), length = WavLength(File.ReadAllBytes(file + ".wav")) } as T;
            }
            if ((typeof(Texture2D) == typeof(T) || typeof(Sprite) == typeof(T)) && File.Exists(file + ".png"))
            {
                Texture2D texture = new Texture2D(1, 1) { name = Path.GetFileName(path) };
                texture.LoadImage(File.ReadAllBytes(file + ".png"));
                return (typeof(Sprite) == typeof(T) ? Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f)) : (Object)texture) as T;
            }
            return null;
        }

        /// <summary>Seconds of sound: the data chunk's size over the format's bytes a second.</summary>
        private static float WavLength(byte[] wav)
        {
            int byteRate = 0, dataSize = 0;
            for (int pos = 12; pos + 8 <= wav.Length; pos += 8 + BitConverter.ToInt32(wav, pos + 4))
            {
                string id = System.Text.Encoding.ASCII.GetString(wav, pos, 4);
                if ("fmt " == id) byteRate = BitConverter.ToInt32(wav, pos + 16);
                if ("data" == id) dataSize = BitConverter.ToInt32(wav, pos + 4);
            }
            return 0 == byteRate ? 0 : dataSize / (float)byteRate;
        }
    }

    /// <summary>Saved ints, kept in a file under Application.persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, int> prefs;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        private static Dictionary<string, int> Prefs
        {
            get
            {
                if (null == prefs)
                {
                    prefs = File.Exists(FilePath)
                        ? File.ReadAllLines(FilePath).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
                        : new Dictionary<string, int>();
                }
                return prefs;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return Prefs.TryGetValue(key, out value) ? value : defaultValue;
        }

        /// <summary>
        /// Only the cached dictionary changes and nothing reaches the file until Save, while Unity
        /// also writes its prefs to disk when the application quits.
        /// </summary>
        public static void SetInt(string key, int value) { Prefs[key] = value; }

        public static void Save() { File.WriteAllLines(FilePath, Prefs.Select(p => p.Key + "=" + p.Value)); }
    }
}
