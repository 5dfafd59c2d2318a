// Stand-in for the Unity engine (not the engine itself): objects, components, the life cycle of
// scripts and the player loop, plain enough to run the game's scripts without Unity. Only the
// members that the scripts, the tests and the example call are here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public override string ToString() { return name; }

        /// <summary>
        /// A copy of the object with its components' fields and its children. References inside
        /// the copied tree point at the copies, as in Unity.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            // Only a GameObject can be copied here, because original is cast to GameObject.
            // Passing a component ends in NullReferenceException, while Unity copies that
            // component's whole GameObject and returns the copied component.
            GameObject source = original as GameObject;
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject copy = CopyTree(source, null, map);
            foreach (object made in map.Values.ToList())
            {
                Component part = made as Component;
                if (part != null && !(part is Transform)) { Remap(part, map); }
            }
            foreach (GameObject g in GameObject.Tree(copy.transform).Where(g => g.activeInHierarchy)) { g.Activated(true); }
            return copy as T;
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name, null, source.activeSelf);
            map[source] = copy;
            foreach (Component part in source.components)
            {
                // Every field is copied, private ones too, and shallowly, so lists and other
                // references that are not Objects are shared with the original. Unity copies only
                // serialized fields, deeply, and leaves the rest as a new instance has them.
                Component made = (Component)part.MemberwiseClone();
                made.gameObject = copy;
                Behaviour behaviour = made as Behaviour;
                if (behaviour != null) { behaviour.awoken = false; behaviour.started = false; }
                copy.components.Add(made);
                map[part] = made;
                if (part == source.transform) { copy.transform = (Transform)made; }
            }
            copy.transform.children = new List<Transform>();
            copy.transform.parentT = parent;
            if (parent != null) { parent.children.Add(copy.transform); }
            foreach (Transform child in source.transform.children) { CopyTree(child.gameObject, copy.transform, map); }
            return copy;
        }

        static void Remap(Component part, Dictionary<object, object> map)
        {
            for (Type type = part.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(part);
                    object mapped;
                    if (value is Object && map.TryGetValue(value, out mapped)) { field.SetValue(part, mapped); }
                    // Arrays of Objects are pointed at the copies, but a List of Objects is not
                    // and keeps pointing into the original tree. Unity remaps serialized lists
                    // too.
                    Array array = value as Array;
                    if (array != null && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
                    {
                        Array copy = (Array)array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                        {
                            object item = copy.GetValue(i);
                            if (item != null && map.TryGetValue(item, out mapped)) { copy.SetValue(mapped, i); }
                        }
                        field.SetValue(part, copy);
                    }
                }
            }
        }

        /// <summary>
        /// Works at once, not at the end of the frame as in Unity, and never calls OnDestroy.
        /// Object does not overload == here, so a reference to a destroyed object is not null,
        /// unlike Unity, where it compares equal to null.
        /// </summary>
        public static void Destroy(Object obj)
        {
            GameObject gameObject = obj as GameObject;
            if (gameObject != null)
            {
                GameObject.Remove(gameObject);
                return;
            }
            Component part = (Component)obj;
            Behaviour behaviour = part as Behaviour;
            if (behaviour != null && behaviour.enabled && part.gameObject.activeInHierarchy) { behaviour.Send("OnDisable"); }
            EngineHost.Halt(part);
            part.gameObject.components.Remove(part);
            part.destroyed = true;
        }

        /// <summary>Keeps the object and its children when the next scene loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            ((target as GameObject) ?? ((Component)target).gameObject).kept = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        bool active;
        internal bool kept;

        public GameObject(string name, params Type[] components) : this(name, components, true) { }

        internal GameObject(string name, Type[] components, bool active)
        {
            this.name = name;
            this.active = active;
            all.Add(this);
            if (components == null) { return; }
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            foreach (Type type in components)
            {
                if (type != typeof(RectTransform)) { AddComponent(type); }
            }
        }

        public Transform transform { get; internal set; }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public static GameObject Find(string name)
        {
            // Matches the whole name only. Unity also reads a name containing '/' as a path
            // through the hierarchy.
            return all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        public void SetActive(bool value)
        {
            ChangeActive(transform, () => active = value);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (typeof(UI.Graphic).IsAssignableFrom(type) && GetComponent<UI.CanvasRenderer>() == null) { AddComponent(typeof(UI.CanvasRenderer)); }
            Component part = (Component)Activator.CreateInstance(type);
            part.gameObject = this;
            components.Add(part);
            Behaviour behaviour = part as Behaviour;
            if (behaviour != null && activeInHierarchy)
            {
                behaviour.Wake();
                if (behaviour.enabled) { behaviour.Send("OnEnable"); }
            }
            return part;
        }

        public T GetComponent<T>() where T : class
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>() where T : class
        {
            return components.OfType<T>().ToArray();
        }

        /// <summary>Calls the named method, private ones too, on every script of the object.</summary>
        public void SendMessage(string methodName, object value)
        {
            // A message that no script answers is dropped silently, whereas Unity by default logs
            // an error for a missing receiver.
            foreach (Component part in components.ToArray())
            {
                MonoBehaviour script = part as MonoBehaviour;
                if (script != null) { script.Send(methodName, value); }
            }
        }

        /// <summary>
        /// Runs a change to the tree under root, then the Awake, OnEnable and OnDisable calls of the
        /// objects whose activeInHierarchy it changed.
        /// </summary>
        internal static void ChangeActive(Transform root, Action change)
        {
            List<GameObject> tree = Tree(root);
            bool[] before = tree.Select(g => g.activeInHierarchy).ToArray();
            change();
            for (int i = 0; i < tree.Count; i++)
            {
                if (tree[i].activeInHierarchy != before[i]) { tree[i].Activated(!before[i]); }
            }
        }

        /// <summary>Runs OnDisable where the tree was active, then takes it out of the scene.</summary>
        internal static void Remove(GameObject root)
        {
            List<GameObject> tree = Tree(root.transform);
            foreach (GameObject g in tree.Where(g => g.activeInHierarchy).ToList()) { g.Activated(false); }
            if (root.transform.parentT != null) { root.transform.parentT.children.Remove(root.transform); }
            root.transform.parentT = null;
            foreach (GameObject g in tree)
            {
                g.destroyed = true;
                all.Remove(g);
            }
        }

        internal static List<GameObject> Tree(Transform root)
        {
            List<GameObject> tree = new List<GameObject>();
            Collect(root, tree);
            return tree;
        }

        static void Collect(Transform root, List<GameObject> tree)
        {
            tree.Add(root.gameObject);
            foreach (Transform child in root.children) { Collect(child, tree); }
        }

        internal void Activated(bool on)
        {
            foreach (Component part in components.ToArray())
            {
                Behaviour behaviour = part as Behaviour;
                if (behaviour == null) { continue; }
                if (on)
                {
                    behaviour.Wake();
                    if (behaviour.enabled) { behaviour.Send("OnEnable"); }
                }
                else
                {
                    if (behaviour.enabled && behaviour.awoken) { behaviour.Send("OnDisable"); }
                    EngineHost.Halt(behaviour);
                }
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool awoken;
        internal bool started;
        static readonly Dictionary<Tuple<Type, string, bool>, MethodInfo> methods = new Dictionary<Tuple<Type, string, bool>, MethodInfo>();

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) { return; }
                isEnabled = value;
                if (!gameObject.activeInHierarchy) { return; }
                Wake();
                Send(value ? "OnEnable" : "OnDisable");
            }
        }

        internal void Wake()
        {
            if (awoken) { return; }
            awoken = true;
            Send("Awake");
        }

        /// <summary>Calls the named method of this script, private ones too, if it has one.</summary>
        internal bool Send(string methodName, object value = null)
        {
            MethodInfo method;
            Tuple<Type, string, bool> key = Tuple.Create(GetType(), methodName, value == null);
            if (!methods.TryGetValue(key, out method))
            {
                for (Type type = GetType(); type != null && method == null; type = type.BaseType)
                {
                    method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == methodName && m.GetParameters().Length <= 1)
                        .OrderBy(m => m.GetParameters().Length == (value == null ? 0 : 1) ? 0 : 1)
                        .FirstOrDefault();
                }
                methods[key] = method;
            }
            if (method == null) { return false; }
            try
            {
                method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                // The script's exception leaves the call, so one thrown in Update stops the rest
                // of Frame. Unity logs it and goes on with the other scripts.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
            return true;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double resumeAt;
        internal long resumeFrame;
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time)
        {
            EngineHost.invokes.Add(new EngineHost.Timer { owner = this, method = methodName, at = EngineHost.now + time });
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            EngineHost.invokes.Add(new EngineHost.Timer { owner = this, method = methodName, at = EngineHost.now + time, rate = repeatRate });
        }

        public void CancelInvoke()
        {
            EngineHost.invokes.RemoveAll(t => t.owner == this);
        }

        public void CancelInvoke(string methodName)
        {
            EngineHost.invokes.RemoveAll(t => t.owner == this && t.method == methodName);
        }

        /// <summary>Runs the routine up to its first yield now, the rest over the player loop.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = this, routine = routine };
            EngineHost.routines.Add(coroutine);
            EngineHost.Step(coroutine);
            return coroutine;
        }

        public void StopAllCoroutines()
        {
            EngineHost.routines.RemoveAll(c => c.owner == this);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class Transform : Component
    {
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion rotation { get; set; } = Quaternion.identity;

        /// <summary>Plain enough: the parent's position plus localPosition.</summary>
        public Vector3 position
        {
            get { return parentT == null ? localPosition : parentT.position + localPosition; }
            set { localPosition = parentT == null ? value : value - parentT.position; }
        }

        public Transform parent { get { return parentT; } set { SetParent(value); } }
        public int childCount { get { return children.Count; } }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 world = position;
            GameObject.ChangeActive(this, () =>
            {
                if (parentT != null) { parentT.children.Remove(this); }
                parentT = parent;
                if (parent != null) { parent.children.Add(this); }
            });
            if (worldPositionStays) { position = world; }
        }

        public Transform GetChild(int index) { return children[index]; }
        public int GetSiblingIndex() { return parentT == null ? 0 : parentT.children.IndexOf(this); }

        public void SetSiblingIndex(int index)
        {
            if (parentT == null) { return; }
            parentT.children.Remove(this);
            parentT.children.Insert(Math.Min(index, parentT.children.Count), this);
        }

        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }

        /// <summary>Plain enough: the x and y of localPosition.</summary>
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }

    /// <summary>
    /// The host's driver, not a Unity API: runs the player loop frame by frame as Unity would and
    /// sets the pointer as the player would. Tests start each case with Reset().
    /// </summary>
    public static class EngineHost
    {
        public const float FrameTime = 0.02f;

        internal sealed class Timer
        {
            public MonoBehaviour owner;
            public string method;
            public double at;
            public float rate;
        }

        internal static double now;
        internal static long frame;
        internal static readonly List<Timer> invokes = new List<Timer>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<Action> nextFrame = new List<Action>();

        /// <summary>One frame: a pending scene load, Start and Update, Invoke calls, coroutines.</summary>
        public static void Frame()
        {
            frame++;
            now += FrameTime;
            Time.time = (float)now;
            Time.deltaTime = FrameTime;
            SceneManagement.SceneManager.LoadPending();
            Action[] later = nextFrame.ToArray();
            nextFrame.Clear();
            foreach (Action action in later) { action(); }
            foreach (GameObject g in GameObject.all.ToArray())
            {
                foreach (MonoBehaviour script in g.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (script.destroyed || !script.enabled || !g.activeInHierarchy) { continue; }
                    if (!script.started)
                    {
                        script.started = true;
                        script.Send("Start");
                    }
                    script.Send("Update");
                }
            }
            foreach (Timer timer in invokes.ToArray())
            {
                if (!invokes.Contains(timer) || timer.at > now + 1e-6) { continue; }
                if (timer.rate > 0) { timer.at += timer.rate; }
                else { invokes.Remove(timer); }
                if (!timer.owner.Send(timer.method)) { Debug.Log("Trying to Invoke method: " + timer.method + " couldn't be called."); }
            }
            foreach (Coroutine coroutine in routines.ToArray())
            {
                if (routines.Contains(coroutine) && frame >= coroutine.resumeFrame && now + 1e-6 >= coroutine.resumeAt) { Step(coroutine); }
            }
        }

        /// <summary>Runs the player loop for the given time.</summary>
        public static void Run(float seconds)
        {
            double end = now + seconds;
            while (now < end - 1e-6) { Frame(); }
        }

        /// <summary>Puts the pointer at a screen point, as the player would.</summary>
        public static void SetPointer(float x, float y)
        {
            Input.mousePosition = new Vector3(x, y, 0f);
        }

        /// <summary>Empties the scene, the clock, the pointer and PlayerPrefs.</summary>
        public static void Reset()
        {
            foreach (GameObject g in GameObject.all.Where(g => g.transform.parent == null).ToArray()) { Object.Destroy(g); }
            invokes.Clear();
            routines.Clear();
            nextFrame.Clear();
            now = 0;
            frame = 0;
            Time.time = 0f;
            Input.mousePosition = Vector3.zero;
            PlayerPrefs.DeleteAll();
            SceneManagement.SceneManager.Clear();
            GoogleMobileAds.Api.RewardBasedVideoAd.Instance.Clear();
        }

        internal static void Step(Coroutine coroutine)
        {
            if (!coroutine.routine.MoveNext())
            {
                routines.Remove(coroutine);
                return;
            }
            // Any other yielded value, a Coroutine included, waits one frame, while Unity waits
            // for a yielded coroutine to finish.
            WaitForSeconds wait = coroutine.routine.Current as WaitForSeconds;
            coroutine.resumeFrame = frame + 1;
            coroutine.resumeAt = now + (wait == null ? 0 : wait.seconds);
        }

        /// <summary>A script whose object goes inactive loses its coroutines and Invoke calls.</summary>
        internal static void Halt(Component part)
        {
            invokes.RemoveAll(t => t.owner == part);
            routines.RemoveAll(c => c.owner == part);
        }
    }
}
