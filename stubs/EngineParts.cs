// Stand-in for the Unity engine (UnityEngine, UnityEngine.AI, UnityEngine.SceneManagement): time, input
// and picking fed by the host, PlayerPrefs in a file, Resources placeholders, NavMeshAgent moving in
// straight lines, scene loading from the host's table. Sound, particles, renderers, colliders and
// animation only keep the values set on them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float timeScale = 1f;

        internal static void Advance(float step)
        {
            deltaTime = step * timeScale;
            time += deltaTime;
            unscaledTime += step;
        }

        internal static void Reset()
        {
            time = 0f;
            deltaTime = 0f;
            unscaledTime = 0f;
            timeScale = 1f;
        }
    }

    public static class Debug
    {
        /// <summary>Printed to standard error only when GAME_LOG is set, so the host's output stays the game's.</summary>
        public static void Log(object message)
        {
            if (Environment.GetEnvironmentVariable("GAME_LOG") != null) Console.Error.WriteLine(message);
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Application
    {
        /// <summary>Set by Quit; the host ends the run when it sees it.</summary>
        public static bool quitRequested;

        /// <summary>The folder named by GAME_DATA_DIR, else save/ beside the program.</summary>
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                return string.IsNullOrEmpty(dir) ? Path.Combine(AppContext.BaseDirectory, "save") : dir;
            }
        }

        public static void Quit()
        {
            PlayerPrefs.Save();
            quitRequested = true;
        }
    }

    public static class Screen
    {
        public static bool autorotateToLandscapeLeft = true;
        public static bool autorotateToLandscapeRight = true;
    }

    /// <summary>The save store: kept in memory, written to PlayerPrefs.txt under persistentDataPath by
    /// Save, read again whenever that folder changes.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values;
        private static string loadedFrom;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        private static Dictionary<string, string> Values
        {
            get
            {
                string path = FilePath;
                if (values != null && loadedFrom == path) return values;
                values = new Dictionary<string, string>();
                loadedFrom = path;
                if (File.Exists(path))
                    foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
                    }
                return values;
            }
        }

        internal static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

        internal static string Unescape(string s)
        {
            StringBuilder b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
                char n = s[++i];
                b.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
            }
            return b.ToString();
        }

        /// <summary>A new run reads the file again.</summary>
        internal static void Forget() { values = null; }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); }
        public static void DeleteAll() { Values.Clear(); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
        }

        public static void SetInt(string key, int value) { Values[key] = value.ToString(); }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out string v) ? v : defaultValue;
        }

        public static void SetString(string key, string value) { Values[key] = value ?? ""; }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            StringBuilder b = new StringBuilder();
            foreach (KeyValuePair<string, string> p in Values) b.Append(Escape(p.Key)).Append('\t').Append(Escape(p.Value)).Append('\n');
            File.WriteAllText(FilePath, b.ToString(), Encoding.UTF8);
        }
    }

    /// <summary>Art and prefabs do not ship: a load gives a blank placeholder of the asked type, the same
    /// one for the same path. A loaded GameObject is an asset: it runs nothing until instantiated.</summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        internal static void Clear() { loaded.Clear(); }

        /// <summary>
        /// Unity returns null for a path with no asset. Here a load never fails: it gives a
        /// placeholder of the asked type, named after the last segment of the path. Keys join the
        /// type name and the path, so one path asked for as two types gives two objects.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = systemTypeInstance.Name + ":" + path;
            if (loaded.TryGetValue(key, out Object o) && Object.IsAlive(o)) return o;
            string name = path.Substring(path.LastIndexOf('/') + 1);
            o = Placeholders.For(systemTypeInstance, name, 0);
            GameObject g = o as GameObject ?? (o as Component)?.gameObject;
            if (g != null)
            {
                g.isAsset = true;
                EngineLoop.Unregister(g);
            }
            loaded[key] = o;
            return o;
        }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Unity returns null when no shader has that name. This stub always returns a new Shader
        /// carrying the asked name, so a null check on the result never fires.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Shader shader = new Shader { name = "Standard" };
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class AnimationClip : Object
    {
        /// <summary>Clip length in seconds; a plain number, 1 unless set.</summary>
        public float length = 1f;
    }

    public class AnimationState
    {
        public float speed = 1f;
        public AnimationClip clip;
    }

    public class Animation : Behaviour
    {
        private readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public AnimationClip clip;

        public void AddClip(AnimationClip clip, string newName) { states[newName] = new AnimationState { clip = clip }; }

        public AnimationState this[string name] { get { return states.TryGetValue(name, out AnimationState s) ? s : null; } }

        /// <summary>
        /// Nothing is played: the result is only whether a default clip is set. CrossFade and Stop
        /// below do nothing, and AnimationState.speed has no effect.
        /// </summary>
        public bool Play() { return clip != null; }
        public void CrossFade(string animation, float fadeLength) { }
        public void Stop() { }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public void SetInteger(string name, int value) { ints[name] = value; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public void Play() { }
        public void Stop() { }
        public void PlayOneShot(AudioClip clip) { }
    }

    public class ParticleSystem : Component
    {
        public void Play() { }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] materials = { new Material() };
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class TrailRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float height = 2f;
        public float radius = 0.5f;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// The screen position is ignored, unlike Unity, which casts the ray through that point of
        /// the view: here every ray starts at the camera and points down and forward along (0, -1,
        /// 1), normalized by the Ray constructor.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 pos) { return new Ray(transform.position, new Vector3(0f, -1f, 1f)); }
    }

    /// <summary>The host's touch: what was tapped this frame (a world object or the ground) and where.</summary>
    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        private static GameObject touched;
        private static Vector3 touchPoint;
        private static bool released;
        private static KeyCode? pressedKey;

        public static Vector3 mousePosition { get { return touchPoint; } }

        public static bool GetMouseButtonUp(int button) { return button == 0 && released; }

        public static bool GetKeyDown(KeyCode key) { return pressedKey == key; }

        /// <summary>Presses a key for the next frame.</summary>
        public static void PressKey(KeyCode key) { pressedKey = key; }

        /// <summary>Sets the tap of the next frame: the object under the finger and the world point.</summary>
        public static void Touch(GameObject target, Vector3 point)
        {
            touched = target;
            touchPoint = point;
            released = true;
        }

        internal static bool Hit(out RaycastHit hit)
        {
            hit = new RaycastHit();
            if (!released || touched == null) return false;
            hit.collider = touched.GetComponent<Collider>() ?? touched.AddComponent<BoxCollider>();
            hit.point = touchPoint;
            return true;
        }

        internal static void Clear()
        {
            touched = null;
            released = false;
            pressedKey = null;
        }
    }

    public static class Physics
    {
        /// <summary>
        /// The ray and the distance are ignored, unlike Unity, which tests colliders along the ray.
        /// A hit is reported only on a frame the host has tapped an object. If that object has no
        /// collider, Input.Hit gives it a BoxCollider so the hit has one.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Input.Hit(out hitInfo); }
    }

    public static class LayerMask
    {
        private static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        /// <summary>
        /// Unity returns -1 for a layer name that is not defined. This stub instead appends the
        /// unknown name and returns its new index. For example, the first unknown name gets 6 after
        /// the six built-in entries, and asking for that name again gives 6 again.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            int i = names.IndexOf(layerName);
            if (i >= 0) return i;
            names.Add(layerName);
            return names.Count - 1;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }
}

namespace UnityEngine.AI
{
    /// <summary>Moves its transform straight toward destination at speed each frame, stopping within
    /// stoppingDistance; Stop/Resume hold it, and so does disabling it.</summary>
    public class NavMeshAgent : Behaviour
    {
        private static readonly List<NavMeshAgent> agents = new List<NavMeshAgent>();
        private Vector3 dest;
        private bool hasDestination;
        private bool stopped;

        public float speed = 3.5f;
        public float stoppingDistance;
        public float angularSpeed = 120f;
        public float acceleration = 8f;
        public float radius = 0.5f;

        public NavMeshAgent() { agents.Add(this); }

        public Vector3 destination
        {
            get { return hasDestination ? dest : transform.position; }
            set { dest = value; hasDestination = true; }
        }

        /// <summary>
        /// Unity is true here only when the agent stands on a baked navigation mesh. This stub has
        /// no mesh and reports true whenever the agent is enabled and its object is active.
        /// </summary>
        public bool isOnNavMesh { get { return enabled && gameObject.activeInHierarchy; } }

        public void Stop() { stopped = true; }
        public void Resume() { stopped = false; }

        /// <summary>A new scene brings a new navigation mesh: the old paths are gone.</summary>
        internal static void ClearPaths()
        {
            foreach (NavMeshAgent a in agents) a.hasDestination = false;
        }

        /// <summary>
        /// There is no pathfinding or obstacle avoidance: each agent moves in a straight line at
        /// full speed with no acceleration and turns instantly. For example, with speed 3.5 and dt
        /// 0.1, an agent 2 units from its stopping point moves 0.35.
        /// </summary>
        internal static void MoveAll(float dt)
        {
            agents.RemoveAll(a => a.destroyed);
            foreach (NavMeshAgent a in agents.ToArray())
            {
                if (a.go == null || !a.hasDestination || a.stopped || !a.enabled || !a.gameObject.activeInHierarchy) continue;
                Transform tr = a.transform;
                Vector3 to = a.dest - tr.position;
                float left = to.magnitude - a.stoppingDistance;
                if (left <= 1E-04f) continue;
                float step = Math.Min(a.speed * dt, left);
                tr.position = tr.position + to.normalized * step;
                tr.LookAt(new Vector3(a.dest.x, tr.position.y, a.dest.z));
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    /// <summary>Scenes come from the table the host registers: a name and a builder that makes the
    /// scene's objects. A load runs at the start of the next frame: a Single load destroys what
    /// DontDestroyOnLoad does not keep; Awake of the new scripts runs after the build and after their
    /// unset inspector fields got placeholders, as a loaded scene would have them.</summary>
    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> table = new Dictionary<string, Action>();
        private static readonly List<KeyValuePair<string, KeyValuePair<LoadSceneMode, AsyncOperation>>> pending = new List<KeyValuePair<string, KeyValuePair<LoadSceneMode, AsyncOperation>>>();

        /// <summary>The last scene loaded in Single mode, and every scene loaded since.</summary>
        public static string activeSceneName = "";
        public static readonly List<string> loadedScenes = new List<string>();

        /// <summary>Called after each load, for the host to report it.</summary>
        public static Action<string, LoadSceneMode> onLoaded;

        public static void RegisterScene(string name, Action build) { table[name] = build; }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (sceneName == null || !table.ContainsKey(sceneName))
            {
                Console.Error.WriteLine("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            AsyncOperation op = new AsyncOperation();
            pending.Add(new KeyValuePair<string, KeyValuePair<LoadSceneMode, AsyncOperation>>(sceneName, new KeyValuePair<LoadSceneMode, AsyncOperation>(mode, op)));
            return op;
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) { LoadSceneAsync(sceneName, mode); }

        internal static void Reset()
        {
            pending.Clear();
            loadedScenes.Clear();
            activeSceneName = "";
        }

        internal static void RunPending()
        {
            while (pending.Count > 0)
            {
                var p = pending[0];
                pending.RemoveAt(0);
                Build(p.Key, p.Value.Key);
                p.Value.Value.progress = 1f;
                p.Value.Value.isDone = true;
            }
        }

        /// <summary>Builds a scene now (the host's boot, and each pending load).</summary>
        public static void Build(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                EngineLoop.UnloadScene();
                UnityEngine.AI.NavMeshAgent.ClearPaths();
                loadedScenes.Clear();
                activeSceneName = sceneName;
            }
            loadedScenes.Add(sceneName);
            List<MonoBehaviour> held = new List<MonoBehaviour>(), built = new List<MonoBehaviour>();
            List<MonoBehaviour> outer = EngineLoop.pendingAwake, outerBuilt = EngineLoop.building;
            EngineLoop.pendingAwake = held;
            EngineLoop.building = built;
            try
            {
                table[sceneName]();
                for (int i = 0; i < built.Count; i++)
                    InspectorFill.Fill(built[i], built[i].gameObject.placeholderDepth);
            }
            finally
            {
                EngineLoop.pendingAwake = outer;
                EngineLoop.building = outerBuilt;
            }
            EngineLoop.FlushAwake(held);
            if (onLoaded != null) onLoaded(sceneName, mode);
        }
    }
}
