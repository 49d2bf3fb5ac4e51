// Stand-in for the Unity engine (UnityEngine): the camera, PlayerPrefs, Resources, assets,
// renderers, audio and GUI.Button. Plain state: nothing is drawn; a sound prints its clip's name.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>Orthographic, at the origin: maps screen pixels to world units and back.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.Live())
                    if (go.tag == "MainCamera")
                        return go.GetComponent<Camera>();
                return null;
            }
        }

        float PixelsPerUnit => Screen.height / (2 * orthographicSize);

        public Vector3 ScreenToWorldPoint(Vector3 p) =>
            transform.position + new Vector3((p.x - Screen.width / 2f) / PixelsPerUnit, (p.y - Screen.height / 2f) / PixelsPerUnit, p.z);

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 d = p - transform.position;
            return new Vector3(d.x * PixelsPerUnit + Screen.width / 2f, d.y * PixelsPerUnit + Screen.height / 2f, d.z);
        }
    }

    /// <summary>In memory; Load and Save keep them in a text file, one key=value a line.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> prefs = new Dictionary<string, string>();
        static string file;

        public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetString(string key, string value) => prefs[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
        public static void SetInt(string key, int value) => prefs[key] = value.ToString();
        public static bool HasKey(string key) => prefs.ContainsKey(key);

        public static void Load(string path)
        {
            file = path;
            prefs.Clear();
            if (!File.Exists(path))
                return;
            foreach (string line in File.ReadAllLines(path))
            {
                int eq = line.IndexOf('=');
                if (eq > 0)
                    prefs[line.Substring(0, eq)] = line.Substring(eq + 1);
            }
        }

        public static void Save()
        {
            if (file == null)
                return;
            var lines = new List<string>();
            foreach (var kv in prefs)
                lines.Add(kv.Key + "=" + kv.Value);
            File.WriteAllLines(file, lines);
        }
    }

    /// <summary>The assets the host registers under their Resources paths.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object[]> assets = new Dictionary<string, Object[]>();

        public static void Add(string path, params Object[] items) => assets[path] = items;

        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type type)
        {
            foreach (Object o in LoadAll<Object>(path))
                if (type.IsInstanceOfType(o))
                    return o;
            return null;
        }

        /// <summary>All assets of type T at path, such as the sprites of a sheet.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            var list = new List<T>();
            if (assets.TryGetValue(path, out Object[] items))
                foreach (Object o in items)
                    if (o is T t)
                        list.Add(t);
            return list.ToArray();
        }
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public void SetColor(string name, Color value) => values[name] = value;
        public void SetFloat(string name, float value) => values[name] = value;
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public int sortingOrder;
    }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public void Play() => Debug.Log("sound: " + clip?.name);
        public void Pause() => Debug.Log("sound paused: " + clip?.name);
        public void PlayOneShot(AudioClip clip) => Debug.Log("sound: " + clip?.name);
    }

    public static class GUI
    {
        /// <summary>True on the frame the mouse is released inside position (y from the top).</summary>
        public static bool Button(Rect position, string text) =>
            Input.GetMouseButtonUp(0) && position.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
    }
}
