// Stand-in for the Unity engine's camera, screen, input, log, player prefs, resources and drawing
// types (not the engine): the host sets the screen and the mouse between frames; drawing only
// holds its values.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        public static Camera main
        {
            get { return Engine.all.OfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera" && c.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Assumes an orthographic camera that is not rotated, whereas Unity applies the camera's
        /// full projection and rotation.
        /// </summary>
        public Vector3 ViewportToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(c.x + (p.x - 0.5f) * 2 * orthographicSize * aspect, c.y + (p.y - 0.5f) * 2 * orthographicSize, c.z + p.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            return ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, p.z));
        }
    }

    public static class Screen
    {
        public static int width = 1080, height = 1920;
        /// <summary>
        /// Ignores fullscreen and resizes at once, whereas Unity applies a resolution change only
        /// when the current frame ends.
        /// </summary>
        public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
    }

    /// <summary>Mouse button 0 and the pointer, as the host sets them between frames.</summary>
    public static class Input
    {
        static bool _held, _up;
        public static Vector3 mousePosition { get; private set; }
        /// <summary>
        /// Buttons other than 0 always read false here, where Unity also reports the right and
        /// middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && _held; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && _up; }

        public static void Press(float x, float y)
        {
            _held = true;
            mousePosition = new Vector3(x, y, 0);
        }

        public static void Release()
        {
            _up = _held;
            _held = false;
        }

        internal static void EndFrame() { _up = false; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("ERROR: " + message); }
    }

    /// <summary>Keys kept in one JSON file, read back on first use; Path lets a test use its own.</summary>
    public static class PlayerPrefs
    {
        static string _path = "PlayerPrefs.json";
        static Dictionary<string, JsonElement> _keys;

        public static string Path { get { return _path; } set { _path = value; _keys = null; } }

        static Dictionary<string, JsonElement> Keys
        {
            get
            {
                if (_keys == null)
                    _keys = File.Exists(_path) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(_path)) : new Dictionary<string, JsonElement>();
                return _keys;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) { return Keys.TryGetValue(key, out var v) ? v.GetInt32() : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0) { return Keys.TryGetValue(key, out var v) ? v.GetSingle() : defaultValue; }
        public static void SetInt(string key, int value) { Keys[key] = JsonSerializer.SerializeToElement(value); }
        public static void SetFloat(string key, float value) { Keys[key] = JsonSerializer.SerializeToElement(value); }
        public static void Save() { File.WriteAllText(_path, JsonSerializer.Serialize(Keys)); }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    /// <summary>Reads Resources/name.json shipped beside the program.</summary>
    public static class Resources
    {
        /// <summary>
        /// Looks only for path + .json beside the program, where Unity loads a TextAsset built from
        /// any Resources folder; both give null when nothing is found.
        /// </summary>
        public static T Load<T>(string path) where T : TextAsset, new()
        {
            var file = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            return File.Exists(file) ? new T { name = path, text = File.ReadAllText(file) } : null;
        }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true }); }
    }

    public class Material : Object { }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        public string sortingLayerName = "Default";
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }
}
