// Stand-in for the engine's services: time, input, screen, log, camera, renderer, GUI and speaker.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public const float deltaTime = 1f / 60f;
        public const float fixedDeltaTime = 1f / 60f;
    }

    public enum KeyCode { A, D, E, M, S, W, Space, Period, Escape }

    // The host feeds the keys held this frame, those first pressed in it and the mouse's move.
    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        internal static float mouseX, mouseY;

        static float Pair(KeyCode minus, KeyCode plus) => (held.Contains(plus) ? 1f : 0f) - (held.Contains(minus) ? 1f : 0f);

        public static float GetAxis(string axisName)
        {
            switch (axisName)
            {
                case "Horizontal": return Pair(KeyCode.A, KeyCode.D);
                case "Vertical": return Pair(KeyCode.S, KeyCode.W);
                case "Mouse X": return mouseX;
                case "Mouse Y": return mouseY;
                default: throw new ArgumentException("Input axis " + axisName + " is not set up");
            }
        }

        public static bool GetButton(string buttonName) => buttonName == "Jump" && held.Contains(KeyCode.Space);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
        public static bool lockCursor { get; set; }
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
    }

    public static class Application
    {
        public static void Quit() => Host.quit = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        // Pauses the editor; there is none here.
        public static void Break() { }
    }

    public class Camera : Behaviour
    {
        public int cullingMask = -1;

        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");

        // Only the screen's centre is asked for: the ray runs along the camera's forward.
        public Ray ScreenPointToRay(Vector3 position) => new Ray(transform.position, transform.forward);
    }

    public class Material : Object { }

    public class MeshRenderer : Component
    {
        public Material material;
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public static class GUI
    {
        public static void DrawTexture(Rect position, Texture image) =>
            Host.drawn.Add($"{image.name} at {position.x},{position.y} size {position.width}x{position.height}");
    }

    public class AudioClip : Object
    {
        public float length;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioListener : Behaviour { }

    // Play and Stop print a line; the clip counts as playing until its length has run.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f, time, spatialBlend = 1f;
        float startedAt = float.NegativeInfinity;

        public bool isPlaying => clip != null && Host.clock - startedAt < clip.length;

        public void Play()
        {
            startedAt = Host.clock - time;
            Console.WriteLine($"[sound] {name} plays {clip?.name ?? "nothing"}");
        }

        public void Stop()
        {
            if (isPlaying) Console.WriteLine($"[sound] {name} stops {clip.name}");
            startedAt = float.NegativeInfinity;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Host.loading = Host.scenes[sceneBuildIndex].name;
        public static void LoadScene(string sceneName) => Host.loading = sceneName;
        public static Scene GetActiveScene() => new Scene { name = Host.scene };
    }
}
