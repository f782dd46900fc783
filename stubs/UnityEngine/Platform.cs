// Stand-in for the engine's platform services (Application, Time, Screen, Debug, JsonUtility, Resources)
// and its plain device and renderer parts, written for this project from the scripts' calls.
using System;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform { LinuxPlayer, WindowsPlayer, OSXPlayer, Android }

    public static class Application
    {
        /// <summary>The folder named by PERSISTENT_DATA_PATH, else one under the user's home; made when missing.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".card-pack-opener");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

        public static RuntimePlatform platform
        {
            get { return OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer; }
        }

        public static void OpenURL(string url) { Console.WriteLine("[open] " + url); }
    }

    public static class Time
    {
        public static float time { get { return (float)Engine.time; } }
        public static float deltaTime { get { return Engine.FrameTime; } }
        public static float smoothDeltaTime { get { return Engine.FrameTime; } }
    }

    /// <summary>A plain desktop screen.</summary>
    public static class Screen
    {
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
        public static float dpi { get { return 96f; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
    }

    public static class Resources
    {
        /// <summary>Loads a picture from Resources beside the build, by name without its ending.</summary>
        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
            if (!File.Exists(file)) return null;
            Texture2D texture = new Texture2D(File.ReadAllBytes(file));
            texture.name = path;
            return texture;
        }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public enum TextureFormat { DXT1 }

    /// <summary>Holds a picture's bytes; its size is read from the PNG header.</summary>
    public class Texture2D : Texture
    {
        byte[] png = Array.Empty<byte>();

        public Texture2D(int width, int height, TextureFormat format, bool mipChain) { this.width = width; this.height = height; }
        internal Texture2D(byte[] bytes) { Load(bytes); }

        internal void Load(byte[] bytes)
        {
            png = bytes;
            if (IsPng(bytes))
            {
                width = bytes[16] << 24 | bytes[17] << 16 | bytes[18] << 8 | bytes[19];
                height = bytes[20] << 24 | bytes[21] << 16 | bytes[22] << 8 | bytes[23];
            }
        }

        /// <summary>Takes PNG or JPG bytes and gives true; anything else leaves the texture as it was.</summary>
        public bool LoadImage(byte[] data)
        {
            bool image = IsPng(data) || data.Length >= 3 && data[0] == 0xFF && data[1] == 0xD8;
            if (image) Load(data);
            return image;
        }

        public byte[] EncodeToPNG() { return png; }

        static bool IsPng(byte[] bytes) { return bytes.Length >= 24 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G'; }
    }

    /// <summary>A plain renderer stand-in: its materials and their draw order.</summary>
    public class Renderer : Component
    {
        public Material[] materials = { new Material() };
    }

    public class Material : Object
    {
        public int renderQueue = 3000;
    }

    public class BoxCollider : Behaviour
    {
    }

    /// <summary>A plain particle system that draws nothing; it keeps its start colours.</summary>
    public class ParticleSystem : Component
    {
        MinMaxGradient startColor;

        public void Play() { }
        public void Stop() { }
        public MainModule main { get { return new MainModule(this); } }

        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public MinMaxGradient startColor { get { return system.startColor; } set { system.startColor = value; } }
        }

        public struct MinMaxGradient
        {
            readonly Color min, max;
            public MinMaxGradient(Color min, Color max) { this.min = min; this.max = max; }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }

    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
    }
}

namespace UnityEngine.UI
{
    /// <summary>The engine's UI namespace, which two scripts name but none of whose types they use.</summary>
    internal static class Namespace { }
}
