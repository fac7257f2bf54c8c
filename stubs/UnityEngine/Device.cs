// Stand-in for the Unity engine: camera, input, application, saved settings, log, sound,
// lights, renderers, animations and the asset types the scripts hold.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    // One fixed screen, origin bottom left, seen through an orthographic projection.
    public class Camera : Behaviour
    {
        /// <summary>
        /// The screen is fixed at 1280 by 720 and the view is always orthographic, 10 world units
        /// tall, with no projection settings; Unity uses the real screen and the camera's own
        /// projection.
        /// </summary>
        public const int ScreenWidth = 1280, ScreenHeight = 720;
        const float UnitsPerPixel = 10f / ScreenHeight;

        public int pixelWidth { get { return ScreenWidth; } }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            return transform.position + transform.rotation * new Vector3((p.x - ScreenWidth / 2f) * UnitsPerPixel, (p.y - ScreenHeight / 2f) * UnitsPerPixel, p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (w - transform.position);
            return new Vector3(v.x / UnitsPerPixel + ScreenWidth / 2f, v.y / UnitsPerPixel + ScreenHeight / 2f, v.z);
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), transform.rotation * Vector3.forward);
        }
    }

    public enum KeyCode
    {
        Escape = 27
    }

    public static class Input
    {
        static bool held, wasHeld;
        static HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; private set; }

        /// <summary>
        /// Only button 0 is ever reported, from the host's touch; Unity reports the other mouse
        /// buttons too.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && held && !wasHeld; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !held && wasHeld; }
        public static bool GetKey(KeyCode key) { return keys.Contains(key); }

        /// <summary>The host's touch for the coming frames: held or not, and where.</summary>
        public static void SetTouch(bool down, Vector3 position)
        {
            held = down;
            mousePosition = position;
        }

        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
            {
                keys.Add(key);
            }
            else
            {
                keys.Remove(key);
            }
        }

        internal static void EndFrame()
        {
            wasHeld = held;
        }

        internal static void Reset()
        {
            held = wasHeld = false;
            mousePosition = Vector3.zero;
            keys.Clear();
        }
    }

    public enum SystemLanguage
    {
        Chinese = 6,
        English = 10,
        Japanese = 22,
        ChineseSimplified = 40,
        ChineseTraditional = 41
    }

    public static class Application
    {
        /// <summary>
        /// Nothing here reads this, so frame length stays fixed whatever it holds, unlike Unity,
        /// which paces frames by it.
        /// </summary>
        public static int targetFrameRate = -1;

        // The folder named by PERSISTENT_DATA_PATH, else one under the home folder.
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "isometric-block");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static SystemLanguage systemLanguage
        {
            get
            {
                string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
                if (lang.StartsWith("ja"))
                {
                    return SystemLanguage.Japanese;
                }
                if (lang.StartsWith("zh_CN"))
                {
                    return SystemLanguage.ChineseSimplified;
                }
                if (lang.StartsWith("zh_TW"))
                {
                    return SystemLanguage.ChineseTraditional;
                }
                return lang.StartsWith("zh") ? SystemLanguage.Chinese : SystemLanguage.English;
            }
        }
    }

    // Kept in a file under persistentDataPath, written on every change.
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;
        static string loadedFrom;

        static string file
        {
            get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); }
        }

        static Dictionary<string, int> Values()
        {
            if (values == null || loadedFrom != file)
            {
                loadedFrom = file;
                values = new Dictionary<string, int>();
                if (File.Exists(loadedFrom))
                {
                    foreach (string line in File.ReadAllLines(loadedFrom))
                    {
                        int eq = line.LastIndexOf('=');
                        if (eq > 0 && int.TryParse(line.Substring(eq + 1), out int v))
                        {
                            values[line.Substring(0, eq)] = v;
                        }
                    }
                }
            }
            return values;
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Values().TryGetValue(key, out int v) ? v : defaultValue;
        }

        /// <summary>
        /// Rewrites the whole file on every call, where Unity keeps changes in memory until
        /// PlayerPrefs.Save or quit.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Values()[key] = value;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, int> pair in values)
            {
                lines.Add(pair.Key + "=" + pair.Value);
            }
            File.WriteAllLines(loadedFrom, lines);
        }

        internal static void Reset()
        {
            values = null;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine("warning: " + message);
        }

        internal static void LogError(object message)
        {
            Console.Error.WriteLine("error: " + message);
        }
    }

    public class Font : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
    }

    public class AudioClip : Object
    {
    }

    // The sound device: prints each clip it plays, nothing while muted.
    public class AudioSource : Behaviour
    {
        public bool mute;

        public void PlayOneShot(AudioClip clip)
        {
            if (!mute)
            {
                Console.WriteLine("sound: " + clip.name);
            }
        }
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public Material material;
    }

    // No renderer: an animation prints its name when played.
    public class Animation : Behaviour
    {
        /// <summary>
        /// Plays nothing and only prints; Unity's Animation.Play returns a bool and runs the
        /// default clip.
        /// </summary>
        public void Play()
        {
            Console.WriteLine("animation: " + name);
        }
    }
}
