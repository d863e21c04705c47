// Stand-in for the engine's services (UnityEngine): input, logging, application, screen, rendering
// no-ops, animator trigger events and scene management. Setters marked "host" are how the host
// program feeds the engine what a device would.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly Dictionary<string, float> axes = new();
        private static readonly HashSet<string> held = new(), down = new(), pressedOnce = new();
        private static string[] joysticks = Array.Empty<string>();

        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
        public static bool GetButton(string buttonName) => held.Contains(buttonName);
        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
        /// <summary>The mouse's buttons are the buttons "Mouse 0", "Mouse 1"...</summary>
        public static bool GetMouseButton(int button) => held.Contains($"Mouse {button}");
        public static string[] GetJoystickNames() => joysticks.ToArray();

        // host
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
        public static void SetJoystickNames(params string[] names) => joysticks = names;

        /// <summary>host: the button goes down and stays held until released.</summary>
        public static void HoldButton(string buttonName) { if (held.Add(buttonName)) down.Add(buttonName); }
        public static void ReleaseButton(string buttonName) => held.Remove(buttonName);

        /// <summary>host: the button goes down for one frame.</summary>
        public static void PressButton(string buttonName)
        {
            HoldButton(buttonName);
            pressedOnce.Add(buttonName);
        }

        internal static void EndFrame()
        {
            down.Clear();
            held.ExceptWith(pressedOnce);
            pressedOnce.Clear();
        }

        internal static void Reset()
        {
            axes.Clear(); held.Clear(); down.Clear(); pressedOnce.Clear();
            joysticks = Array.Empty<string>();
        }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        public static void Log(object message, Object context = null) => Write(message, LogType.Log);
        public static void LogWarning(object message, Object context = null) => Write(message, LogType.Warning);
        public static void LogError(object message, Object context = null) => Write(message, LogType.Error);
        public static void LogException(Exception exception) => Write(exception, LogType.Exception);

        private static void Write(object message, LogType type)
        {
            var text = message?.ToString();
            Console.WriteLine(type == LogType.Log ? text : $"{type}: {text}");
            Application.RaiseLog(text, type);
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void RaiseLog(string text, LogType type) => logMessageReceived?.Invoke(text, "", type);

        /// <summary>host: set once the game asked to quit.</summary>
        public static bool QuitRequested { get; set; }
        public static void Quit() => QuitRequested = true;
    }

    public enum FullScreenMode { ExclusiveFullScreen, FullScreenWindow, MaximizedWindow, Windowed }

    public struct Resolution
    {
        public int width, height;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static FullScreenMode fullScreenMode { get; set; } = FullScreenMode.ExclusiveFullScreen;
        public static Resolution currentResolution => new() { width = width, height = height };

        public static void SetResolution(int width, int height, FullScreenMode fullscreenMode)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreenMode = fullscreenMode;
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, float> floats = new();
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.GetValueOrDefault(name);
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
    }

    public class MeshRenderer : Renderer { }

    public class Camera : Behaviour { }

    public class RenderTexture : Object { }

    /// <summary>Draws nothing: there is no renderer.</summary>
    public static class Graphics
    {
        public static void Blit(RenderTexture source, RenderTexture dest, Material mat) { }
    }

    /// <summary>Draws nothing: there is no editor view.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    /// <summary>Plays no clips: a trigger sends the end event of its clip after the clip's length.</summary>
    public class Animator : Behaviour
    {
        /// <summary>host: for each trigger, the clip's length and the method its end event calls.</summary>
        public List<(string trigger, float length, string endEvent)> clips = new();
        private readonly List<(string endEvent, float at)> playing = new();

        public static int StringToHash(string name) => name.GetHashCode();

        public void SetTrigger(int id)
        {
            foreach (var clip in clips.Where(c => StringToHash(c.trigger) == id)) playing.Add((clip.endEvent, Time.time + clip.length));
        }

        private void Update()
        {
            foreach (var clip in playing.Where(p => p.at <= Time.time).ToArray())
            {
                playing.Remove(clip);
                SendMessage(clip.endEvent);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public Scene(string name) { this.name = name; }
        public string name { get; }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static Scene GetActiveScene() => new(Engine.activeScene);

        /// <summary>Loads at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);

        internal static void RaiseSceneLoaded(Scene scene) => sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
        internal static void Reset() => sceneLoaded = null;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() { foreach (var listener in listeners.ToArray()) listener(); }
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName) { }
    }
}
