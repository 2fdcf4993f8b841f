// Stand-in for Unity's engine (UnityEngine), which can't run here: input, camera, saved data, JSON,
// resources, links and the data holders that src/ reads and writes. Nothing is drawn.
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    /// <summary>The mouse (first touch), as Host.Touch leaves it.</summary>
    public static class Input
    {
        internal static Vector3 position;
        internal static bool pressed;
        private static bool wasPressed;
        private static bool down;
        private static bool up;

        public static Vector3 mousePosition => position;

        /// <summary>
        /// Only button 0 is ever pressed here, so buttons 1 and 2 always read false, unlike Unity,
        /// where they are the right and middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;

        public static bool GetMouseButton(int button) => button == 0 && pressed;

        public static bool GetMouseButtonUp(int button) => button == 0 && up;

        internal static void NextFrame()
        {
            down = pressed && !wasPressed;
            up = !pressed && wasPressed;
            wasPressed = pressed;
        }
    }

    /// <summary>An orthographic camera looking down z.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>
        /// Fixed at 1920 by 1080 and settable here, unlike Unity, where these are read-only and
        /// follow the screen.
        /// </summary>
        public int pixelWidth { get; set; } = 1920;
        public int pixelHeight { get; set; } = 1080;

        /// <summary>The enabled camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject gameObject in Host.objects)
                {
                    Camera camera = gameObject.GetComponent<Camera>();
                    if (camera != null && camera.enabled && gameObject.activeInHierarchy && gameObject.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        private float HalfWidth => orthographicSize * pixelWidth / pixelHeight;

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 centre = transform.position;
            return new Vector3(centre.x + (position.x / pixelWidth * 2 - 1) * HalfWidth, centre.y + (position.y / pixelHeight * 2 - 1) * orthographicSize, centre.z + position.z);
        }

        internal bool Sees(Vector3 point)
        {
            Vector3 centre = transform.position;
            return Mathf.Abs(point.x - centre.x) <= HalfWidth && Mathf.Abs(point.y - centre.y) <= orthographicSize;
        }
    }

    /// <summary>Kept in a file in the working folder, so values outlive the process.</summary>
    public static class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.json";
        private static Store store;

        private class Store
        {
            public Dictionary<string, int> Ints = new Dictionary<string, int>();
            public Dictionary<string, string> Strings = new Dictionary<string, string>();
        }

        private static Store Saved
        {
            get
            {
                if (store == null)
                {
                    store = File.Exists(FileName) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FileName), new JsonSerializerOptions { IncludeFields = true }) : new Store();
                }
                return store;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Saved.Ints.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Saved.Ints[key] = value;
            // Each set writes the whole file at once here, unlike Unity, which keeps changes in
            // memory until PlayerPrefs.Save or a normal quit.
            Save();
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Saved.Strings.TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Saved.Strings[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            store = new Store();
            Save();
        }

        private static void Save()
        {
            File.WriteAllText(FileName, JsonSerializer.Serialize(Saved, new JsonSerializerOptions { IncludeFields = true }));
        }
    }

    /// <summary>Handed on to System.Text.Json over public fields, [NonSerialized] ones left out.</summary>
    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { PublicFieldsOnly } },
        };

        /// <summary>
        /// Private fields marked [SerializeField] are dropped here, unlike Unity's JsonUtility,
        /// which writes and reads them.
        /// </summary>
        private static void PublicFieldsOnly(JsonTypeInfo info)
        {
            for (int i = info.Properties.Count - 1; i >= 0; i--)
            {
                FieldInfo field = info.Properties[i].AttributeProvider as FieldInfo;
                if (field == null || field.IsNotSerialized)
                {
                    info.Properties.RemoveAt(i);
                }
            }
        }

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);

        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    public static class Resources
    {
        /// <summary>The asset that Host.Resource registered under the path, else null.</summary>
        public static T Load<T>(string path) where T : Object
        {
            return Host.resources.TryGetValue(path, out Object asset) ? asset as T : null;
        }
    }

    public static class Application
    {
        /// <summary>No browser is here: the URL is printed.</summary>
        public static void OpenURL(string url) => System.Console.WriteLine("OpenURL: " + url);
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
        internal bool isVisible;
    }

    public class LineRenderer : Component
    {
        private Vector3[] positions = new Vector3[0];

        public int positionCount
        {
            get { return positions.Length; }
            set { System.Array.Resize(ref positions, value); }
        }

        public void SetPosition(int index, Vector3 position) => positions[index] = position;

        public void SetPositions(Vector3[] newPositions) => System.Array.Copy(newPositions, positions, System.Math.Min(newPositions.Length, positions.Length));

        public Vector3 GetPosition(int index) => positions[index];
    }

    public class RectTransform : Transform
    {
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [System.Serializable]
    public class UnityEvent
    {
        [SerializeField] private List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void RemoveListener(UnityAction call) => listeners.Remove(call);

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class LayoutGroup : Behaviour
    {
    }

    /// <summary>Nothing is laid out here.</summary>
    public static class LayoutRebuilder
    {
        public static void MarkLayoutForRebuild(RectTransform rect)
        {
        }
    }
}

namespace UnityEngine.Tilemaps
{
    public class Tilemap : Component
    {
        public Color color = Color.white;
    }
}
