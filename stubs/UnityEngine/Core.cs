// Stand-in for the Unity engine (absent here): values, assets, screen, logging and input. Values compute
// for real; drawing and sound do nothing. Not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r; this.g = g; this.b = b; this.a = a;
        }

        public Color(float r, float g, float b) : this(r, g, b, 1f) { }

        public static Color black { get { return new Color(0, 0, 0, 1); } }
        public static Color clear { get { return new Color(0, 0, 0, 0); } }
        public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1); } }
        public static Color grey { get { return gray; } }
        public static Color green { get { return new Color(0, 1, 0, 1); } }
        public static Color red { get { return new Color(1, 0, 0, 1); } }
        public static Color white { get { return new Color(1, 1, 1, 1); } }

        public float this[int index]
        {
            get
            {
                switch (index)
                {
                    case 0: return r;
                    case 1: return g;
                    case 2: return b;
                    case 3: return a;
                    default: throw new IndexOutOfRangeException("Invalid Color index(" + index + ")!");
                }
            }
            set
            {
                switch (index)
                {
                    case 0: r = value; break;
                    case 1: g = value; break;
                    case 2: b = value; break;
                    case 3: a = value; break;
                    default: throw new IndexOutOfRangeException("Invalid Color index(" + index + ")!");
                }
            }
        }

        public override string ToString()
        {
            return "RGBA(" + r.ToString("F3") + ", " + g.ToString("F3") + ", " + b.ToString("F3") + ", " + a.ToString("F3") + ")";
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x; this.y = y;
        }

        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x; this.y = y; this.z = z;
        }

        public Vector3(float x, float y) : this(x, y, 0) { }

        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x; this.y = y; this.width = width; this.height = height;
        }
    }

    public struct Bounds
    {
        public Vector3 size;
    }

    /// <summary>Declared for the game's aliases; the game draws its randomness from Eleven.random.</summary>
    public static class Random
    {
    }

    public static class Debug
    {
        /// <summary>
        /// Writes to standard output, unlike Unity, which sends the message to its console and log
        /// file.
        /// </summary>
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogException(Exception e) { Console.Error.WriteLine(e); }
    }

    public static class Application
    {
        /// <summary>
        /// Always false here; Unity returns true when running inside the editor.
        /// </summary>
        public static bool isEditor { get { return false; } }

        /// <summary>The folder for saves and options: the setting UNITY_PERSISTENT_DATA_PATH, else a folder in the user's home.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "unity-game");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static bool quitRequested;

        /// <summary>
        /// Only raises quitRequested for the host to read; Unity's Quit ends the player.
        /// </summary>
        public static void Quit() { quitRequested = true; }
    }

    public enum FullScreenMode { ExclusiveFullScreen, FullScreenWindow, MaximizedWindow, Windowed }

    public struct Resolution
    {
        public int width, height;
    }

    public static class Screen
    {
        /// <summary>
        /// Starts at a fixed 1920 by 1080 whatever the display, where Unity reports the real window
        /// size.
        /// </summary>
        private static int w = 1920, h = 1080;
        public static int width { get { return w; } }
        public static int height { get { return h; } }
        public static FullScreenMode fullScreenMode = FullScreenMode.FullScreenWindow;

        public static Resolution currentResolution { get { return new Resolution { width = w, height = h }; } }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // Takes effect at once, unlike Unity, where the switch happens only after the current
            // frame finishes.
            w = width;
            h = height;
            fullScreenMode = fullscreen ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed;
        }
    }

    public sealed class Camera : Behaviour
    {
        public static Camera main;
        /// <summary>
        /// A fixed 16:9 unless set; Unity derives the aspect from the screen or target size until a
        /// script sets it.
        /// </summary>
        public float aspect = 16f / 9f;
        public float orthographicSize = 5;
        public Rect rect = new Rect(0, 0, 1, 1);
    }

    public sealed class GL
    {
        /// <summary>
        /// Empty body: nothing is cleared, unlike Unity, which clears the active render target.
        /// </summary>
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
    }

    public class Texture2D : Object
    {
        public int width, height;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;

        public Bounds bounds { get { return new Bounds { size = new Vector3(rect.width / 100f, rect.height / 100f, 0) }; } }

        /// <summary>
        /// The pivot is ignored and not stored, unlike Unity, which keeps it in Sprite.pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect };
        }
    }

    public class Renderer : Component { }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public sealed class AudioClip : Object
    {
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            // Length, channels, frequency and stream are ignored, so the clip holds only its name,
            // where Unity's clip holds sample data of that shape.
            return new AudioClip { name = name };
        }
    }

    /// <summary>Plays nothing: sound is absent.</summary>
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void Play() { }
        public void PlayOneShot(AudioClip clip) { }
    }

    public sealed class Font : Object { }

    public enum EventType { KeyDown, KeyUp, MouseDown, MouseUp }

    /// <summary>The event that OnGUI handles this frame, set by the host.</summary>
    public sealed class Event
    {
        public static Event current;
        public EventType type;
        public KeyCode keyCode;

        public bool isKey { get { return type == EventType.KeyDown || type == EventType.KeyUp; } }
    }

    /// <summary>Keys, mouse buttons and the pointer, set by the host for one frame.</summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static readonly HashSet<int> buttonsDown = new HashSet<int>();

        public static Vector3 mousePosition;

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return buttonsDown.Contains(button); }

        public static void pressKey(KeyCode key) { keysDown.Add(key); }
        public static void pressMouseButton(int button) { buttonsDown.Add(button); }

        internal static void clearFrame()
        {
            keysDown.Clear();
            buttonsDown.Clear();
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        BackQuote = 96
    }
}

namespace UnityEngine.SceneManagement { internal static class NamespacePlaceholder { } }
namespace UnityEngine.Networking { internal static class NamespacePlaceholder { } }
namespace UnityEngine.Audio { internal static class NamespacePlaceholder { } }
namespace UnityEngine.Rendering { internal static class NamespacePlaceholder { } }
namespace UnityEngine.UI.Extensions { internal static class NamespacePlaceholder { } }
