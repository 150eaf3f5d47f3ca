// Stand-in for the Unity engine's player loop: each Frame advances Time by a fixed step, runs pending
// scene loads, Start, trigger contacts (EnginePhysics.cs), Update, NavMeshAgent movement, Invoke and
// coroutines, then the Destroys of the frame. Awake runs when a component comes alive on an active
// object. Exceptions in the game's code are logged and the loop goes on, as in Unity; they are kept in
// Errors.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.AI;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public const float FrameStep = 1f / 30f;

        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<float, KeyValuePair<MonoBehaviour, MethodInfo>>> invokes = new List<KeyValuePair<float, KeyValuePair<MonoBehaviour, MethodInfo>>>();
        private static readonly List<Object> toDestroy = new List<Object>();
        private static readonly Dictionary<Type, MethodInfo[]> messages = new Dictionary<Type, MethodInfo[]>();
        internal static List<MonoBehaviour> pendingAwake;
        internal static List<MonoBehaviour> building;

        /// <summary>Exceptions thrown by the game's code, in the order they happened.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        public static int frameCount;

        internal static IEnumerable<GameObject> Objects() { return objects.ToArray(); }

        /// <summary>Every live object whose root is kept by DontDestroyOnLoad or not, in creation order.</summary>
        public static GameObject[] AllObjects() { return objects.ToArray(); }

        internal static void Register(GameObject g) { objects.Add(g); }

        internal static void Register(GameObject g, bool recursive)
        {
            objects.Add(g);
            if (recursive) foreach (Transform c in g.transform.children) Register(c.gameObject, true);
        }

        internal static void Unregister(GameObject g) { objects.Remove(g); }

        /// <summary>Destroys every object and forgets all state; time starts again at 0.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects.ToArray()) Kill(g);
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            toDestroy.Clear();
            Errors.Clear();
            frameCount = 0;
            Time.Reset();
            Input.Clear();
            TriggerContacts.Clear();
            Resources.Clear();
            PlayerPrefs.Forget();
            UnityEngine.SceneManagement.SceneManager.Reset();
        }

        public static void Log(Exception e)
        {
            Errors.Add(e);
            Console.Error.WriteLine("Exception: " + (e.InnerException ?? e));
        }

        private static MethodInfo Message(Type t, int index)
        {
            if (!messages.TryGetValue(t, out MethodInfo[] found))
            {
                found = new MethodInfo[3];
                // Only these three messages are ever looked up and sent; Unity also sends messages
                // such as OnEnable, OnDisable, LateUpdate, FixedUpdate and OnDestroy, none of
                // which this loop calls.
                string[] names = { "Awake", "Start", "Update" };
                for (int i = 0; i < 3; i++)
                    for (Type k = t; k != null && k != typeof(MonoBehaviour); k = k.BaseType)
                    {
                        MethodInfo m = k.GetMethod(names[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                        if (m != null) { found[i] = m; break; }
                    }
                messages[t] = found;
            }
            return found[index];
        }

        private static void Send(MonoBehaviour b, int index)
        {
            MethodInfo m = Message(b.GetType(), index);
            if (m == null) return;
            try
            {
                object r = m.Invoke(b, null);
                if (r is IEnumerator) StartCoroutine(b, (IEnumerator)r);
            }
            catch (TargetInvocationException e) { Log(e); }
        }

        internal static void ComponentAdded(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null) return;
            behaviours.Add(b);
            if (building != null) building.Add(b);
            if (c.gameObject.activeInHierarchy) Awake(b);
        }

        private static void Awake(MonoBehaviour b)
        {
            if (b.awoken) return;
            if (pendingAwake != null) { if (!pendingAwake.Contains(b)) pendingAwake.Add(b); return; }
            b.awoken = true;
            Send(b, 0);
        }

        /// <summary>Runs the Awakes held back while a scene was being built.</summary>
        internal static void FlushAwake(List<MonoBehaviour> held)
        {
            foreach (MonoBehaviour b in held)
                if (!b.destroyed && b.gameObject.activeInHierarchy) Awake(b);
        }

        internal static void ActiveChanged(GameObject g, bool wasActive)
        {
            bool now = g.activeInHierarchy;
            if (now == wasActive) return;
            Walk(g, now);
        }

        private static void Walk(GameObject g, bool nowActive)
        {
            if (!nowActive || g.activeInHierarchy)
            {
                foreach (Component c in g.components.ToArray())
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if (b == null) continue;
                    if (nowActive) Awake(b);
                    else StopCoroutines(b, null, null);
                }
            }
            foreach (Transform child in g.transform.children.ToArray())
                if (child.gameObject.activeSelf) Walk(child.gameObject, nowActive);
        }

        private static bool Runs(MonoBehaviour b)
        {
            return !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (owner.destroyed || !owner.gameObject.activeInHierarchy)
            {
                Console.Error.WriteLine("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        private static void Step(Coroutine c)
        {
            c.steppedFrame = frameCount;
            c.waitScaled = -1f;
            c.waitReal = -1f;
            c.waitOn = null;
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Log(e); more = false; }
            if (!more) { c.done = true; coroutines.Remove(c); return; }
            object y = c.routine.Current;
            if (y is WaitForSeconds) c.waitScaled = Time.time + ((WaitForSeconds)y).seconds;
            else if (y is WaitForSecondsRealtime) c.waitReal = Time.unscaledTime + ((WaitForSecondsRealtime)y).seconds;
            else if (y is AsyncOperation || y is Coroutine) c.waitOn = y;
            else if (y is IEnumerator) c.waitOn = StartCoroutine(c.owner, (IEnumerator)y);
        }

        private static bool Ready(Coroutine c)
        {
            if (c.steppedFrame == frameCount) return false;
            if (c.waitScaled >= 0f) return Time.time >= c.waitScaled - 1E-05f;
            if (c.waitReal >= 0f) return Time.unscaledTime >= c.waitReal - 1E-05f;
            if (c.waitOn is AsyncOperation) return ((AsyncOperation)c.waitOn).isDone;
            if (c.waitOn is Coroutine) return ((Coroutine)c.waitOn).done;
            return true;
        }

        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine, Coroutine which)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.owner != (object)owner) continue;
                if (routine != null && c.routine != routine) continue;
                if (which != null && c != which) continue;
                c.done = true;
                coroutines.Remove(c);
            }
        }

        internal static void Invoke(MonoBehaviour owner, string name, float delay)
        {
            MethodInfo m = null;
            for (Type k = owner.GetType(); k != null && m == null; k = k.BaseType)
                m = k.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            if (m == null) { Console.Error.WriteLine("Trying to Invoke method: " + owner.GetType().Name + "." + name + " couldn't be called."); return; }
            invokes.Add(new KeyValuePair<float, KeyValuePair<MonoBehaviour, MethodInfo>>(Time.time + delay, new KeyValuePair<MonoBehaviour, MethodInfo>(owner, m)));
        }

        internal static void QueueDestroy(Object obj)
        {
            if (Object.IsAlive(obj) && !toDestroy.Contains(obj)) toDestroy.Add(obj);
        }

        private static void Kill(Object obj)
        {
            if (!Object.IsAlive(obj)) return;
            GameObject g = obj as GameObject;
            if (g != null)
            {
                g.destroyed = true;
                foreach (Transform child in g.transform.children.ToArray()) Kill(child.gameObject);
                foreach (Component c in g.components.ToArray()) Kill(c);
                if (g.transform.parentTr != null) g.transform.parentTr.children.Remove(g.transform);
                objects.Remove(g);
                return;
            }
            Component comp = obj as Component;
            if (comp != null)
            {
                // Destroying a Transform here queues its whole GameObject for destruction, while
                // Unity refuses with an error and leaves the object in place.
                if (comp is Transform && !comp.gameObject.destroyed) { QueueDestroy(comp.gameObject); return; }
                MonoBehaviour b = comp as MonoBehaviour;
                if (b != null)
                {
                    StopCoroutines(b, null, null);
                    invokes.RemoveAll(p => p.Value.Key == (object)b);
                    behaviours.Remove(b);
                }
                comp.gameObject.components.Remove(comp);
            }
            obj.destroyed = true;
        }

        /// <summary>Destroys every root object that DontDestroyOnLoad does not keep (a plain scene load).</summary>
        internal static void UnloadScene()
        {
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && g.transform.parentTr == null && !g.keepOnLoad) Kill(g);
        }

        /// <summary>One frame of the player loop.</summary>
        public static void Frame()
        {
            frameCount++;
            Time.Advance(FrameStep);
            UnityEngine.SceneManagement.SceneManager.RunPending();

            for (int guard = 0; guard < 20; guard++)
            {
                List<MonoBehaviour> starting = behaviours.FindAll(b => !b.started && Runs(b));
                if (starting.Count == 0) break;
                foreach (MonoBehaviour b in starting)
                {
                    if (b.started || !Runs(b)) continue;
                    b.started = true;
                    Send(b, 1);
                }
            }
            TriggerContacts.Step();
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.started && Runs(b)) Send(b, 2);

            NavMeshAgent.MoveAll(Time.deltaTime);

            foreach (var inv in invokes.ToArray())
            {
                if (inv.Key > Time.time + 1E-05f || inv.Value.Key.destroyed) continue;
                invokes.Remove(inv);
                try { inv.Value.Value.Invoke(inv.Value.Key, null); }
                catch (TargetInvocationException e) { Log(e); }
            }
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && Ready(c)) Step(c);

            Input.Clear();
            foreach (Object o in toDestroy.ToArray()) Kill(o);
            toDestroy.Clear();
        }

        /// <summary>Runs frames for the given simulated seconds (at least one frame).</summary>
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Ceiling(seconds / FrameStep - 1E-03));
            for (int i = 0; i < frames; i++) Frame();
        }
    }
}
