/*
 * Plain stand-in for Unity's modules (UnityEngine), not Unity's code: screen, camera, touch input,
 * 2D ray hits, sprites, lines, sound, text assets, PlayerPrefs, Application and Debug. There is no
 * renderer and no speaker: a sound played or an address opened is written to the output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    // A phone held upright.
    public static class Screen
    {
        public static int width => 750;

        public static int height => 1334;
    }

    // Orthographic, centred on the screen: orthographicSize world units from the centre to the top.
    public class Camera : Component
    {
        public float orthographicSize = 5;

        public static Camera main => Player.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        float unitsPerPixel => 2 * orthographicSize / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 point) =>
            new Vector3(transform.position.x + (point.x - Screen.width / 2f) * unitsPerPixel, transform.position.y + (point.y - Screen.height / 2f) * unitsPerPixel, 0);

        public Vector3 WorldToScreenPoint(Vector3 point) =>
            new Vector3((point.x - transform.position.x) / unitsPerPixel + Screen.width / 2f, (point.y - transform.position.y) / unitsPerPixel + Screen.height / 2f, 0);
    }

    // One finger, fed by the host.
    public static class Input
    {
        static bool held;
        static bool down;
        static bool up;

        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButtonDown(int button) => button == 0 && down;

        public static bool GetMouseButtonUp(int button) => button == 0 && up;

        // The finger is at point, on the screen while pressed, lifted when not.
        public static void Touch(Vector3 point, bool pressed)
        {
            mousePosition = point;
            down = pressed && !held;
            up = held && !pressed;
            held = pressed;
        }

        internal static void EndFrame() => down = up = false;
    }

    public static class Physics2D
    {
        // A ray of zero direction, the only one the scripts cast: the active collider whose box
        // (its sprite's pixel size times its world scale, 100 pixels a unit) holds the point, the
        // top one by sorting order.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            var hit = new RaycastHit2D();
            int top = int.MinValue;
            foreach (GameObject o in Player.objects.Where(o => o.activeInHierarchy && o.GetComponent<BoxCollider2D>() != null))
            {
                SpriteRenderer renderer = o.GetComponent<SpriteRenderer>();
                Vector3 p = o.transform.position, s = o.transform.lossyScale;
                if (renderer.sortingOrder >= top
                    && Math.Abs(origin.x - p.x) * 200 <= renderer.sprite.rect.width * Math.Abs(s.x)
                    && Math.Abs(origin.y - p.y) * 200 <= renderer.sprite.rect.height * Math.Abs(s.y))
                {
                    hit.collider = o.GetComponent<BoxCollider2D>();
                    top = renderer.sortingOrder;
                }
            }
            return hit;
        }
    }

    public struct RaycastHit2D
    {
        public BoxCollider2D collider;

        public Transform transform => collider?.transform;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public class BoxCollider2D : Component
    {
    }

    public class Collider : Component
    {
    }

    // A blank placeholder with a size.
    public class Sprite : Object
    {
        public Rect rect;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public int sortingOrder;
    }

    public class LineRenderer : Component
    {
        Vector3[] positions = new Vector3[0];
        public float startWidth;
        public float endWidth;
        public Color startColor;
        public Color endColor;
        public int sortingOrder;

        public int positionCount
        {
            get => positions.Length;
            set => Array.Resize(ref positions, value);
        }

        public void SetPosition(int index, Vector3 position) => positions[index] = position;

        public Vector3 GetPosition(int index) => positions[index];
    }

    // A blank placeholder with a name.
    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("sound: " + clip.name);
    }

    public class TextAsset : Object
    {
        public string text;
    }

    // Assets/Resources beside the program; a path names a .txt file there without its extension.
    public static class Resources
    {
        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources", path + ".txt");
            return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } : null;
        }
    }

    // Kept in PlayerPrefs.txt in the working folder, one key=value a line.
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, int> values;

        static Dictionary<string, int> Values => values ??= File.Exists(FileName)
            ? File.ReadAllLines(FileName).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static int GetInt(string key) => Values.TryGetValue(key, out int value) ? value : 0;

        public static void SetInt(string key, int value) => Values[key] = value;

        public static void Save() => File.WriteAllLines(FileName, Values.Select(p => p.Key + "=" + p.Value));
    }

    public static class Application
    {
        public static int targetFrameRate = -1;

        public static void OpenURL(string url) => Console.WriteLine("open URL: " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);

        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }
}
