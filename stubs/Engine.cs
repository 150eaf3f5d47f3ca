// Stand-in for the Unity engine (UnityEngine): objects, components, hierarchy, MonoBehaviour messages,
// coroutines, Invoke, Instantiate, Destroy, tags, placeholders for art and inspector references, and
// the frame loop (EngineLoop) that the host and the tests drive. One thread, simulated time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string objName = "";

        public virtual string name
        {
            get { return objName; }
            set { objName = value; }
        }

        internal static bool IsAlive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = !IsAlive(a), bn = !IsAlive(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object ? this == (Object)o : (o == null && !IsAlive(this)); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name; }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original, null, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Clone(original, null, true, position, rotation);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloner.Clone(original, parent, false, Vector3.zero, Quaternion.identity);
        }

        public static void Destroy(Object obj) { EngineLoop.QueueDestroy(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // Unity keeps only root objects; for a child the call does nothing.
            if (go != null && go.transform.parent == null) go.keepOnLoad = true;
        }

        /// <summary>The components of a type on the live active objects.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            // Only components are gathered, so asking for GameObject gives an empty array here,
            // while Unity's FindObjectsOfType returns the active GameObjects themselves.
            foreach (GameObject g in EngineLoop.AllObjects())
            {
                if (!g.activeInHierarchy) continue;
                foreach (Component c in g.GetComponents(typeof(T))) found.Add(c as T);
            }
            return found.ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] found = FindObjectsOfType<T>();
            return found.Length > 0 ? found[0] : null;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public bool activeSelf { get; internal set; } = true;
        internal bool keepOnLoad;
        internal bool placeholder;
        internal int placeholderDepth;
        internal bool isAsset;
        private Transform tr;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            tr = new Transform();
            Attach(tr);
            EngineLoop.Register(this);
        }

        public Transform transform { get { return tr; } }
        public GameObject gameObject { get { return this; } }

        public bool activeInHierarchy
        {
            get { return !isAsset && activeSelf && !destroyed && (tr.parent == null || tr.parent.gameObject.activeInHierarchy); }
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            EngineLoop.ActiveChanged(this, was);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (placeholder && EngineLoop.building == null) InspectorFill.Fill(c, placeholderDepth);
            EngineLoop.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            if (placeholder && !destroyed)
            {
                Type concrete = Placeholders.Concrete(type);
                if (concrete != null) return AddComponent(concrete);
            }
            return null;
        }

        public Component[] GetComponents(Type type)
        {
            return components.FindAll(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray();
        }

        /// <summary>
        /// Inactive children and their components are included here, unlike Unity's
        /// GetComponentsInChildren&lt;T&gt;(), which skips inactive objects unless includeInactive
        /// is passed.
        /// </summary>
        public T[] GetComponentsInChildren<T>() where T : class
        {
            List<T> found = new List<T>();
            Collect(this, found);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject g, List<T> found) where T : class
        {
            foreach (Component c in g.components)
                if (c is T && !c.destroyed) found.Add(c as T);
            foreach (Transform child in g.tr.children) Collect(child.gameObject, found);
        }

        /// <summary>
        /// Any tag string is accepted and an unknown one just gives null, whereas Unity throws a
        /// UnityException for a tag not defined in the Tag Manager.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject g in EngineLoop.Objects())
                if (g.tag == tag && g.activeInHierarchy) return g;
            return null;
        }

        /// <summary>
        /// An undefined tag gives an empty array here; Unity throws for it, as with
        /// FindGameObjectWithTag.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject g in EngineLoop.Objects())
                if (g.tag == tag && g.activeInHierarchy) found.Add(g);
            return found.ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }

        public override string name
        {
            get { return go != null ? go.name : base.name; }
            set { if (go != null) go.name = value; else base.name = value; }
        }

        public T GetComponent<T>() where T : class { return go.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>() where T : class { return go.GetComponentsInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field in this stub, so changing it calls no OnEnable or OnDisable, which Unity
        /// calls when a Behaviour's enabled property changes; here it only gates Start and Update
        /// in EngineLoop.Runs.
        /// </summary>
        public bool enabled = true;
    }

    public class Transform : Component
    {
        internal Transform parentTr;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            // World position here is the sum of the local positions up the chain, while Unity also
            // applies each parent's rotation and scale: a child at local (1,0,0) under a parent at
            // (10,0,0) with scale 2 gives 11 here but 12 in Unity.
            get { return parentTr == null ? localPosition : parentTr.position + localPosition; }
            set { localPosition = parentTr == null ? value : value - parentTr.position; }
        }

        public Quaternion rotation
        {
            // Gets and sets the local rotation, whereas Unity's rotation is the world rotation
            // built from the parents' rotations, so the two agree only at a root or under
            // unrotated parents.
            get { return localRotation; }
            set { localRotation = value; }
        }

        public Transform root { get { return parentTr == null ? this : parentTr.root; } }

        /// <summary>Setting the parent keeps the world position, as Unity does.</summary>
        public Transform parent
        {
            get { return parentTr; }
            set { SetParentKeep(value, true); }
        }

        internal void SetParentKeep(Transform p, bool keepWorld)
        {
            Vector3 world = position;
            bool was = go.activeInHierarchy;
            if (parentTr != null) parentTr.children.Remove(this);
            parentTr = p;
            if (p != null) p.children.Add(this);
            // Only the world position is kept across the reparenting, while Unity's parent setter
            // also keeps the world rotation and scale.
            if (keepWorld) position = world;
            EngineLoop.ActiveChanged(go, was);
        }

        /// <summary>Finds a child by a "a/b" path; on a placeholder a missing child is made.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children)
                    if (c.go.name == part && !c.destroyed) { next = c; break; }
                if (next == null)
                {
                    if (!t.go.placeholder) return null;
                    next = Placeholders.Make(part, t.go.placeholderDepth).transform;
                    next.SetParentKeep(t, false);
                }
                t = next;
            }
            return t;
        }

        public void LookAt(Vector3 worldPosition) { localRotation = Quaternion.LookAlong(worldPosition - position); }
        public void LookAt(Transform target) { LookAt(target.position); }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.StartCoroutine(this, routine); }
        public void StopCoroutine(IEnumerator routine) { EngineLoop.StopCoroutines(this, routine, null); }
        public void StopCoroutine(Coroutine routine) { EngineLoop.StopCoroutines(this, null, routine); }
        public void StopAllCoroutines() { EngineLoop.StopCoroutines(this, null, null); }
        public void Invoke(string methodName, float time) { EngineLoop.Invoke(this, methodName, time); }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal int steppedFrame;
        internal float waitScaled = -1f;
        internal float waitReal = -1f;
        internal object waitOn;
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime : YieldInstruction
    {
        internal float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    /// <summary>Makes the blank placeholders that stand for art, prefabs and inspector references:
    /// GameObjects whose GetComponent adds the asked component and whose Find adds the asked child.</summary>
    public static class Placeholders
    {
        public const int MaxDepth = 3;

        public static GameObject Make(string name, int depth)
        {
            GameObject g = new GameObject(name);
            g.placeholder = true;
            g.placeholderDepth = depth;
            return g;
        }

        /// <summary>A placeholder object for a reference of the given type: a GameObject, a component on a
        /// new placeholder, or a plain asset (clip, sprite, material...).</summary>
        public static Object For(Type type, string name, int depth)
        {
            if (type == typeof(GameObject)) return Make(name, depth);
            if (type == typeof(Transform)) return Make(name, depth).transform;
            if (typeof(Component).IsAssignableFrom(type))
            {
                Type concrete = Concrete(type);
                if (concrete == null) return null;
                GameObject g = Make(name, depth);
                return g.GetComponent(concrete);
            }
            if (type.IsAbstract || type == typeof(Object)) return null;
            Object asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }

        internal static Type Concrete(Type type)
        {
            if (type == typeof(Renderer)) return typeof(MeshRenderer);
            if (type == typeof(Collider)) return typeof(BoxCollider);
            if (type == typeof(Transform) || type.IsAbstract || type.IsInterface || !typeof(Component).IsAssignableFrom(type)) return null;
            return type;
        }
    }

    /// <summary>What a loaded scene does to its scripts' serialized fields: null references become
    /// placeholders (children of the script's object), null strings "", null arrays and lists empty,
    /// null elements of object arrays placeholders.</summary>
    public static class InspectorFill
    {
        private static readonly HashSet<KeyValuePair<Component, string>> unset = new HashSet<KeyValuePair<Component, string>>();

        /// <summary>Fields the scene leaves None: runtime references the script sets itself.</summary>
        public static void LeaveUnset(Component c, params string[] fields)
        {
            foreach (string f in fields) unset.Add(new KeyValuePair<Component, string>(c, f));
        }

        public static void Fill(Component c, int depth)
        {
            if (c.GetType().Assembly == typeof(Object).Assembly && !(c is MonoBehaviour)) return;
            foreach (FieldInfo f in Cloner.SerializedFields(c.GetType()))
            {
                if (unset.Contains(new KeyValuePair<Component, string>(c, f.Name))) continue;
                object v = f.GetValue(c);
                Type t = f.FieldType;
                if (t == typeof(string)) { if (v == null) f.SetValue(c, ""); continue; }
                if (typeof(Object).IsAssignableFrom(t))
                {
                    if (!Object.IsAlive(v as Object) && depth < Placeholders.MaxDepth)
                        f.SetValue(c, Child(c, t, f.Name, depth));
                    continue;
                }
                if (t.IsArray && t.GetArrayRank() == 1)
                {
                    Type e = t.GetElementType();
                    if (v == null) { f.SetValue(c, Array.CreateInstance(e, 0)); continue; }
                    if (!typeof(Object).IsAssignableFrom(e) || depth >= Placeholders.MaxDepth) continue;
                    Array a = (Array)v;
                    for (int i = 0; i < a.Length; i++)
                        if (!Object.IsAlive(a.GetValue(i) as Object)) a.SetValue(Child(c, e, f.Name + i, depth), i);
                    continue;
                }
                if (v == null && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                    f.SetValue(c, Activator.CreateInstance(t));
            }
        }

        private static Object Child(Component owner, Type t, string name, int depth)
        {
            Object o = Placeholders.For(t, name, depth + 1);
            GameObject g = o as GameObject ?? (o as Component)?.gameObject;
            if (g != null) g.transform.SetParentKeep(owner.transform, false);
            return o;
        }
    }

    /// <summary>Instantiate: deep copy of a hierarchy, its components and their serialized fields, with
    /// references inside the copy pointed at the copy; Awake runs on the new components.</summary>
    internal static class Cloner
    {
        private static readonly Dictionary<Type, List<FieldInfo>> serializedCache = new Dictionary<Type, List<FieldInfo>>();
        private static readonly Dictionary<Type, List<FieldInfo>> allCache = new Dictionary<Type, List<FieldInfo>>();

        internal static Object Clone(Object original, Transform parent, bool placed, Vector3 pos, Quaternion rot)
        {
            if (!Object.IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                Object asset = (Object)Activator.CreateInstance(original.GetType(), true);
                foreach (FieldInfo f in AllFields(original.GetType())) f.SetValue(asset, f.GetValue(original));
                asset.destroyed = false;
                asset.name = original.name + "(Clone)";
                return asset;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<Component> made = new List<Component>();
            GameObject copy = CopyTree(srcGo, map, made);
            copy.name = srcGo.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component) CopyFields((Component)pair.Key, (Component)pair.Value, map);
            if (parent != null) copy.transform.SetParentKeep(parent, false);
            if (placed)
            {
                copy.transform.position = pos;
                copy.transform.localRotation = rot;
            }
            EngineLoop.Register(copy, true);
            foreach (Component c in made) EngineLoop.ComponentAdded(c);
            return map[original];
        }

        private static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map, List<Component> made)
        {
            GameObject g = new GameObject(src.name);
            EngineLoop.Unregister(g);
            g.tag = src.tag;
            g.layer = src.layer;
            g.activeSelf = src.activeSelf;
            g.placeholder = src.placeholder;
            g.placeholderDepth = src.placeholderDepth;
            map[src] = g;
            map[src.transform] = g.transform;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                g.Attach(n);
                map[c] = n;
                made.Add(n);
            }
            foreach (Transform child in src.transform.children)
            {
                if (child.destroyed) continue;
                GameObject cg = CopyTree(child.gameObject, map, made);
                cg.transform.parentTr = g.transform;
                g.transform.children.Add(cg.transform);
            }
            return g;
        }

        private static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            bool engineType = src.GetType().Assembly == typeof(Object).Assembly;
            IEnumerable<FieldInfo> fields = engineType ? AllFields(src.GetType()) : SerializedFields(src.GetType());
            foreach (FieldInfo f in fields)
            {
                if (f.DeclaringType == typeof(Transform) && f.FieldType != typeof(Vector3) && f.FieldType != typeof(Quaternion)) continue;
                f.SetValue(dst, CopyValue(f.GetValue(src), map));
            }
        }

        private static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            Object o = v as Object;
            if (o != null) return map.TryGetValue(o, out Object m) ? m : o;
            Array a = v as Array;
            if (a != null && a.Rank == 1)
            {
                Array n = (Array)a.Clone();
                for (int i = 0; i < n.Length; i++) n.SetValue(CopyValue(n.GetValue(i), map), i);
                return n;
            }
            IList list = v as IList;
            if (list != null && v.GetType().IsGenericType)
            {
                IList n = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in list) n.Add(CopyValue(e, map));
                return n;
            }
            // Instances of plain serializable classes, including elements of arrays and lists of
            // them, come back as the same reference, so the clone shares them with the original,
            // while Unity's Instantiate gives the clone its own copies.
            return v;
        }

        /// <summary>The fields Unity serializes on a script: public or [SerializeField], not static, of a
        /// serializable type (no jagged arrays, dictionaries or delegates).</summary>
        internal static List<FieldInfo> SerializedFields(Type type)
        {
            if (serializedCache.TryGetValue(type, out List<FieldInfo> list)) return list;
            list = new List<FieldInfo>();
            for (Type t = type; t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized) continue;
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (!Serializable(f.FieldType, true)) continue;
                    list.Add(f);
                }
            }
            serializedCache[type] = list;
            return list;
        }

        private static bool Serializable(Type t, bool allowContainer)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(Vector3) || t == typeof(Quaternion) || t == typeof(Color)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (allowContainer && t.IsArray && t.GetArrayRank() == 1) return Serializable(t.GetElementType(), false);
            if (allowContainer && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0], false);
            // Only classes pass this last test, so a [Serializable] struct field is not treated as
            // serialized here, though Unity serializes such structs; the only struct types counted
            // are Vector3, Quaternion and Color.
            return t.IsClass && t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && !typeof(IEnumerable).IsAssignableFrom(t);
        }

        private static List<FieldInfo> AllFields(Type type)
        {
            if (allCache.TryGetValue(type, out List<FieldInfo> list)) return list;
            list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (t != typeof(Behaviour) && t != typeof(MonoBehaviour) || f.Name == "enabled") list.Add(f);
            allCache[type] = list;
            return list;
        }
    }
}
