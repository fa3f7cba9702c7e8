// Stand-in for the Unity engine (UnityEngine and its UI, EventSystems, Audio and SceneManagement
// parts), which is not on these machines. It holds only what the game's scripts, the start and the
// tests call, and runs the scripts as the engine does: Awake, OnEnable and Start found by name,
// one frame for each Engine.RunFrame() call. Application stands in for the game's Android player.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public string name { get; set; }

        public static implicit operator bool(Object o) => o is not null && !o.destroyed;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a ? a : null, b ? b : null);
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// Marks the object, its components and its children's objects destroyed at once, whereas
        /// Unity delays destruction until after the current Update loop.
        /// </summary>
        public static void Destroy(Object o)
        {
            o.destroyed = true;
            if (o is GameObject go)
            {
                go.components.ForEach(c => c.destroyed = true);
                go.transform.children.ForEach(t => Destroy(t.gameObject));
            }
        }

        // There is one scene at a time here, so nothing is unloaded.
        public static void DontDestroyOnLoad(Object o) { }
    }

    public class GameObject : Object
    {
        static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            all.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public static GameObject Find(string name) => all.FirstOrDefault(g => g && g.activeInHierarchy && g.name == name);

        /// <summary>
        /// Deactivating calls nothing here, unlike Unity, which calls OnDisable on the object's
        /// behaviours.
        /// </summary>
        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            if (activeInHierarchy) Engine.Wake(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (activeInHierarchy && c is MonoBehaviour mb) Engine.Wake(mb);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform _parent;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get => _parent;
            set
            {
                _parent?.children.Remove(this);
                _parent = value;
                _parent?.children.Add(this);
            }
        }

        public Transform GetChild(int index) => children[index];
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
        public static void print(object message) => Debug.Log(message);
    }

    /// <summary>The engine's player loop: what the scenes and the frames would run.</summary>
    public static class Engine
    {
        static List<MonoBehaviour> pendingStarts = new List<MonoBehaviour>();
        static List<(int frame, Action action)> callbacks = new List<(int, Action)>();
        static int frameCount;

        /// <summary>Runs one frame: pending Starts first, then the callbacks that are due.</summary>
        public static void RunFrame()
        {
            // Unlike Unity, no Update or LateUpdate is ever called.
            frameCount++;
            var starts = pendingStarts;
            pendingStarts = new List<MonoBehaviour>();
            foreach (var mb in starts.Where(m => m && !m.started && m.gameObject.activeInHierarchy))
            {
                mb.started = true;
                Call(mb, "Start");
            }
            var due = callbacks.Where(c => c.frame <= frameCount).ToList();
            callbacks.RemoveAll(c => c.frame <= frameCount);
            due.ForEach(c => c.action());
        }

        internal static void Later(int frames, Action action) => callbacks.Add((frameCount + frames, action));

        internal static void Wake(GameObject go)
        {
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList()) Wake(mb);
            foreach (var child in go.transform.children.ToList())
                if (child.gameObject.activeSelf) Wake(child.gameObject);
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            Call(mb, "OnEnable");
            if (!mb.started && !pendingStarts.Contains(mb)) pendingStarts.Add(mb);
        }

        static void Call(MonoBehaviour mb, string message) =>
            mb.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)
                ?.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, null, null);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this dictionary and are lost when the process ends, unlike Unity's
        /// PlayerPrefs, which are saved to disk.
        /// </summary>
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static int GetInt(string key) => prefs.TryGetValue(key, out var v) && v is int i ? i : 0;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static string GetString(string key) => prefs.TryGetValue(key, out var v) && v is string s ? s : "";
        public static void SetString(string key, string value) => prefs[key] = value;
        public static void DeleteAll() => prefs.Clear();
    }

    public enum RuntimePlatform { OSXPlayer, WindowsEditor, IPhonePlayer, Android }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>The device's airplane mode: while on, the internet is not reachable.</summary>
        public static bool airplaneMode;

        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static string dataPath => Path.Combine(AppContext.BaseDirectory, "player.apk");
        public static string persistentDataPath => Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, "persistent")).FullName;

        public static NetworkReachability internetReachability =>
            !airplaneMode && NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;

        /// <summary>
        /// Only prints the address, where Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
    }

    public class WWW
    {
        /// <summary>
        /// Reads only local files and jar: entries, synchronously in the constructor, so isDone is
        /// always true, unlike Unity's WWW, which also fetches web URLs and loads in the
        /// background.
        /// </summary>
        public WWW(string url)
        {
            var jar = Regex.Match(url, "^jar:file://(.*)!/(.*)$");
            if (!jar.Success)
            {
                bytes = File.ReadAllBytes(new Uri(url).LocalPath);
                return;
            }
            using var zip = ZipFile.OpenRead(jar.Groups[1].Value);
            using var entry = zip.GetEntry(jar.Groups[2].Value).Open();
            var copy = new MemoryStream();
            entry.CopyTo(copy);
            bytes = copy.ToArray();
        }

        public bool isDone => true;
        public byte[] bytes { get; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
    }

    public class Sprite : Object { }
    public class Texture2D : Object { }
    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public AudioClip clip;

        // There is no audio device here.
        public void Play() { }
    }

    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text { get; set; }
    }

    public class Image : Component
    {
        public Sprite sprite { get; set; }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }
        public GameObject currentSelectedGameObject { get; private set; }

        void OnEnable() => current = this;

        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
    }

    public class PointerEventData { }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        /// <summary>
        /// Accepts any name and returns true, unlike Unity, which returns false for a parameter the
        /// mixer does not expose.
        /// </summary>
        public bool SetFloat(string name, float value)
        {
            floats[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => floats.TryGetValue(name, out value);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static Scene active;
        /// <summary>
        /// Only records the name, where Unity also loads the scene and replaces the current scene's
        /// objects.
        /// </summary>
        public static void LoadScene(string sceneName) => active = new Scene { name = sceneName };
        public static Scene GetActiveScene() => active;
    }
}
