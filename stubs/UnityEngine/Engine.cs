// Stand-in for the Unity engine (not rebuilt): the player loop that a host program drives. It keeps
// the scene's objects, runs Awake/OnEnable/Start/Update/OnDestroy and the application messages by
// reflection, clones prefabs, loads the scenes that the host registers and hands it the input.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static readonly List<MonoBehaviour> sleeping = new List<MonoBehaviour>();
        static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        static readonly List<KeyCode> keysQueued = new List<KeyCode>();
        static readonly List<Touch> touchesQueued = new List<Touch>();
        internal static List<KeyCode> keysUp = new List<KeyCode>();
        internal static List<Touch> touches = new List<Touch>();
        internal static AsyncOperation loading;
        static int deferring;

        public static string SceneName { get; private set; }
        public static bool QuitRequested { get; internal set; }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>A prefab: a template that is not in the scene until it is instantiated.</summary>
        public static GameObject Prefab(string name, params Type[] components)
        {
            return new GameObject(name, components) { prefab = true };
        }

        public static IEnumerable<GameObject> Roots
        {
            get { return objects.Where(g => !g.prefab && g.transform.parent == null).ToList(); }
        }

        public static void QueueKeyUp(KeyCode key) { keysQueued.Add(key); }
        public static void QueueTouch(Touch touch) { touchesQueued.Add(touch); }

        /// <summary>Starts afresh: every object is destroyed and the prefs are read again.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects.Where(g => g.transform.parent == null).ToList())
                DestroyNow(g);
            doomed.Clear();
            keysQueued.Clear();
            touchesQueued.Clear();
            loading = null;
            QuitRequested = false;
            Time.timeScale = 1f;
            PlayerPrefs.Load();
        }

        internal static void LoadScene(string name)
        {
            foreach (GameObject g in objects.Where(g => g.transform.parent == null && !g.keep).ToList())
                DestroyNow(g);
            loading = null;
            SceneName = name;
            Defer(scenes[name]);
        }

        public static void Frame()
        {
            keysUp = new List<KeyCode>(keysQueued);
            touches = new List<Touch>(touchesQueued);
            keysQueued.Clear();
            touchesQueued.Clear();
            if (loading != null && loading.isDone)
                LoadScene(loading.scene);
            else if (loading != null)
                loading.Advance();

            // Scripts made by a Start start in the same frame.
            for (List<MonoBehaviour> fresh; (fresh = Behaviours().Where(b => !b.started).ToList()).Count > 0;)
                foreach (MonoBehaviour b in fresh)
                {
                    b.started = true;
                    if (!b.destroyed && b.gameObject.activeInHierarchy)
                        Send(b, "Start");
                }
            foreach (MonoBehaviour b in Behaviours().Where(b => b.started).ToList())
                if (!b.destroyed && b.gameObject.activeInHierarchy)
                    Send(b, "Update");

            keysUp.Clear();
            touches.Clear();
            for (int i = 0; i < doomed.Count; i++)
                doomed[i] = new KeyValuePair<Object, float>(doomed[i].Key, doomed[i].Value - Time.deltaTime);
            foreach (KeyValuePair<Object, float> d in doomed.Where(d => d.Value <= 0f).ToList())
            {
                doomed.Remove(d);
                DestroyNow(d.Key);
            }
        }

        public static void ApplicationPause(bool paused)
        {
            foreach (MonoBehaviour b in Behaviours().ToList())
                Send(b, "OnApplicationPause", paused);
        }

        public static void ApplicationQuit()
        {
            foreach (MonoBehaviour b in Behaviours().ToList())
                Send(b, "OnApplicationQuit");
            PlayerPrefs.Save();
        }

        internal static IEnumerable<Component> Components()
        {
            return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(c => !c.destroyed);
        }

        static IEnumerable<MonoBehaviour> Behaviours() { return Components().OfType<MonoBehaviour>(); }

        /// <summary>The object and its descendants that are active in the hierarchy, parents first.</summary>
        public static IEnumerable<GameObject> Tree(GameObject root)
        {
            if (!root.activeInHierarchy)
                yield break;
            yield return root;
            for (int i = 0; i < root.transform.childCount; i++)
                foreach (GameObject g in Tree(root.transform.GetChild(i).gameObject))
                    yield return g;
        }

        /// <summary>Calls the named message on a script, private or public; false when it has none.</summary>
        internal static bool Send(MonoBehaviour b, string message, object parameter = null)
        {
            MethodInfo m;
            if (!messages.TryGetValue((b.GetType(), message), out m))
                messages[(b.GetType(), message)] = m = Method(b, message, x => x.GetParameters().Length <= 1);
            if (m == null)
                return false;
            Call(b, m, m.GetParameters().Length == 0 ? null : new[] { parameter });
            return true;
        }

        /// <summary>The script's method of that name that fits, private or public, looked for from its own class up.</summary>
        public static MethodInfo Method(MonoBehaviour b, string name, Func<MethodInfo, bool> fits)
        {
            MethodInfo m = null;
            for (Type t = b.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && fits(x));
            return m;
        }

        /// <summary>As in Unity, a script's exception is logged and the loop goes on.</summary>
        public static void Call(MonoBehaviour b, MethodInfo m, object[] parameters)
        {
            try
            {
                m.Invoke(b, parameters);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }

        internal static void Wake(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null)
                return;
            if (deferring > 0)
            {
                sleeping.Add(b);
                return;
            }
            if (b.destroyed || !b.gameObject.activeInHierarchy)
                return;
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            Send(b, "OnEnable");
        }

        internal static void Activate(GameObject go)
        {
            foreach (Component c in Tree(go).SelectMany(g => g.components).ToList())
                Wake(c);
        }

        /// <summary>Runs build with Awake and OnEnable held back until all of it is made, as a scene load does.</summary>
        static void Defer(Action build)
        {
            deferring++;
            try
            {
                build();
            }
            finally
            {
                deferring--;
            }
            if (deferring > 0)
                return;
            List<MonoBehaviour> woken = new List<MonoBehaviour>(sleeping);
            sleeping.Clear();
            foreach (MonoBehaviour b in woken)
                Wake(b);
        }

        internal static GameObject Instantiate(GameObject original)
        {
            GameObject clone = null;
            Defer(() =>
            {
                Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
                clone = CloneTree(original, map);
                clone.name = original.name + "(Clone)";
                foreach (Component c in map.Values.OfType<Component>())
                    Remap(c, map);
                Activate(clone);
            });
            return clone;
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name, source.transform.GetType()) { tag = source.tag, active = source.active };
            go.transform.position = source.transform.position;
            go.transform.localRotation = source.transform.localRotation;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components.Where(c => !(c is Transform) && !c.destroyed))
            {
                // This is a memberwise copy, so every field is copied, private unserialized ones
                // included, and a List or other reference field is shared with the original.
                // Unity's Instantiate copies only serialized fields and gives the clone its own
                // lists.
                Component copy = (Component)c.Copy();
                copy.owner = go;
                if (copy is MonoBehaviour b)
                    b.awoken = b.started = false;
                go.components.Add(copy);
                map[c] = copy;
            }
            for (int i = 0; i < source.transform.childCount; i++)
                CloneTree(source.transform.GetChild(i).gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        /// <summary>Fields of the clone that point inside the original point into the clone.</summary>
        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            // Only fields typed as a single Object or as an Object array are redirected to the
            // clone. A reference held in a List keeps pointing into the original, whereas Unity
            // also redirects references inside serialized lists.
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(c);
                    if (value is Object o && map.TryGetValue(o, out Object mapped))
                        f.SetValue(c, mapped);
                    else if (value is Object[] array)
                    {
                        Array copy = (Array)array.Clone();
                        for (int i = 0; i < array.Length; i++)
                            if (array[i] is Object e && map.TryGetValue(e, out Object m))
                                copy.SetValue(m, i);
                        f.SetValue(c, copy);
                    }
                }
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (obj is object)
                doomed.Add(new KeyValuePair<Object, float>(obj, delay));
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
                return;
            GameObject go = obj as GameObject;
            if (go == null)
            {
                Component c = (Component)obj;
                if (c is MonoBehaviour b && b.awoken)
                    Send(b, "OnDestroy");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            while (go.transform.childCount > 0)
                DestroyNow(go.transform.GetChild(0).gameObject);
            // No OnDisable is sent before OnDestroy here, unlike Unity, which disables enabled
            // scripts of a destroyed object first.
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().Where(b => b.awoken))
                Send(b, "OnDestroy");
            foreach (Component c in go.components)
                c.destroyed = true;
            go.destroyed = true;
            go.transform.SetParent(null);
            objects.Remove(go);
        }
    }
}
