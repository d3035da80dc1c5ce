// Stand-in for the Unity 5 engine (UnityEngine, UnityEngine.UI): only the members that the game's scripts,
// the start and the tests call. No rendering, physics or sound: objects, behaviours, frames, coroutines and PlayerPrefs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;
        internal virtual bool Gone { get { return destroyed; } }
        public static implicit operator bool(Object o) { return o != null && !o.Gone; }

        public static Object Instantiate(Object original)
        {
            var map = new Dictionary<Object, Object>();
            // Only GameObjects can be copied in this stub. Unity also accepts a component, copies
            // its GameObject and returns the matching component.
            GameObject clone = ((GameObject)original).Copy(map);
            foreach (Component c in map.Values.OfType<Component>())
                for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is Object o && map.ContainsKey(o)) f.SetValue(c, map[o]);
            foreach (MonoBehaviour b in map.Values.OfType<MonoBehaviour>().ToArray()) Engine.Wake(b);
            return clone;
        }
        /// <summary>
        /// The rotation is ignored in this stub, while Unity applies it to the copy.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject clone = (GameObject)Instantiate(original);
            clone.transform.position = position;
            return clone;
        }
        public static void Destroy(Object o)
        {
            // Destruction is immediate here, while Unity waits until the frame ends. A destroyed
            // component still tests true here, since Gone reads only its GameObject, whereas Unity
            // removes the component.
            o.destroyed = true;
            if (o is GameObject g) foreach (GameObject c in g.children) Destroy(c);
        }
        public static IEnumerable<Object> FindObjectsOfType(Type type)
        {
            foreach (GameObject g in GameObject.all.Where(g => g.InScene).ToArray())
            {
                if (type.IsInstanceOfType(g)) yield return g;
                foreach (Component c in g.components) if (type.IsInstanceOfType(c)) yield return c;
            }
        }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        internal List<GameObject> children = new List<GameObject>();
        internal GameObject parent;
        internal bool active = true, prefab;
        public string tag = "Untagged";

        public GameObject(string name) { this.name = name; AddComponent<Transform>(); all.Add(this); }
        internal bool InScene { get { return !destroyed && active && (parent == null ? !prefab : parent.InScene); } }
        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return GetComponent<Transform>(); } }
        public void SetActive(bool value) { active = value; }
        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        /// <summary>
        /// Unity calls Awake at once when a component is added to an active object. Here it waits
        /// for the next frame or an Instantiate.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            return c;
        }
        public static GameObject FindWithTag(string tag) { return FindObjectsOfType<GameObject>().FirstOrDefault(g => g.tag == tag); }
        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            if (!Broadcast(methodName) && options == SendMessageOptions.RequireReceiver)
                Console.WriteLine("Error: BroadcastMessage " + methodName + " has no receiver!");
        }
        bool Broadcast(string methodName)
        {
            bool received = false;
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray()) received |= Engine.Send(b, methodName);
            foreach (GameObject c in children.ToArray()) received |= c.Broadcast(methodName);
            return received;
        }
        internal GameObject Copy(Dictionary<Object, Object> map)
        {
            // Copies keep the original's name, while Unity appends (Clone).
            var g = new GameObject(name) { tag = tag, active = active };
            g.components.Clear();
            map[this] = g;
            foreach (Component c in components)
            {
                Component k = c.Clone();
                k.gameObject = g;
                g.components.Add(k);
                map[c] = k;
            }
            foreach (GameObject c in children) c.Copy(map).transform.SetParent(g.transform, false);
            return g;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal override bool Gone { get { return gameObject.Gone; } }
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        internal Component Clone() { return (Component)MemberwiseClone(); }
    }

    public class Behaviour : Component { public bool enabled = true; }

    public class Transform : Component
    {
        public Vector3 position;
        /// <summary>
        /// worldPositionStays is ignored and nothing is recomputed, whereas Unity adjusts the
        /// child's local transform to suit that option.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (gameObject.parent != null) gameObject.parent.children.Remove(gameObject);
            gameObject.parent = parent.gameObject;
            parent.gameObject.children.Add(gameObject);
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, started;
        public void StartCoroutine(IEnumerator routine) { Engine.Step(this, routine); }
        public static void print(object message) { Console.WriteLine(message); }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    // The host's part of the engine: prefabs kept out of the scene, and one frame of the game loop.
    public static class Engine
    {
        class Routine { public MonoBehaviour owner; public IEnumerator it; public float due; public int frame; }
        static List<Routine> routines = new List<Routine>();
        static int frameCount;

        public static GameObject Prefab(string name) { return new GameObject(name) { prefab = true }; }

        public static void Frame(float seconds)
        {
            frameCount++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.timeSinceLevelLoad += Time.deltaTime;
            foreach (MonoBehaviour b in Live()) Wake(b);
            foreach (MonoBehaviour b in Live())
            {
                if (!b.started && b.gameObject.InScene) { b.started = true; Send(b, "Start"); }
                if (b.gameObject.InScene) Send(b, "Update");
            }
            foreach (Routine r in routines.ToArray())
                if (r.due <= Time.time && r.frame < frameCount && routines.Remove(r) && r.owner) Step(r.owner, r.it);
        }
        static MonoBehaviour[] Live() { return Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.enabled).ToArray(); }
        internal static void Wake(MonoBehaviour b)
        {
            if (b.awake || !b.gameObject.InScene) return;
            b.awake = true;
            Send(b, "Awake");
            Send(b, "OnEnable");
        }
        internal static bool Send(MonoBehaviour b, string method)
        {
            MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (m != null) m.Invoke(b, null);
            return m != null;
        }
        internal static void Step(MonoBehaviour owner, IEnumerator it)
        {
            if (!it.MoveNext()) return;
            var wait = it.Current as WaitForSeconds;
            routines.Add(new Routine { owner = owner, it = it, due = Time.time + (wait == null ? 0 : wait.seconds), frame = frameCount });
        }
    }

    public class WaitForSeconds { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }

    public static class Time { public static float time, deltaTime, timeScale = 1, timeSinceLevelLoad; }

    public static class Mathf { public static int FloorToInt(float f) { return (int)Math.Floor(f); } }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static int Range(int min, int max) { return random.Next(min, max); }
        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 v;
                do v = new Vector3(F(), F(), F()); while (v.x * v.x + v.y * v.y + v.z * v.z > 1);
                return v;
            }
        }
        static float F() { return (float)random.NextDouble() * 2 - 1; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
    }

    public struct Quaternion { public static Quaternion Euler(float x, float y, float z) { return new Quaternion(); } }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> prefs = new Dictionary<string, string>();
        public static string GetString(string key) { return prefs.TryGetValue(key, out string v) ? v : ""; }
        /// <summary>
        /// Values are kept only in memory as text, so a key set with SetString, such as "GPTime
        /// 61.5", reads back through GetFloat. Unity saves typed values and gives the default for a
        /// key of another type.
        /// </summary>
        public static int GetInt(string key) { return HasKey(key) ? int.Parse(prefs[key], CultureInfo.InvariantCulture) : 0; }
        public static float GetFloat(string key) { return HasKey(key) ? float.Parse(prefs[key], CultureInfo.InvariantCulture) : 0; }
        public static void SetString(string key, string value) { prefs[key] = value; }
        public static void SetInt(string key, int value) { prefs[key] = value.ToString(CultureInfo.InvariantCulture); }
        public static void SetFloat(string key, float value) { prefs[key] = value.ToString(CultureInfo.InvariantCulture); }
        public static bool HasKey(string key) { return prefs.ContainsKey(key); }
        public static void DeleteKey(string key) { prefs.Remove(key); }
        public static void DeleteAll() { prefs.Clear(); }
    }

    public static class Application
    {
        public static string loadedLevelName = "", bundleIdentifier = "com.hunting.game";
        public static bool isLoadingLevel;
        public static void LoadLevel(string name)
        {
            // Every object is destroyed at once and nothing is loaded. The caller must build the
            // level and clear isLoadingLevel, which Unity manages itself.
            foreach (GameObject g in GameObject.all) g.destroyed = true;
            GameObject.all.Clear();
            loadedLevelName = name;
            Time.timeSinceLevelLoad = 0;
            isLoadingLevel = true;
        }
        public static void OpenURL(string url) { Console.WriteLine("Open URL " + url); }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;
        public void Play() { isPlaying = true; Console.WriteLine("[sound] " + gameObject.name + " plays"); }
        public void Stop() { isPlaying = false; Console.WriteLine("[sound] " + gameObject.name + " stops"); }
        public void PlayOneShot(AudioClip clip) { Console.WriteLine("[sound] " + gameObject.name + " plays " + clip.name); }
    }

    public class Camera : Behaviour { }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public void Play(bool withChildren) { isPlaying = true; }
        public void Stop(bool withChildren) { isPlaying = false; }
    }

    public struct NavMeshHit { public Vector3 position; }

    public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }

    public class NavMeshPath { public NavMeshPathStatus status = NavMeshPathStatus.PathInvalid; }

    // No baked mesh: the ground plane y = 0 is all walkable.
    public static class NavMesh
    {
        public const int AllAreas = -1;
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = new Vector3(sourcePosition.x, 0, sourcePosition.z) };
            return Math.Abs(sourcePosition.y) <= maxDistance;
        }
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            path.status = NavMeshPathStatus.PathComplete;
            return true;
        }
    }

    public class NavMeshAgent : Behaviour
    {
        public bool updateRotation = true;
        /// <summary>
        /// Returns true without moving the agent, whereas Unity's agent walks the path.
        /// </summary>
        public bool SetDestination(Vector3 target) { return true; }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public float alpha = 1;
        /// <summary>
        /// The alpha is set at once, ignoring the duration over which Unity fades it.
        /// </summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { this.alpha = alpha; }
    }

    public class Text : Graphic { public string text = ""; }

    public class Image : Graphic { public float fillAmount; }
}
