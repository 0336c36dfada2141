// Stand-in for the Unity engine (UnityEngine): only the members that the game's scripts call, and
// the player loop that example/ drives. Time is simulated frame by frame (30 frames a second) and
// never read from the clock. Prints stand in for what the player would show or play.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object thing)
        {
            return !ReferenceEquals(thing, null) && !thing.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            return (!a || !b) ? (!a && !b) : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Clones the GameObject tree with its components; references inside the tree point at
        /// the copies. Public fields are copied, as Unity copies serialized ones.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var copies = new Dictionary<Object, Object>();
            var sources = new List<Component>();
            GameObject copy = Clone(source, copies, sources);
            copy.name = source.name + "(Clone)";
            foreach (Component component in sources)
            {
                // Only public fields of value types, strings, engine objects and arrays are copied
                // here. Unity also copies private [SerializeField] fields and serializable lists
                // and classes, so a List field on a copy keeps the value that the new instance's
                // own initializer gave it.
                foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    Type type = field.FieldType;
                    if (type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type) || type.IsArray)
                    {
                        field.SetValue(copies[component], Repoint(field.GetValue(component), copies));
                    }
                }
            }
            PlayerLoop.Awaken(copy);
            return (T)copies[original];
        }

        static GameObject Clone(GameObject source, Dictionary<Object, Object> copies, List<Component> sources)
        {
            GameObject copy = new GameObject(source.name);
            copy.active = source.active;
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            sources.Add(source.transform);
            foreach (Component component in source.components.Skip(1))
            {
                Component added = (Component)Activator.CreateInstance(component.GetType());
                added.gameObject = copy;
                copy.components.Add(added);
                copies[component] = added;
                sources.Add(component);
            }
            foreach (Transform child in source.transform.children)
            {
                Clone(child.gameObject, copies, sources).transform.SetParent(copy.transform);
            }
            return copy;
        }

        static object Repoint(object value, Dictionary<Object, Object> copies)
        {
            Object copy;
            if (value is Object thing && copies.TryGetValue(thing, out copy))
            {
                return copy;
            }
            if (value is Array array)
            {
                Array result = (Array)array.Clone();
                for (int i = 0; i < result.Length; i++)
                {
                    result.SetValue(Repoint(result.GetValue(i), copies), i);
                }
                return result;
            }
            return value;
        }

        /// <summary>
        /// Destroyed at the end of the frame, as in Unity.
        /// </summary>
        public static void Destroy(GameObject thing)
        {
            PlayerLoop.destroyQueue.Add(thing);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return PlayerLoop.objects.Where(thing => thing.activeInHierarchy).SelectMany(thing => thing.components.OfType<T>()).ToArray();
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool active = true;
        internal event Action disabled;

        /// <summary>
        /// Every GameObject here gets a RectTransform as component 0, which is what transform
        /// reads; Unity's constructor adds a plain Transform, and only UI objects carry a
        /// RectTransform.
        /// </summary>
        public GameObject(string name)
        {
            this.name = name;
            AddComponent<RectTransform>();
            PlayerLoop.objects.Add(this);
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Activating an object calls Awake on behaviours that never had it, but never OnEnable,
        /// unlike Unity, which also calls OnEnable on each enabled behaviour that becomes active.
        /// </summary>
        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            List<GameObject> wasActive = Tree().Where(thing => thing.activeInHierarchy).ToList();
            active = value;
            if (value)
            {
                PlayerLoop.Awaken(this);
            }
            foreach (GameObject thing in wasActive)
            {
                thing.Disable();
            }
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        internal IEnumerable<GameObject> Tree()
        {
            return new[] { this }.Concat(transform.children.ToList().SelectMany(child => child.gameObject.Tree()));
        }

        /// <summary>
        /// Stops its coroutines, calls OnDisable and ends what waits for it to be disabled.
        /// </summary>
        internal void Disable()
        {
            PlayerLoop.coroutines.RemoveAll(coroutine => coroutine.owner.gameObject == this);
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().Where(behaviour => behaviour.awoken).ToList())
            {
                PlayerLoop.Call(behaviour, "OnDisable");
            }
            if (disabled != null)
            {
                disabled();
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        /// <summary>
        /// Runs the routine to its first yield now, then on with the player loop.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { routine = routine, owner = this };
            PlayerLoop.coroutines.Add(coroutine);
            PlayerLoop.Advance(coroutine);
            return coroutine;
        }

        public void StopCoroutine(Coroutine coroutine)
        {
            PlayerLoop.coroutines.Remove(coroutine);
        }
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get { return parentTransform; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>
        /// Local position and scale stay as they are, whereas Unity's one-argument SetParent keeps
        /// the world position and so recomputes the local values.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            if (!ReferenceEquals(parentTransform, null))
            {
                parentTransform.children.Remove(this);
            }
            parentTransform = newParent;
            if (!ReferenceEquals(newParent, null))
            {
                newParent.children.Add(this);
            }
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 offsetMin;
        public Vector2 offsetMax;
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    /// <summary>
    /// Fixed at 1080 by 1920 here, whereas Unity reports the real screen or window size.
    /// </summary>
    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        /// <summary>
        /// From min up to, but not with, max.
        /// </summary>
        public static int Range(int min, int max)
        {
            return min < max ? generator.Next(min, max) : min;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        public static int targetFrameRate;

        /// <summary>
        /// Set by Quit; the player ends when it sees it.
        /// </summary>
        public static bool hasQuit;

        /// <summary>
        /// The save folder: the setting LANNEREN_DATA, else a folder in the user's local data.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                return Environment.GetEnvironmentVariable("LANNEREN_DATA")
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "LanneRen");
            }
        }

        public static void OpenURL(string url)
        {
            Debug.Log("open: " + url);
        }

        /// <summary>
        /// Only prints and sets hasQuit, unlike Unity, where Quit ends the player (and is ignored
        /// in the editor).
        /// </summary>
        public static void Quit()
        {
            Debug.Log("quit");
            hasQuit = true;
        }
    }

    public enum KeyCode
    {
        None,
        Escape
    }

    /// <summary>
    /// What the player sets for one frame.
    /// </summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool mouseDown;
        public static KeyCode keyDown;

        /// <summary>
        /// Only button 0 can ever be down in this stub; Unity also reports the right and middle
        /// buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && mouseDown;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keyDown == key;
        }
    }

    public class HideInInspector : Attribute
    {
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal int resumeFrame;
    }

    /// <summary>
    /// A blocking GET. A host is answered from its folder in the server folder (the setting
    /// LANNEREN_SERVER, else server/ beside the program).
    /// </summary>
    public class WWW
    {
        public string text;
        public string error;

        public WWW(string url)
        {
            Uri uri = new Uri(url);
            string host = Path.Combine(Environment.GetEnvironmentVariable("LANNEREN_SERVER") ?? Path.Combine(AppContext.BaseDirectory, "server"), uri.Host);
            string file = Path.Combine(host, uri.AbsolutePath.TrimStart('/'));
            if (!Directory.Exists(host))
            {
                error = "Cannot resolve destination host";
            }
            else if (!File.Exists(file))
            {
                error = "404 Not Found";
            }
            else
            {
                text = File.ReadAllText(file);
            }
        }
    }

    /// <summary>
    /// Prefabs that the scenes register by path, and the files under Resources/ beside the program.
    /// </summary>
    public static class Resources
    {
        static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        /// <summary>
        /// Takes the tree out of the scene: a prefab is not played, only copied.
        /// </summary>
        public static void Register(string path, GameObject prefab)
        {
            prefabs[path] = prefab;
            foreach (GameObject thing in prefab.Tree())
            {
                PlayerLoop.objects.Remove(thing);
            }
        }

        public static T Load<T>(string path) where T : Object
        {
            GameObject prefab;
            if (prefabs.TryGetValue(path, out prefab))
            {
                return prefab as T ?? prefab.GetComponent<T>();
            }
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (typeof(T) == typeof(TextAsset))
            {
                string found = new[] { ".json", ".txt" }.Select(extension => file + extension).FirstOrDefault(File.Exists);
                return found == null ? null : new TextAsset { name = path, text = File.ReadAllText(found) } as T;
            }
            if (typeof(T) == typeof(Sprite) && File.Exists(file + ".png"))
            {
                return new Sprite { name = Path.GetFileName(path) } as T;
            }
            return null;
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip)
        {
            Debug.Log("sound: " + clip.name);
        }
    }

    public class AnimationClip : Object
    {
        public float length;

        /// <summary>
        /// The method that the clip's end calls on its GameObject, as an animation event does.
        /// </summary>
        public string functionName;
    }

    public class Animator : Behaviour
    {
        public List<AnimationClip> clips = new List<AnimationClip>();
        AnimationClip playing;
        float time;

        /// <summary>
        /// An unknown state name throws here because First finds no clip, whereas Unity logs a
        /// warning and plays nothing; layer is ignored.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = 0)
        {
            playing = clips.First(clip => clip.name == stateName);
            time = normalizedTime * playing.length;
            Debug.Log("animation: " + stateName);
        }

        internal void Step()
        {
            if (!enabled || playing == null)
            {
                return;
            }
            time += 1f / PlayerLoop.framesPerSecond;
            if (time >= playing.length)
            {
                string functionName = playing.functionName;
                playing = null;
                foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToList())
                {
                    PlayerLoop.Call(behaviour, functionName);
                }
            }
        }
    }

    /// <summary>
    /// The player loop: each Frame() is one frame. Errors in the scripts are printed and the
    /// frame goes on, as in Unity.
    /// </summary>
    public static class PlayerLoop
    {
        public const int framesPerSecond = 30;
        public static int frameCount;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<GameObject> destroyQueue = new List<GameObject>();
        internal static string sceneToLoad;

        /// <summary>
        /// Start, Update, then the player's events (taps), coroutines, tweens and animators; at
        /// the end, what was destroyed goes and a scene that was asked for is loaded.
        /// </summary>
        public static void Frame(Action events = null)
        {
            // Start runs for awoken behaviours even while enabled is false, whereas Unity does not
            // call Start until the script is enabled.
            foreach (MonoBehaviour behaviour in Behaviours().Where(behaviour => behaviour.awoken && !behaviour.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in Behaviours().Where(behaviour => behaviour.started))
            {
                if (behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                {
                    Call(behaviour, "Update");
                }
            }
            if (events != null)
            {
                Run(events);
            }
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                if (coroutines.Contains(coroutine) && coroutine.resumeFrame <= frameCount)
                {
                    Advance(coroutine);
                }
            }
            Run(DG.Tweening.DOTween.Step);
            foreach (Animator animator in Object.FindObjectsOfType<Animator>())
            {
                Run(animator.Step);
            }
            foreach (GameObject thing in destroyQueue.ToList())
            {
                DestroyNow(thing);
            }
            destroyQueue.Clear();
            if (sceneToLoad != null)
            {
                LoadScene();
            }
            Input.mouseDown = false;
            Input.keyDown = KeyCode.None;
            frameCount++;
        }

        static List<MonoBehaviour> Behaviours()
        {
            return Object.FindObjectsOfType<MonoBehaviour>().ToList();
        }

        internal static void Call(MonoBehaviour behaviour, string method)
        {
            MethodInfo found = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (found != null)
            {
                Run(() => found.Invoke(behaviour, null));
            }
        }

        static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception error)
            {
                Debug.Log("Exception: " + (error is TargetInvocationException ? error.InnerException : error));
            }
        }

        internal static void Advance(Coroutine coroutine)
        {
            bool more = false;
            Run(() => more = coroutine.routine.MoveNext());
            if (!more)
            {
                coroutines.Remove(coroutine);
                return;
            }
            WaitForSeconds wait = coroutine.routine.Current as WaitForSeconds;
            // Waits are rounded to whole frames counted from this frame, unlike Unity, which
            // compares against elapsed time. At 30 frames a second, 0.04 s gives Math.Round(1.2) =
            // 1 frame and 0.05 s gives Math.Round(1.5) = 2.
            coroutine.resumeFrame = frameCount + (wait == null ? 1 : (int)Math.Round(wait.seconds * framesPerSecond));
        }

        /// <summary>
        /// Calls Awake on the active behaviours of the tree that have not had it.
        /// </summary>
        internal static void Awaken(GameObject root)
        {
            foreach (GameObject thing in root.Tree().Where(thing => thing.activeInHierarchy).ToList())
            {
                foreach (MonoBehaviour behaviour in thing.components.OfType<MonoBehaviour>().Where(behaviour => !behaviour.awoken).ToList())
                {
                    behaviour.awoken = true;
                    Call(behaviour, "Awake");
                }
            }
        }

        static void DestroyNow(GameObject thing)
        {
            if (thing.destroyed)
            {
                return;
            }
            List<GameObject> tree = thing.Tree().ToList();
            foreach (GameObject part in tree.Where(part => part.activeInHierarchy).ToList())
            {
                part.Disable();
            }
            thing.transform.SetParent(null);
            foreach (GameObject part in tree)
            {
                part.destroyed = true;
                part.components.ForEach(component => component.destroyed = true);
                objects.Remove(part);
            }
        }

        /// <summary>
        /// Destroys the scene that is open and builds the one asked for.
        /// </summary>
        static void LoadScene()
        {
            string scene = sceneToLoad;
            sceneToLoad = null;
            foreach (GameObject thing in objects.ToList())
            {
                DestroyNow(thing);
            }
            coroutines.Clear();
            DG.Tweening.DOTween.tweens.Clear();
            Debug.Log("scene: " + scene);
            UnityEngine.SceneManagement.SceneManager.scenes[scene]();
            foreach (GameObject thing in objects.Where(thing => thing.transform.parent == null).ToList())
            {
                Awaken(thing);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        /// <summary>
        /// The player's part: the code that builds a scene, as the scene file would hold it.
        /// </summary>
        public static void AddScene(string sceneName, Action build)
        {
            scenes[sceneName] = build;
        }

        /// <summary>
        /// Loaded at the end of the frame.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            PlayerLoop.sceneToLoad = sceneName;
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            List<Action> listeners = new List<Action>();

            public void AddListener(Action call)
            {
                listeners.Add(call);
            }

            public void RemoveListener(Action call)
            {
                listeners.Remove(call);
            }

            public void Invoke()
            {
                foreach (Action call in listeners.ToList())
                {
                    call();
                }
            }
        }
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}
