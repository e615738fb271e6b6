// Stand-in for the rest of the UnityEngine members the game calls: Time, Input, Camera, Debug,
// Application, renderers, Animator, Canvas, audio, and art types that load as blank placeholders.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime = Engine.FrameTime;
        public static float time;
        public static float timeScale = 1;
        public static int frameCount;
        /// <summary>Game time: the stand-in runs on a fixed step, so real time is frame time.</summary>
        public static float realtimeSinceStartup { get { return time; } }
        public static float unscaledDeltaTime { get { return Engine.FrameTime; } }
    }

    /// <summary>A tap sets the mouse position and holds the button down for the next frame.</summary>
    public static class Input
    {
        static bool pending, down;
        public static Vector3 mousePosition;
        internal static void Press(Vector3 at) { mousePosition = at; pending = true; }
        internal static void BeginFrame() { down = pending; pending = false; }
        internal static void EndFrame() { down = false; }
        internal static void Clear() { pending = down = false; mousePosition = Vector3.zero; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && down; }
        public static bool GetMouseButton(int button) { return button == 0 && down; }
    }

    /// <summary>Maps screen to world 1:1.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public static Camera main { get { return Object.FindObjectOfType<Camera>(); } }
        public Vector3 ScreenToWorldPoint(Vector3 p) { return p; }
        public Vector3 WorldToScreenPoint(Vector3 p) { return p; }
    }

    /// <summary>Writes the log through Out (standard output unless a host changes it).</summary>
    public static class Debug
    {
        public static Action<string> Out = Console.WriteLine;
        public static void Log(object message) { Out(message == null ? "Null" : message.ToString()); }
        public static void LogWarning(object message) { Out("Warning: " + message); }
        public static void LogError(object message) { Out("Error: " + message); }
        public static void LogException(Exception e) { Out("Exception: " + e); }
    }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer, WindowsPlayer }

    public static class Application
    {
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static bool isPlaying { get { return true; } }
        /// <summary>The data folder: the FISHTANK_DATA environment variable, else FishTank in the user's data folder.</summary>
        public static string persistentDataPath
        {
            get
            {
                return Environment.GetEnvironmentVariable("FISHTANK_DATA")
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "FishTank");
            }
        }
        public static void Quit() { Engine.QuitRequested = true; }
    }

    public class Renderer : Component
    {
        public int sortingOrder;
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
        public bool flipY;
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime;
    }

    /// <summary>Keeps its parameters; the current state is one second long and starts when a parameter changes.</summary>
    public class Animator : Behaviour
    {
        readonly System.Collections.Generic.Dictionary<string, bool> bools = new System.Collections.Generic.Dictionary<string, bool>();
        float stateStart;
        public void SetBool(string name, bool value)
        {
            bool old;
            if (!bools.TryGetValue(name, out old) || old != value) stateStart = Time.time;
            bools[name] = value;
        }
        public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }
        public void SetTrigger(string name) { stateStart = Time.time; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
        {
            return new AnimatorStateInfo { normalizedTime = Time.time - stateStart };
        }
    }

    public class Animation : Behaviour { }
    public class ParticleSystem : Component { }

    public class Canvas : Behaviour
    {
        public int sortingOrder;
        public bool overrideSorting;
    }

    public class AudioClip : Object { }
    public class AudioListener : Behaviour { }

    /// <summary>Plays nothing: it records what it was told to play.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public bool mute;
        public bool playOnAwake;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float volumeScale) { }
    }

    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Sprite : Object { }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; private set; }
        public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(text); } }
    }

    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public struct CharacterInfo
    {
        public int advance;
    }

    /// <summary>Placeholder font: a wide (CJK) character advances the full size, others half.</summary>
    public class Font : Object
    {
        public void RequestCharactersInTexture(string characters, int size, FontStyle style) { }
        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size)
        {
            info = new CharacterInfo { advance = ch > 0x2E80 ? size : size / 2 };
            return true;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class)]
    public class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public RequireComponent(Type t) { } }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>The game has one scene; loading is not used.</summary>
    public static class SceneManager { }
}

namespace UnityEngine.Networking
{
    /// <summary>Not used by the game; the namespace is imported.</summary>
    public class UnityWebRequest { }
}

namespace UnityEngine.Rendering
{
    [Flags]
    public enum ColorWriteMask { Alpha = 1, Blue = 2, Green = 4, Red = 8, All = 15 }
}

namespace UnityEngine.Scripting
{
    public class PreserveAttribute : Attribute { }
}
