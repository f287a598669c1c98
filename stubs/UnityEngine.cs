// Stand-in for the Unity engine API that the game's scripts call (UnityEngine and
// UnityEngine.SceneManagement). Not Unity: objects, components, the life cycle, coroutines, scenes
// and PlayerPrefs in plain C#, with a small driver (Engine) that plays the engine's part for the
// host and the tests. Nothing is drawn and no sound is heard.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static GameObject Instantiate(GameObject original)
        {
            // Components are copied with MemberwiseClone, so a reference that a copied script
            // holds to another object still points at the original's object; Unity remaps
            // references inside the copied tree to the copies.
            GameObject copy = Engine.Copy(original);
            copy.name = original.name + "(Clone)";
            Engine.Propagate(copy, true);
            return copy;
        }

        /// <summary>
        /// Destruction happens at once in this stub: the object is detached, disabled and marked
        /// dead immediately, and OnDestroy is never called; Unity defers destruction to the end of
        /// the frame and calls OnDestroy.
        /// </summary>
        public static void Destroy(GameObject obj)
        {
            bool wasActive = obj.activeInHierarchy;
            obj.transform.SetParent(null);
            Engine.roots.Remove(obj);
            if (wasActive) Engine.Propagate(obj, false);
            Engine.Kill(obj);
        }

        public static void DontDestroyOnLoad(GameObject obj)
        {
            obj.kept = true;
        }

        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.roots.Add(this);
        }

        public bool activeInHierarchy => activeSelf && !destroyed
            && (transform.parent is null ? Engine.roots.Contains(this) : transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!Engine.building && was != activeInHierarchy) Engine.Propagate(this, value);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Nothing runs on adding a component: on an object that is already active, Awake and
        /// OnEnable wait until it is activated again, whereas Unity calls them at once.
        /// </summary>
        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public void SendMessage(string methodName)
        {
            bool received = false;
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray()) received |= Engine.Call(b, methodName);
            if (!received) Engine.Print("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name) => Engine.All().FirstOrDefault(g => g.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component Clone(GameObject owner)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            if (copy is MonoBehaviour behaviour) behaviour.awoken = behaviour.started = behaviour.enabledNow = false;
            return copy;
        }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, enabledNow;

        /// <summary>
        /// On an inactive object the routine silently never starts, where Unity reports an error;
        /// otherwise the first step runs at once, and the routine is kept only if the object is
        /// still active afterwards.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            var r = new Engine.Routine { owner = this, body = routine };
            if (gameObject.activeInHierarchy && Engine.Step(r) && gameObject.activeInHierarchy) Engine.routines.Add(r);
        }

        public void StopAllCoroutines() => Engine.routines.RemoveAll(r => r.owner == this);
    }

    public class Transform : Component
    {
        readonly List<Transform> children = new List<Transform>();
        public Vector3 position;
        public Quaternion rotation;
        public Transform parent { get; private set; }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// SetParent(null) only detaches here: the object is not put back on the root list, so it
        /// counts as inactive in the hierarchy and drops out of frames and searches, whereas Unity
        /// makes it a scene root.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            if (newParent is null) return;
            newParent.children.Add(this);
            Engine.roots.Remove(gameObject);
        }
    }

    public struct Vector3 { }
    public struct Quaternion { }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b)
        {
            this.r = r; this.g = g; this.b = b; a = 1;
        }
    }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class HideInInspector : Attribute { }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.key == key;
    }

    public static class Time
    {
        public static float timeScale = 1;
    }

    public static class Random
    {
        public static int Range(int min, int max) => Engine.random.Next(min, max);
    }

    public static class Mathf
    {
        public static float Floor(float f) => (float)Math.Floor(f);
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Print(message?.ToString());
    }

    public static class Handheld
    {
        public static void Vibrate() => Engine.Print("The phone vibrates");
    }

    public static class Application
    {
        public static void OpenURL(string url) => Engine.Print("Opening URL: " + url);
        public static void LoadLevel(int index) => Engine.pending = index;
        /// <summary>
        /// A scene name not in the list gives -1, so nothing loads and nothing is reported, whereas
        /// Unity logs an error.
        /// </summary>
        public static void LoadLevel(string name) => Engine.pending = Engine.scenes.FindIndex(s => s.name == name);
        public static string loadedLevelName => Engine.scenes[Engine.scene].name;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Prefs live only in memory for this process and Engine.Reset clears them; Unity keeps
        /// them between runs.
        /// </summary>
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => prefs.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void SetFloat(string key, float value) => prefs[key] = value;
        public static void SetString(string key, string value) => prefs[key] = value;
        public static void DeleteKey(string key) => prefs.Remove(key);
        public static void DeleteAll() => prefs.Clear();
    }

    public static class QualitySettings
    {
        static int level;
        public static int vSyncCount, antiAliasing;
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) => level = index;
        public static int GetQualityLevel() => level;
    }

    public static class RenderSettings
    {
        public static Color ambientSkyColor;
        public static bool fog = true;
    }

    public class AnimationState
    {
        public float speed = 1;
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public void AddClip(string clipName) => states[clipName] = new AnimationState();
        public AnimationState this[string clipName] => states.TryGetValue(clipName, out var s) ? s : null;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string parameter, bool value) => bools[parameter] = value;
        public bool GetBool(string parameter) => bools.TryGetValue(parameter, out var b) && b;
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        /// <summary>
        /// Clips have no length here, so isPlaying stays true until Stop or Pause; in Unity it
        /// turns false when a non-looping clip ends.
        /// </summary>
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
        public void UnPause() => isPlaying = clip != null;
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    /// <summary>
    /// The driver: plays the engine's part. A frame is 0.02 s of real time: Start for behaviours
    /// not yet started, then Update, then coroutines, then a scene load asked for in that frame.
    /// </summary>
    public static class Engine
    {
        public const float frameTime = 0.02f;
        public static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        public static readonly List<GameObject> roots = new List<GameObject>();
        public static readonly List<string> log = new List<string>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static System.Random random = new System.Random();
        internal static KeyCode key;
        internal static int scene, pending = -1;
        internal static bool building;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double wait;
        }

        public static void Print(string line)
        {
            log.Add(line);
            Console.WriteLine(line);
        }

        public static void Reset()
        {
            foreach (GameObject go in roots.ToArray()) Object.Destroy(go);
            routines.Clear();
            log.Clear();
            PlayerPrefs.DeleteAll();
            Time.timeScale = 1;
            AudioListener.volume = 1;
            QualitySettings.SetQualityLevel(0, false);
            RenderSettings.fog = true;
            random = new System.Random();
            key = KeyCode.None;
            pending = -1;
        }

        public static void Load(int index)
        {
            foreach (GameObject go in roots.ToArray())
                if (!go.kept) Object.Destroy(go);
            scene = index;
            building = true;
            try { scenes[index].build(); }
            finally { building = false; }
            foreach (GameObject go in roots.ToArray()) Propagate(go, true);
        }

        public static void Frame()
        {
            MonoBehaviour[] live = All().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabledNow).ToArray();
            foreach (MonoBehaviour b in live)
            {
                if (!b.started && b.enabledNow)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            foreach (MonoBehaviour b in live)
                if (b.started && b.enabledNow) Call(b, "Update");
            double step = frameTime * Time.timeScale;
            foreach (Routine r in routines.ToArray())
            {
                if (routines.Contains(r) && (r.wait -= step) <= 1e-6)
                    Guard(() => { if (!Step(r)) routines.Remove(r); });
            }
            key = KeyCode.None;
            if (pending >= 0)
            {
                int index = pending;
                pending = -1;
                Load(index);
            }
        }

        public static void Wait(float seconds)
        {
            for (int i = (int)Math.Round(seconds / frameTime); i > 0; i--) Frame();
        }

        public static void Press(KeyCode pressed)
        {
            key = pressed;
            Frame();
        }

        public static GameObject FindAny(string name) => All(true).FirstOrDefault(g => g.name == name);

        public static void Prefab(GameObject go) => roots.Remove(go);

        public static IEnumerable<GameObject> All(bool inactiveToo = false)
        {
            foreach (GameObject root in roots.ToArray())
                foreach (GameObject go in Tree(root, inactiveToo)) yield return go;
        }

        static IEnumerable<GameObject> Tree(GameObject go, bool inactiveToo)
        {
            if (!inactiveToo && !go.activeSelf) yield break;
            yield return go;
            for (int i = 0; i < go.transform.childCount; i++)
                foreach (GameObject child in Tree(go.transform.GetChild(i).gameObject, inactiveToo)) yield return child;
        }

        internal static bool Call(object target, string method)
        {
            var k = (target.GetType(), method);
            if (!methods.TryGetValue(k, out MethodInfo m))
                methods[k] = m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (m == null) return false;
            Guard(() => m.Invoke(target, null));
            return true;
        }

        static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException ? e.InnerException : e;
                Print(inner.GetType().Name + ": " + inner.Message);
            }
        }

        internal static bool Step(Routine r)
        {
            if (!r.body.MoveNext()) return false;
            r.wait = r.body.Current is WaitForSeconds w ? w.seconds : 0;
            return true;
        }

        internal static void Propagate(GameObject go, bool on)
        {
            if (go.activeInHierarchy != on) return;
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (on && !b.awoken)
                {
                    b.awoken = true;
                    Call(b, "Awake");
                }
                if (go.activeInHierarchy != on) return;
                if (b.enabledNow == on) continue;
                b.enabledNow = on;
                if (!on) b.StopAllCoroutines();
                Call(b, on ? "OnEnable" : "OnDisable");
                if (go.activeInHierarchy != on) return;
            }
            for (int i = 0; i < go.transform.childCount; i++)
            {
                GameObject child = go.transform.GetChild(i).gameObject;
                if (child.activeSelf) Propagate(child, on);
            }
        }

        internal static void Kill(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            for (int i = 0; i < go.transform.childCount; i++) Kill(go.transform.GetChild(i).gameObject);
        }

        internal static GameObject Copy(GameObject original)
        {
            var copy = new GameObject(original.name);
            copy.SetActive(original.activeSelf);
            foreach (Component c in original.components.Skip(1)) copy.components.Add(c.Clone(copy));
            for (int i = 0; i < original.transform.childCount; i++)
                Copy(original.transform.GetChild(i).gameObject).transform.SetParent(copy.transform);
            return copy;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.pending = sceneBuildIndex;
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.scene };
    }
}
