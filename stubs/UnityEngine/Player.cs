// Stand-in for the rest of the Unity player API the scripts touch (UnityEngine): Time, Application,
// Screen, Cursor, QualitySettings, Debug, Resources, textures and sprites (blank placeholders, a real
// PNG encoder through BigGustave), renderers, and audio sources whose plays the screen stand-in prints.
using System;
using System.IO;
using BigGustave;
using UnityStub;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        /// <summary>One frame at the target rate, scaled: timeScale / targetFrameRate.</summary>
        public static float deltaTime => timeScale / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static string dataPath = Directory.GetCurrentDirectory();
        public static string persistentDataPath = Directory.GetCurrentDirectory();

        /// <summary>Ends the run after this frame.</summary>
        public static void Quit() => Engine.QuitRequested = true;
    }

    public static class QualitySettings
    {
        public static int vSyncCount;
    }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Print("log " + message);
        public static void LogError(object message) => Engine.Print("error " + message);
    }

    public static class Resources
    {
        /// <summary>What the start program registered under the path, or null, as Unity answers for a
        /// missing asset.</summary>
        public static Object Load(string path) => Engine.Resources.TryGetValue(path, out Object o) ? o : null;
        public static T Load<T>(string path) where T : Object => Load(path) as T;
    }

    public enum TextureFormat { RGB24, RGBA32 }

    public class Texture2D : Object
    {
        public readonly int width;
        public readonly int height;
        byte[] rgb;

        public Texture2D(int width, int height, TextureFormat format = TextureFormat.RGBA32, bool mipChain = true)
        {
            this.width = width;
            this.height = height;
            rgb = new byte[width * height * 3];
        }

        /// <summary>Copies the screen into the texture. No renderer runs here, so the screen is blank
        /// (black). As in Unity, the screen can only be read once the frame is drawn.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            if (Engine.drawn) Array.Clear(rgb);
            else Debug.LogError("ReadPixels was called to read pixels from system frame buffer, while not inside drawing frame.");
        }

        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            var builder = PngBuilder.Create(width, height, false);
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    int i = (y * width + x) * 3;
                    builder.SetPixel(rgb[i], rgb[i + 1], rgb[i + 2], x, height - 1 - y);
                }
            return builder.Save();
        }
    }

    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { name = texture.name };
    }

    public class Material
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public Material material = new Material();

        internal override void Cloned() => material = new Material { color = material.color };
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Engine.Print("sound " + gameObject.name + ": " + (clip != null ? clip.name : "(no clip)") + (loop ? " (loop)" : ""));
        }

        public void Stop() => isPlaying = false;
    }
}
