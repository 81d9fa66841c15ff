// Stand-in for the Unity engine's player loop (Unity itself can't be had here): one fixed step a
// frame, messages found by name as Unity finds them, scene loading, Time, Input, Debug,
// Application, Resources and the small asset types that the scripts touch.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// The frame loop that the player drives: Awake, Start, FixedUpdate and triggers, mouse
    /// messages, Update, coroutines, animators, then the end-of-frame destroys. A scene load asked for
    /// in a frame takes effect when the next frame starts.
    /// </summary>
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static GameObject mouseTarget;

        public static void Step()
        {
            SceneManager.LoadPending();
            Time.frameCount++;
            Each<MonoBehaviour>(b => { if (!b.awoken) { b.awoken = true; Send(b, "Awake"); } });
            Each<MonoBehaviour>(Begin);
            Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
            if (Time.timeScale > 0)
            {
                Each<MonoBehaviour>(b => { if (b.enabled) Send(b, "FixedUpdate"); });
                Physics.Step();
            }
            var camera = Camera.main;
            if (Input.GetMouseButtonDown(0) && camera != null && Physics.Raycast(camera.ScreenPointToRay(Input.mousePosition), out var hit))
            {
                mouseTarget = hit.collider.gameObject;
                SendAll(mouseTarget, "OnMouseDown");
            }
            if (Input.GetMouseButtonUp(0) && mouseTarget != null)
            {
                SendAll(mouseTarget, "OnMouseUp");
                mouseTarget = null;
            }
            Each<MonoBehaviour>(b => { Begin(b); if (b.enabled) Send(b, "Update"); });
            foreach (var co in coroutines.ToArray())
            {
                if (co.owner == null || !co.owner.gameObject.activeInHierarchy) coroutines.Remove(co);
                else if (co.frame != Time.frameCount && (co.wait -= Time.deltaTime) <= 1e-5f && !co.Resume()) coroutines.Remove(co);
            }
            Each<Animator>(a => { if (a.enabled) a.normalizedTime += Time.deltaTime * a.speed; });
            foreach (var obj in destroyQueue.ToArray()) DestroyNow(obj);
            destroyQueue.Clear();
            Input.SetFrame(false, false, false, Input.mousePosition, 0, 0, KeyCode.None);
        }

        /// <summary>
        /// Awake and Start for a behaviour that became active during the frame: Unity never sends
        /// Update before Start.
        /// </summary>
        static void Begin(MonoBehaviour b)
        {
            if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            if (b.enabled && !b.started) { b.started = true; Send(b, "Start"); }
        }

        /// <summary>
        /// Destroys every object of the scene, as a scene load does.
        /// </summary>
        internal static void Clear()
        {
            foreach (var go in objects.ToArray())
            {
                if (go.transform.parent == null) DestroyNow(go);
            }
            destroyQueue.Clear();
            coroutines.Clear();
            Physics.touching.Clear();
            mouseTarget = null;
        }

        /// <summary>
        /// Takes a prefab's tree out of the scene: it is an asset, never updated.
        /// </summary>
        internal static void MakeAsset(GameObject go)
        {
            objects.Remove(go);
            foreach (var child in go.transform.children) MakeAsset(child.gameObject);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            obj.destroyed = true;
            if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
                return;
            }
            var go = (GameObject)obj;
            foreach (var child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
            foreach (var b in go.components)
            {
                if (b is MonoBehaviour mb && mb.awoken) Send(mb, "OnDestroy");
                b.destroyed = true;
            }
            go.transform.SetParent(null);
            objects.Remove(go);
        }

        /// <summary>
        /// Each component of type T on an active, living object, in creation order.
        /// </summary>
        internal static void Each<T>(Action<T> action)
        {
            foreach (var go in objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (var c in go.components.OfType<T>().ToArray()) action(c);
            }
        }

        internal static void SendAll(GameObject go, string message, object arg = null)
        {
            foreach (var b in go.components.OfType<MonoBehaviour>().ToArray()) Send(b, message, arg);
        }

        /// <summary>
        /// Calls the message by name, private ones too, as Unity does. An exception is logged and
        /// the frame goes on.
        /// </summary>
        static void Send(MonoBehaviour b, string message, object arg = null)
        {
            var key = (b.GetType(), message);
            if (!messages.TryGetValue(key, out var method))
            {
                for (var t = b.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == (arg == null ? 0 : 1));
                }
                messages[key] = method;
            }
            try
            {
                method?.Invoke(b, arg == null ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount;
    }

    public enum KeyCode { None = 0, E = 101 }

    /// <summary>
    /// What the player delivers for the current frame; it is cleared when the frame ends.
    /// </summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        static bool down, held, up;
        static float mouseX, mouseY;
        static KeyCode key;

        public static void SetFrame(bool buttonDown, bool button, bool buttonUp, Vector3 position, float axisX, float axisY, KeyCode keyDown)
        {
            down = buttonDown;
            held = button;
            up = buttonUp;
            mousePosition = position;
            mouseX = axisX;
            mouseY = axisY;
            key = keyDown;
        }

        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static float GetAxis(string axis) => axis == "Mouse X" ? mouseX : axis == "Mouse Y" ? mouseY : 0;
        public static bool GetKeyDown(KeyCode code) => code != KeyCode.None && code == key;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogException(Exception e) =>
            Console.WriteLine(e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim());
    }

    public static class Application
    {
        /// <summary>
        /// The folder that UNITY_PERSISTENT_DATA_PATH names, else ~/.config/unity3d/WuXia; created
        /// when missing.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "WuXia");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }

    /// <summary>
    /// The project's layers.
    /// </summary>
    public static class LayerMask
    {
        static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Master" };
        public static int NameToLayer(string name) => Array.IndexOf(layers, name);
    }

    /// <summary>
    /// Prefabs that the player registers under their paths; textures read from the repository's
    /// Resources/ folder as `path.png`.
    /// </summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        static readonly string folder = FindFolder(AppContext.BaseDirectory);

        static string FindFolder(string dir) =>
            dir == null ? null : Directory.Exists(Path.Combine(dir, "Resources")) ? Path.Combine(dir, "Resources") : FindFolder(Path.GetDirectoryName(dir));

        public static void Register(string path, GameObject prefab)
        {
            Engine.MakeAsset(prefab);
            assets[path] = prefab;
        }

        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) != typeof(Texture2D)) return assets.TryGetValue(path, out var asset) ? asset as T : null;
            string file = Path.Combine(folder ?? "", path + ".png");
            if (!File.Exists(file)) return null;
            var png = File.ReadAllBytes(file);
            return new Texture2D(BigEndian(png, 16), BigEndian(png, 20)) { name = path } as T;
        }

        static int BigEndian(byte[] b, int i) => b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3];
    }

    public class Texture2D : Object
    {
        public readonly int width, height;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, name = texture.name };
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public void SetTextureOffset(string property, Vector2 offset) => offsets[property] = offset;
        public Vector2 GetTextureOffset(string property) => offsets.TryGetValue(property, out var v) ? v : default;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        Vector3[] normalArray = new Vector3[0];
        readonly List<int[]> subMeshes = new List<int[]>();

        /// <summary>
        /// Gets and sets copies, as Unity's mesh arrays do.
        /// </summary>
        public Vector3[] normals { get => (Vector3[])normalArray.Clone(); set => normalArray = (Vector3[])value.Clone(); }
        public int subMeshCount => subMeshes.Count;
        public int[] GetTriangles(int submesh) => (int[])subMeshes[submesh].Clone();

        public void SetTriangles(int[] triangles, int submesh)
        {
            while (subMeshes.Count <= submesh) subMeshes.Add(new int[0]);
            subMeshes[submesh] = (int[])triangles.Clone();
        }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class RectTransform : Component
    {
        public Vector2 sizeDelta;
    }

    /// <summary>
    /// A bool set true plays the state of that name from 0; false returns to the idle state. Each
    /// clip lasts one second at speed 1.
    /// </summary>
    public class Animator : Behaviour
    {
        public float speed = 1;
        internal string state = "Idle";
        internal float normalizedTime;

        public void SetBool(string name, bool value)
        {
            if (value || state == name)
            {
                state = value ? name : "Idle";
                normalizedTime = 0;
            }
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo(state, normalizedTime);
    }

    public struct AnimatorStateInfo
    {
        readonly string state;
        public readonly float normalizedTime;
        public AnimatorStateInfo(string state, float normalizedTime) { this.state = state; this.normalizedTime = normalizedTime; }
        public bool IsName(string name) => state == name;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    /// <summary>
    /// Scenes are built by the code that the player registers under their names. A load takes
    /// effect at the end of the frame: the current scene's objects are destroyed, then the new
    /// scene is built.
    /// </summary>
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static string active, pending;

        public static void Register(string name, Action build) => scenes[name] = build;
        public static Scene GetActiveScene() => new Scene { name = active };
        public static void LoadScene(string name) => pending = name;
        public static void LoadSceneAsync(string name) => pending = name;

        internal static void LoadPending()
        {
            if (pending == null) return;
            Engine.Clear();
            active = pending;
            pending = null;
            scenes[active]();
        }
    }
}
