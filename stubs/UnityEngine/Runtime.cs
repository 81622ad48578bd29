// Stand-in for the engine's runtime services (Time, Input, Debug, Application, Screen, JsonUtility,
// coroutine waits, scene loading, Animator, AnimationCurve, assets) and UnityEditor.EditorApplication: not the engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        internal static double scaledTime, unscaledTime;
        internal static float frameDelta;
        public static float timeScale = 1;
        /// <summary>The frame's time multiplied by timeScale.</summary>
        public static float deltaTime => frameDelta * timeScale;
        public static float time => (float)scaledTime;
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> pressedSinceFrame = new HashSet<KeyCode>(), releasedSinceFrame = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => held.Contains(key);
        /// <summary>True during the one frame after the press.</summary>
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        /// <summary>True during the one frame after the release.</summary>
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool anyKey => held.Count > 0;
        public static bool anyKeyDown => down.Count > 0;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }

    public static class Application
    {
        /// <summary>Where play data is kept; the host or a test may point it elsewhere before anything reads it.</summary>
        public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Dalvavex");
    }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);

        /// <summary>Malformed text throws ArgumentException.</summary>
        public static T FromJson<T>(string json)
        {
            try
            {
                return JsonSerializer.Deserialize<T>(json, options);
            }
            catch (JsonException e)
            {
                throw new ArgumentException(e.Message, e);
            }
        }
    }

    public class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly System.Collections.IEnumerator routine;
        internal object waitingFor;
        internal double resumeAt;
        internal int lastFrame;
        internal bool finished;
        internal Coroutine(MonoBehaviour owner, System.Collections.IEnumerator routine) { this.owner = owner; this.routine = routine; }
    }

    /// <summary>Waits scaled time, so it never ends while timeScale is 0.</summary>
    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation
    {
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        internal readonly List<string> triggers = new List<string>();
        public void SetFloat(string parameter, float value) => floats[parameter] = value;
        public float GetFloat(string parameter) => floats.TryGetValue(parameter, out float v) ? v : 0;
        public void SetTrigger(string parameter) => triggers.Add(parameter);
    }

    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve() : this(new Keyframe[0]) { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        /// <summary>Linear between keys, held flat before the first and after the last.</summary>
        public float Evaluate(float time)
        {
            if (keys.Length == 0) return 0;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                {
                    Keyframe a = keys[i - 1], b = keys[i];
                    return a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
                }
            }
            return keys[keys.Length - 1].value;
        }
    }

    public class Camera : Behaviour { }

    public class Texture2D : Object { }

    /// <summary>Art is not part of the stand-in: a sprite is a named placeholder.</summary>
    public class Sprite : Object { }

    public enum CursorMode { Auto = 0, ForceSoftware = 1 }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Progress rises over a few frames; then the old scene is destroyed and the new one built and woken.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName) => EngineHost.LoadSceneAsync(sceneName);
    }
}

namespace UnityEditor
{
    public static class EditorApplication
    {
        /// <summary>Set to false to end the host's loop.</summary>
        public static bool isPlaying = true;
    }
}
