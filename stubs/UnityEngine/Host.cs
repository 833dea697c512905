// Stand-in for the Unity player: the frame loop on a simulated clock, scenes that the host registers by name and
// build index, Resources from host-registered prefabs, PlayerPrefs in a file, input set by the host, Debug, Time.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>The host program's side of the engine: what Unity itself does around the game's scripts.</summary>
    public static partial class Host
    {
        public const float FrameStep = 0.02f;
        public static int ScreenWidth = 1080, ScreenHeight = 1920;
        /// <summary>The fingers down now, in screen pixels; the host edits the list between frames.</summary>
        public static readonly List<Vector2> Touches = new List<Vector2>();
        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static readonly List<string> Log = new List<string>();
        public static bool Echo = true;

        /// <summary>Raised after a scene is built and its objects woken (the host prints it).</summary>
        public static event Action<Scene> SceneLoaded;
        internal static event Action BeforeUpdate;
        internal static event Action PhysicsStep;
        internal static event Action WorldReset;

        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysPending = new HashSet<KeyCode>();
        internal static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
        internal static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
        internal static int? pendingScene;
        internal static AsyncOperation pendingOperation;
        internal static Scene activeScene;
        static float fixedAccumulator;

        /// <summary>Destroys every object and starts a fresh world that keeps its data under dataPath.</summary>
        public static void Reset(string dataPath)
        {
            foreach (var go in Engine.world.ToArray()) if (go.transform.parent == null) Engine.DestroyNow(go);
            Engine.world.Clear();
            Engine.destroyQueue.Clear();
            Engine.coroutines.Clear();
            Engine.loading = 0;
            scenes.Clear();
            prefabs.Clear();
            pendingScene = null;
            pendingOperation = null;
            activeScene = default;
            keysDown.Clear();
            keysPending.Clear();
            Touches.Clear();
            Exceptions.Clear();
            Log.Clear();
            Time.Restart();
            SceneLoaded = null;
            fixedAccumulator = 0;
            Application.persistentDataPath = dataPath;
            Directory.CreateDirectory(dataPath);
            PlayerPrefs.Reload();
            Random.InitState(0);
            WorldReset?.Invoke();
        }

        public static void RegisterScene(string name, int buildIndex, Action build) => scenes[buildIndex] = (name, build);
        public static void RegisterPrefab(string path, Object prefab) => prefabs[path] = prefab;

        /// <summary>A GameObject outside the world, as a prefab asset is: it gets no messages until instantiated.</summary>
        public static GameObject Asset(string name)
        {
            var go = new GameObject(name);
            Engine.MakeAsset(go);
            return go;
        }

        /// <summary>Builds objects as a scene load does: their scripts wake once the builder has set their fields.</summary>
        public static void Build(Action build)
        {
            Engine.loading++;
            try { build(); }
            finally { Engine.EndLoading(); }
        }

        /// <summary>Loads build index 0 as the player does when it starts.</summary>
        public static void Start()
        {
            SceneManager.LoadScene(0);
            LoadPendingScene();
        }

        public static void PressKey(KeyCode key) => keysPending.Add(key);

        /// <summary>Every object of that name in the world, active or not.</summary>
        public static List<GameObject> FindAll(string name) => Engine.world.FindAll(go => !go.destroyed && go.name == name);
        public static GameObject Find(string name) => FindAll(name).FirstOrDefault();

        public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }
        public static void Seconds(float s) => Frames(Mathf.CeilToInt(s / FrameStep - 1e-3f));

        public static void Frame()
        {
            keysDown.Clear();
            keysDown.UnionWith(keysPending);
            keysPending.Clear();
            Time.Advance(FrameStep);
            RunStarts();
            fixedAccumulator += FrameStep * Time.timeScale;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-5f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                Broadcast("FixedUpdate");
                PhysicsStep?.Invoke();
                Time.inFixedStep = false;
                ResumeCoroutines(Coroutine.Wait.Fixed);
                RunStarts();
            }
            BeforeUpdate?.Invoke();
            Broadcast("Update");
            ResumeCoroutines(Coroutine.Wait.Frame);
            Broadcast("LateUpdate");
            ResumeCoroutines(Coroutine.Wait.EndOfFrame);
            while (Engine.destroyQueue.Count > 0)
            {
                var queued = Engine.destroyQueue.ToArray();
                Engine.destroyQueue.Clear();
                foreach (var o in queued) Engine.DestroyNow(o);
            }
            LoadPendingScene();
        }

        static IEnumerable<MonoBehaviour> Running()
        {
            foreach (var go in Engine.world.ToArray())
            {
                if (go.destroyed || go.pending || !go.activeInHierarchy) continue;
                foreach (var c in go.components.ToArray())
                    if (c is MonoBehaviour mb && mb.awoken && mb.enabled && !mb.destroyed && go.activeInHierarchy) yield return mb;
            }
        }

        static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (var mb in Running().ToList())
                    if (!mb.started && !mb.destroyed && mb.enabled && mb.go.activeInHierarchy)
                    {
                        mb.started = any = true;
                        Engine.Send(mb, "Start");
                    }
            }
        }

        static void Broadcast(string message)
        {
            foreach (var mb in Running().ToList())
                if (mb.started && !mb.destroyed && mb.enabled && mb.go.activeInHierarchy) Engine.Send(mb, message);
        }

        static void ResumeCoroutines(Coroutine.Wait phase)
        {
            foreach (var co in Engine.coroutines.ToArray())
                if (co.Ready(phase)) co.Resume();
        }

        internal static void LoadPendingScene()
        {
            while (pendingScene.HasValue)
            {
                int index = pendingScene.Value;
                pendingScene = null;
                foreach (var go in Engine.world.ToArray())
                    if (go.transform.parent == null && !go.dontDestroy) Engine.DestroyNow(go);
                var scene = scenes[index];
                activeScene = new Scene(scene.name, index);
                Build(scene.build);
                SceneLoaded?.Invoke(activeScene);
                if (pendingOperation != null) { pendingOperation.isDone = true; pendingOperation = null; }
            }
        }

        internal static void Print(string line)
        {
            Log.Add(line);
            if (Echo) Console.WriteLine(line);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Host.Print(message?.ToString() ?? "Null");
        public static void LogWarning(object message) => Host.Print("Warning: " + message);
        public static void LogError(object message) => Host.Print("Error: " + message);
    }

    public class Time
    {
        public static float timeScale = 1f;
        /// <summary>
        /// Unlike Unity, where reading time inside FixedUpdate gives fixedTime, this value stays at
        /// the frame's time through every fixed step of that frame, since Advance runs before the
        /// fixed loop.
        /// </summary>
        public static float time { get; private set; }
        /// <summary>
        /// unscaledTime and realtimeSinceStartup are one value here, moving exactly 0.02 per frame
        /// on the simulated clock; in Unity realtimeSinceStartup follows the wall clock and can
        /// change within a frame.
        /// </summary>
        public static float unscaledTime => realtimeSinceStartup;
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static float fixedDeltaTime { get; set; } = Host.FrameStep;
        /// <summary>
        /// deltaTime is always 0.02 times timeScale outside fixed steps, so 50 frames make one
        /// scaled second whatever the real frame time; in Unity it follows the measured frame time.
        /// </summary>
        public static float deltaTime => inFixedStep ? fixedDeltaTime : Host.FrameStep * timeScale;
        public static float unscaledDeltaTime => Host.FrameStep;
        internal static bool inFixedStep;

        internal static void Advance(float step)
        {
            frameCount++;
            time += step * timeScale;
            realtimeSinceStartup += step;
        }

        internal static void Restart()
        {
            time = realtimeSinceStartup = 0;
            frameCount = 0;
            timeScale = 1f;
            fixedDeltaTime = Host.FrameStep;
        }
    }

    /// <summary>
    /// The numeric values run 0, 1, 2 and on in this order, so casting a key to int gives other
    /// numbers than in Unity, where for instance A is 97.
    /// </summary>
    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow
    }

    public class Input
    {
        public static bool GetKeyDown(KeyCode key) => Host.keysDown.Contains(key);
        /// <summary>
        /// Only button 0 ever reads as held, by any finger down; buttons 1 and 2 always read false
        /// here.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && Host.Touches.Count > 0;
        public static Vector3 mousePosition => Host.Touches.Count > 0 ? (Vector3)Host.Touches[0] : Vector3.zero;
        public static Gyroscope gyro { get; } = new Gyroscope();
    }

    public sealed class Application
    {
        public static string persistentDataPath { get; internal set; } = Path.Combine(Path.GetTempPath(), "game-data");
    }

    public static class Resources
    {
        public static Object Load(string path) => Host.prefabs.TryGetValue(path, out var o) ? o : null;

        /// <summary>
        /// A path naming one asset finds nothing here, because a slash is appended before matching,
        /// whereas Unity's LoadAll returns that asset.
        /// </summary>
        public static Object[] LoadAll(string path)
        {
            string folder = path.TrimEnd('/') + "/";
            return Host.prefabs.Where(p => p.Key.StartsWith(folder, StringComparison.Ordinal)).Select(p => p.Value).ToArray();
        }
    }

    /// <summary>Kept in a file under Application.persistentDataPath, written at each change.</summary>
    public class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.txt");

        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                    foreach (var line in File.ReadAllLines(FilePath))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
                    }
                return values;
            }
        }

        internal static void Reload() => values = null;

        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) ? v : defaultValue;

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            Save();
        }

        /// <summary>
        /// HasKey, DeleteKey, DeleteAll and Save are public in Unity but internal here, so game
        /// scripts cannot call them.
        /// </summary>
        internal static bool HasKey(string key) => Values.ContainsKey(key);
        internal static void DeleteKey(string key) { Values.Remove(key); Save(); }
        internal static void DeleteAll() { Values.Clear(); Save(); }

        internal static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, Values.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
        public string name { get; }
        public int buildIndex { get; }
    }

    public class SceneManager
    {
        public static Scene GetActiveScene() => Host.activeScene;

        public static void LoadScene(int sceneBuildIndex)
        {
            if (!Host.scenes.ContainsKey(sceneBuildIndex))
            {
                Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded because it has not been added to the build settings");
                return;
            }
            Host.pendingScene = sceneBuildIndex;
        }

        public static void LoadScene(string sceneName)
        {
            foreach (var s in Host.scenes)
                if (s.Value.name == sceneName) { LoadScene(s.Key); return; }
            Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
        }

        /// <summary>
        /// The operation only turns isDone when LoadPendingScene builds the scene at the end of the
        /// frame, with no loading steps in between.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            LoadScene(sceneBuildIndex);
            return Host.pendingOperation = new AsyncOperation();
        }
    }
}
