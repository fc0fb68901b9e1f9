// Stand-in for the Unity engine's object model (UnityEngine): Object, GameObject, Component, Behaviour,
// MonoBehaviour with its life cycle, coroutines, Invoke and SendMessage, and the frame loop the host drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's object model and player loop for a host that registers scene builder
    /// callbacks, loads one and advances it a frame at a time with Engine.Step. A frame runs Start
    /// for newly awoken scripts, then Update, built-in frame updates, coroutines, LateUpdate,
    /// OnGUI, due Invoke calls, end-of-frame coroutines, due destroys and finally a requested level
    /// load, in that order. Objects compare equal to null once destroyed, as in Unity. Exceptions
    /// thrown by game callbacks and coroutines are recorded in Engine.exceptions, and the frame
    /// goes on.
    /// </summary>
    public class Object
    {
        static int nextId;
        internal bool destroyed, destroying;
        internal int id = ++nextId;
        public virtual string name { get; set; }

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b) {
            bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object other ? this == other : (o == null && destroyed); }
        public override int GetHashCode() { return id; }
        public int GetInstanceID() { return id; }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static void Destroy(Object o) { Destroy(o, 0f); }
        public static void Destroy(Object o, float t) { if (o) Engine.ScheduleDestroy(o, Time.time + t); }
        /// <summary>
        /// The argument is cast to GameObject, so passing a component throws InvalidCastException
        /// in this stub. Unity's Instantiate also accepts a component: it clones that component's
        /// whole GameObject and returns the matching copied component.
        /// </summary>
        public static Object Instantiate(Object original) { return Engine.Clone((GameObject)original); }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// This stub only constructs the object. Unity's CreateInstance also calls the new
        /// instance's Awake and OnEnable.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject, new() { return new T(); }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf_ = true;
        public int layer;
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] types) {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.Register(this);
            foreach (Type t in types) AddComponent(t);
        }

        public bool activeSelf { get { return activeSelf_; } }
        public bool activeInHierarchy { get { return !destroyed && activeSelf_ && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public bool active { get { return activeInHierarchy; } }
        public void SetActiveRecursively(bool value) {
            var before = Engine.ActiveBehaviours(this);
            foreach (Transform t in transform.SelfAndDescendants()) t.gameObject.activeSelf_ = value;
            Engine.ActivationChanged(this, before);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type) {
            // This stub swaps the abstract Collider and Renderer types for BoxCollider and
            // MeshRenderer. Unity refuses to add an abstract component type and returns null.
            if (type == typeof(Collider)) type = typeof(BoxCollider);
            if (type == typeof(Renderer)) type = typeof(MeshRenderer);
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            Engine.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }
        public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
        public T GetComponentInChildren<T>() where T : class { return GetComponentsInChildren<T>(false).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() where T : class { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) {
            return transform.SelfAndDescendants().Where(t => includeInactive || t.gameObject.activeInHierarchy)
                .SelectMany(t => t.gameObject.components).Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();
        }
        public T[] GetComponents<T>() where T : class { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }

        public void SendMessage(string method, object value) { SendMessage(method, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string method, SendMessageOptions options) { SendMessage(method, null, options); }
        public void SendMessage(string method, object value, SendMessageOptions options) {
            bool received = false;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && !c.destroyed) received |= Engine.Call(mb, method, value, true);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + method + " has no receiver!");
        }

        public static GameObject Find(string name) {
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject g in Engine.objects.ToArray()) {
                if (g.name != parts[0] || !g.activeInHierarchy) continue;
                Transform t = g.transform;
                for (int i = 1; i < parts.Length && t != null; i++) t = t.Find(parts[i]);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        public Animation animation { get { return GetComponent<Animation>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public GameObject gameObject { get { return this; } }
    }

    public class Component : Object
    {
        GameObject go;
        public GameObject gameObject { get { return go; } internal set { go = value; } }
        public Transform transform { get { return go?.transform; } }
        public override string name { get { return go?.name; } set { go.name = value; } }

        public T GetComponent<T>() where T : class { return go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public T GetComponentInChildren<T>() where T : class { return go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() where T : class { return go.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class { return go.GetComponentsInChildren<T>(includeInactive); }
        public T[] GetComponents<T>() where T : class { return go.GetComponents<T>(); }

        public Animation animation { get { return go.animation; } }
        public AudioSource audio { get { return go.audio; } }
        public Camera camera { get { return go.camera; } }
        public Collider collider { get { return go.collider; } }
        public Renderer renderer { get { return go.renderer; } }
        public Rigidbody rigidbody { get { return go.rigidbody; } }
    }

    public class Behaviour : Component
    {
        bool enabled_ = true;
        internal bool awoken, started, onEnabled;
        public bool enabled {
            get { return enabled_; }
            set { if (enabled_ == value) return; enabled_ = value; Engine.EnabledChanged(this); }
        }
        internal bool isActiveAndEnabled { get { return enabled_ && !destroyed && gameObject.activeInHierarchy; } }
    }

    public class Rigidbody : Component { public bool freezeRotation; }

    // Marker types a coroutine can yield.
    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public class WaitForEndOfFrame : YieldInstruction { }
    public class AsyncOperation : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal IEnumerator routine;
        internal bool done;
        internal object waitingOn;
        internal float resumeAt;
        internal int lastFrame = -1;
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value) {
            MethodInfo m = Engine.FindMethod(GetType(), methodName, value);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : new object[0]);
            return Engine.StartCoroutine(this, routine, methodName);
        }
        public void StopCoroutine(string methodName) {
            foreach (Coroutine c in coroutines.ToArray()) if (c.methodName == methodName) Engine.StopRoutine(c);
        }
        public void StopAllCoroutines() { foreach (Coroutine c in coroutines.ToArray()) Engine.StopRoutine(c); }

        public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.PendingInvoke { target = this, method = methodName, at = Time.time + time }); }
        public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.target == (object)this && i.method == methodName); }
    }

    /// <summary>The player loop: the host registers scenes, loads one and steps frames.</summary>
    public static class Engine
    {
        internal class PendingInvoke { public MonoBehaviour target; public string method; public float at; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        static readonly List<(Object obj, float at)> pendingDestroys = new List<(Object, float)>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
        static string levelToLoad;
        internal static bool building;
        public static int frameCount { get; private set; }
        /// <summary>Exceptions the game threw in its callbacks (Unity logs them and goes on).</summary>
        public static readonly List<Exception> exceptions = new List<Exception>();

        public static void RegisterScene(string name, Action builder) { scenes[name] = builder; }
        public static IEnumerable<GameObject> Objects { get { return objects.Where(o => !o.destroyed).ToArray(); } }

        /// <summary>Forgets every object, timer and cached setting: a fresh start of the player.</summary>
        public static void Reset() {
            foreach (GameObject g in objects.ToArray()) if (g.transform.parent == null) DestroyNow(g);
            objects.Clear(); invokes.Clear(); pendingDestroys.Clear(); exceptions.Clear();
            levelToLoad = null; frameCount = 0;
            Time.Reset(); Input.Reset(); PlayerPrefs.Unload(); QualitySettings.Reset(); GUI.Reset(); Application.loadedLevelName = "";
            Screen.SetResolution(1024, 768, true);
        }

        /// <summary>Loads a scene at once: destroys the current one and builds the registered scene.</summary>
        public static void LoadScene(string name) {
            if (!scenes.TryGetValue(name, out Action builder)) { Debug.LogError("Level '" + name + "' couldn't be loaded"); return; }
            foreach (GameObject g in objects.ToArray()) if (g.transform.parent == null && !g.destroyed) DestroyNow(g);
            Application.loadedLevelName = name;
            int first = objects.Count;
            building = true;
            try { builder(); } finally { building = false; }
            foreach (GameObject g in objects.Skip(first).ToArray())
                foreach (Component c in g.components.ToArray()) if (c is Behaviour b) WakeIfActive(b);
        }

        public static void Step() {
            frameCount++;
            Time.Advance();
            foreach (Behaviour b in AllBehaviours()) {
                if (b is MonoBehaviour mb && !mb.started && mb.awoken && mb.isActiveAndEnabled) { mb.started = true; Call(mb, "Start", null, false); }
            }
            foreach (Behaviour b in AllBehaviours())
                if (b is MonoBehaviour mb && mb.started && mb.isActiveAndEnabled) Call(mb, "Update", null, false);
            Engine.UpdateBuiltins();
            RunCoroutines(false);
            foreach (Behaviour b in AllBehaviours())
                if (b is MonoBehaviour mb && mb.started && mb.isActiveAndEnabled) Call(mb, "LateUpdate", null, false);
            GUI.BeginFrame();
            foreach (Behaviour b in AllBehaviours())
                if (b is MonoBehaviour mb && mb.started && mb.isActiveAndEnabled) Call(mb, "OnGUI", null, false);
            GUI.EndFrame();
            foreach (PendingInvoke i in invokes.Where(i => i.at <= Time.time + 1e-4f).ToArray()) {
                invokes.Remove(i);
                if (i.target && i.target.isActiveAndEnabled) Call(i.target, i.method, null, false, true);
            }
            RunCoroutines(true);
            foreach (var d in pendingDestroys.Where(d => d.at <= Time.time + 1e-4f).ToArray()) { pendingDestroys.Remove(d); DestroyNow(d.obj); }
            Input.EndFrame();
            if (levelToLoad != null) {
                string name = levelToLoad;
                levelToLoad = null;
                LoadScene(name);
            }
        }

        internal static void RequestLevel(string name) { levelToLoad = name; }

        static Behaviour[] AllBehaviours() {
            return objects.ToArray().SelectMany(g => g.components.ToArray()).OfType<Behaviour>().ToArray();
        }

        static void UpdateBuiltins() {
            foreach (Component c in objects.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g.components.ToArray()))
                if (c is IFrameUpdated u && !c.destroyed) u.FrameUpdate();
        }

        internal static void Register(GameObject g) { objects.Add(g); }

        internal static void ComponentAdded(Component c) {
            if (!building && c is Behaviour b) WakeIfActive(b);
        }

        static void WakeIfActive(Behaviour b) {
            if (b.destroyed || !b.gameObject.activeInHierarchy) return;
            if (!b.awoken) { b.awoken = true; if (b is MonoBehaviour mb) Call(mb, "Awake", null, false); }
            if (b.isActiveAndEnabled && !b.onEnabled) { b.onEnabled = true; if (b is MonoBehaviour mb) Call(mb, "OnEnable", null, false); }
        }

        static void Disable(Behaviour b) {
            if (!b.onEnabled) return;
            b.onEnabled = false;
            if (b is MonoBehaviour mb) Call(mb, "OnDisable", null, false);
        }

        internal static List<Behaviour> ActiveBehaviours(GameObject g) {
            return g.transform.SelfAndDescendants().SelectMany(t => t.gameObject.components).OfType<Behaviour>().Where(b => b.onEnabled).ToList();
        }

        internal static void ActivationChanged(GameObject g, List<Behaviour> before) {
            if (building) return;
            foreach (Transform t in g.transform.SelfAndDescendants().ToArray()) {
                foreach (Component c in t.gameObject.components.ToArray()) {
                    if (!(c is Behaviour b)) continue;
                    if (t.gameObject.activeInHierarchy) WakeIfActive(b);
                    else {
                        if (before.Contains(b)) Disable(b);
                        if (b is MonoBehaviour mb) foreach (Coroutine co in mb.coroutines.ToArray()) StopRoutine(co);
                    }
                }
            }
        }

        internal static void EnabledChanged(Behaviour b) {
            if (building || !b.gameObject || !b.gameObject.activeInHierarchy) return;
            if (b.enabled) WakeIfActive(b); else Disable(b);
        }

        internal static void ScheduleDestroy(Object o, float at) { pendingDestroys.Add((o, at)); }

        internal static void DestroyNow(Object o) {
            if (ReferenceEquals(o, null) || o.destroyed) return;
            if (o is GameObject g) {
                // Every script of the tree is told first, while its siblings can still be found.
                Transform[] tree = g.transform.SelfAndDescendants().Reverse().ToArray();
                foreach (Transform t in tree) foreach (Component c in t.gameObject.components.ToArray()) if (c is Behaviour b) Disable(b);
                foreach (Transform t in tree) foreach (Component c in t.gameObject.components.ToArray()) DestroyComponent(c);
                foreach (Transform t in tree) {
                    foreach (Component c in t.gameObject.components) c.destroyed = true;
                    t.gameObject.destroyed = true;
                    objects.Remove(t.gameObject);
                }
                if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
            }
            else if (o is Component c) {
                // The stub silently keeps a Transform. Unity also keeps it, but logs an error that
                // a transform cannot be destroyed.
                if (c is Transform) return;
                DestroyComponent(c);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }

        static void DestroyComponent(Component c) {
            if (c.destroyed || c.destroying) return;
            c.destroying = true;
            if (c is Behaviour b) {
                Disable(b);
                if (b is MonoBehaviour mb) {
                    foreach (Coroutine co in mb.coroutines.ToArray()) StopRoutine(co);
                    invokes.RemoveAll(i => i.target == (object)mb);
                    if (b.awoken) Call(mb, "OnDestroy", null, false);
                }
            }
        }

        // ---- messages ----

        internal static MethodInfo FindMethod(Type type, string name, object value) {
            var key = (type, name);
            if (!methodCache.TryGetValue(key, out MethodInfo[] found)) {
                var list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && m.GetParameters().Length <= 1 && !list.Any(l => l.GetBaseDefinition() == m.GetBaseDefinition())));
                methodCache[key] = found = list.ToArray();
            }
            if (value != null) {
                MethodInfo withArg = found.FirstOrDefault(m => m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(value));
                if (withArg != null) return withArg;
            }
            return found.FirstOrDefault(m => m.GetParameters().Length == 0);
        }

        /// <summary>Calls a message method by name; an IEnumerator result runs as a coroutine.</summary>
        internal static bool Call(MonoBehaviour target, string name, object value, bool passValue, bool parameterlessOnly = false) {
            MethodInfo m = FindMethod(target.GetType(), name, parameterlessOnly ? null : value);
            if (m == null || (parameterlessOnly && m.GetParameters().Length != 0)) return false;
            try {
                ParameterInfo[] ps = m.GetParameters();
                object result = m.Invoke(target, ps.Length == 1 ? new[] { passValue ? value : null } : new object[0]);
                if (result is IEnumerator routine) StartCoroutine(target, routine, name);
            }
            catch (TargetInvocationException e) { Report(e.InnerException); }
            return true;
        }

        internal static void Report(Exception e) {
            exceptions.Add(e);
            Console.WriteLine("EXCEPTION: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name) {
            var co = new Coroutine { owner = owner, methodName = name, routine = routine };
            owner.coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopRoutine(Coroutine co) { co.done = true; co.owner.coroutines.Remove(co); }

        static void RunCoroutines(bool endOfFrame) {
            foreach (Coroutine co in objects.ToArray().SelectMany(g => g.components.ToArray()).OfType<MonoBehaviour>()
                         .SelectMany(m => m.coroutines.ToArray()).ToArray()) {
                if (co.done) continue;
                bool ready;
                // In this stub, any yield other than WaitForSeconds or WaitForEndOfFrame resumes
                // on the next frame, including a nested Coroutine or an AsyncOperation. Unity
                // waits until that coroutine or operation has finished.
                if (co.waitingOn is WaitForEndOfFrame) ready = endOfFrame;
                else if (endOfFrame) ready = false;
                else if (co.waitingOn is WaitForSeconds) ready = Time.time + 1e-4f >= co.resumeAt;
                else ready = co.lastFrame < frameCount;
                if (ready) Advance(co);
            }
        }

        static void Advance(Coroutine co) {
            co.lastFrame = frameCount;
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Report(e); StopRoutine(co); return; }
            if (co.done) return;
            if (!more) { StopRoutine(co); return; }
            co.waitingOn = co.routine.Current;
            if (co.waitingOn is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
        }

        // ---- cloning ----

        internal static GameObject Clone(GameObject src) {
            bool wasBuilding = building;
            building = true;
            var map = new Dictionary<Object, Object>();
            GameObject root = CloneTree(src, null, map);
            root.name = src.name + "(Clone)";
            foreach (var pair in map.ToArray())
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            building = wasBuilding;
            if (!building)
                foreach (Transform t in root.transform.SelfAndDescendants().ToArray())
                    foreach (Component c in t.gameObject.components.ToArray()) if (c is Behaviour b) WakeIfActive(b);
            return root;
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map) {
            var go = new GameObject(src.name) { layer = src.layer };
            go.activeSelf_ = src.activeSelf_;
            map[src] = go; map[src.transform] = go.transform;
            go.transform.SetLocal(src.transform.localPosition, src.transform.localRotation, src.transform.localScale);
            if (parent != null) go.transform.SetParentLocal(parent);
            foreach (Component c in src.components) {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.transform.children.ToArray()) CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map) {
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType) {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    object v = f.GetValue(from);
                    f.SetValue(to, Remap(v, map));
                }
            }
            if (from is Behaviour fb) ((Behaviour)to).enabled = fb.enabled;
            if (to is Animation anim) anim.CopyStatesFrom((Animation)from);
        }

        static object Remap(object v, Dictionary<Object, Object> map) {
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (v is Array a && !(v is string)) {
                var copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>)) {
                var copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return v;
        }

        internal static Type FindType(string name) {
            // Engine types go by their short name too, as the shipped prefabs name them ("SkinnedMeshRenderer").
            return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name) ?? a.GetType("UnityEngine." + name)).FirstOrDefault(t => t != null);
        }
    }

    /// <summary>Engine components that advance with the frame (animation, audio).</summary>
    internal interface IFrameUpdated { void FrameUpdate(); }
}
