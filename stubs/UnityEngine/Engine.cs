// Stand-in for the Unity engine: the player loop (frames, messages, coroutines, Invoke),
// Instantiate and Destroy, and scene loading. The host registers scenes and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        class SceneEntry
        {
            public string name;
            public int buildIndex;
            public Action builder;
        }

        class PendingInvoke
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
        }

        static List<GameObject> objects = new List<GameObject>();
        static List<SceneEntry> scenes = new List<SceneEntry>();
        static List<Coroutine> routines = new List<Coroutine>();
        static List<PendingInvoke> invokes = new List<PendingInvoke>();
        static List<Object> doomed = new List<Object>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static SceneEntry activeScene, pendingScene;
        static double scaledTime;
        internal static bool building;
        static int frame;

        public const float FrameTime = 0.02f;

        /// <summary>Every exception a script threw, as the engine logs them and goes on.</summary>
        public static readonly List<string> errors = new List<string>();

        /// <summary>Starts the engine afresh: no objects, no scenes, clocks and input at rest.</summary>
        public static void Boot()
        {
            foreach (GameObject go in objects.ToArray())
            {
                DestroyNow(go);
            }
            objects.Clear();
            scenes.Clear();
            routines.Clear();
            invokes.Clear();
            doomed.Clear();
            errors.Clear();
            activeScene = pendingScene = null;
            scaledTime = 0;
            frame = 0;
            Time.Reset();
            Input.Reset();
            Physics.Reset();
            PlayerPrefs.Reset();
            Social.Active = null;
            Application.targetFrameRate = -1;
        }

        public static void RegisterScene(string name, int buildIndex, Action builder)
        {
            scenes.Add(new SceneEntry { name = name, buildIndex = buildIndex, builder = builder });
        }

        /// <summary>A template lives in no scene: it gets no messages and no physics until instantiated.</summary>
        public static GameObject Template(string name)
        {
            GameObject go = new GameObject(name);
            go.template = true;
            Unregister(go);
            return go;
        }

        public static string activeSceneName
        {
            get { return activeScene == null ? null : activeScene.name; }
        }

        internal static int activeBuildIndex
        {
            get { return activeScene == null ? -1 : activeScene.buildIndex; }
        }

        internal static void RequestLoad(string name)
        {
            pendingScene = scenes.Find(s => s.name == name);
            if (pendingScene == null)
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
            }
        }

        internal static void RequestLoad(int buildIndex)
        {
            pendingScene = scenes.Find(s => s.buildIndex == buildIndex);
        }

        static void LoadNow()
        {
            SceneEntry scene = pendingScene;
            pendingScene = null;
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && !go.transform.root.gameObject.kept)
                {
                    DestroyNow(go);
                }
            }
            Physics.Reset();
            activeScene = scene;
            building = true;
            try
            {
                scene.builder();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parentTransform == null && go.live)
                {
                    Activate(go);
                }
            }
        }

        #region Objects

        internal static void Register(GameObject go)
        {
            if (!go.registered)
            {
                go.registered = true;
                objects.Add(go);
            }
        }

        internal static void Unregister(GameObject go)
        {
            if (go.registered)
            {
                go.registered = false;
                objects.Remove(go);
            }
            foreach (Transform child in go.transform.children)
            {
                Unregister(child.gameObject);
            }
        }

        static void RegisterTree(GameObject go)
        {
            Register(go);
            foreach (Transform child in go.transform.children)
            {
                RegisterTree(child.gameObject);
            }
        }

        // Awake (once) and OnEnable for every behaviour of an object that has just become active.
        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy || go.destroyed)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed)
                {
                    Wake(mb);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Activate(child.gameObject);
            }
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake", null);
            }
            if (mb.enabled && !mb.destroyed)
            {
                Send(mb, "OnEnable", null);
            }
        }

        // An object that goes inactive loses its coroutines and pending Invokes.
        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components)
            {
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb, null);
                    CancelInvokes(mb, null);
                }
            }
            foreach (Transform child in go.transform.children)
            {
                Deactivate(child.gameObject);
            }
        }

        internal static void Destroy(Object obj)
        {
            if (!(obj is null) && !obj.destroyed && !doomed.Contains(obj))
            {
                doomed.Add(obj);
            }
        }

        /// <summary>
        /// Destroying sends no OnDisable or OnDestroy message to any behaviour, where Unity calls
        /// both.
        /// </summary>
        static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray())
                {
                    DestroyNow(child.gameObject);
                }
                foreach (Component c in go.components)
                {
                    DestroyComponent(c);
                }
                go.destroyed = true;
                Transform parent = go.transform.parentTransform;
                if (parent != null)
                {
                    parent.children.Remove(go.transform);
                }
                Unregister(go);
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void DestroyComponent(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb, null);
                CancelInvokes(mb, null);
            }
        }

        // Instantiate: clones the hierarchy and every component's fields; references into the
        // original hierarchy are pointed at the clones.
        internal static Object Clone(Object original, Transform parent, bool placed, Vector3 position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CloneTree(source, map);
            foreach (object o in map.Values)
            {
                if (o is Component c && !(c is Transform))
                {
                    Remap(c, map);
                }
            }
            if (parent != null)
            {
                copy.transform.Attach(parent);
            }
            if (placed)
            {
                copy.transform.position = position;
                copy.transform.rotation = rotation;
            }
            if (copy.live)
            {
                RegisterTree(copy);
                if (!building)
                {
                    Activate(copy);
                }
            }
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name, false);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.activeSelfFlag = source.activeSelfFlag;
            map[source] = copy;
            foreach (Component c in source.components)
            {
                Component cc = (Component)c.CloneFields();
                cc.gameObject = copy;
                cc.OnCloned();
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        static void Remap(Component c, Dictionary<object, object> map)
        {
            for (Type t = c.GetType(); t != null && t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(c);
                    if (value is Object && map.TryGetValue(value, out object mapped))
                    {
                        f.SetValue(c, mapped);
                    }
                    else if (value is Array array)
                    {
                        Array arrayCopy = (Array)array.Clone();
                        for (int i = 0; i < arrayCopy.Length; i++)
                        {
                            object element = arrayCopy.GetValue(i);
                            if (element is Object && map.TryGetValue(element, out object mappedElement))
                            {
                                arrayCopy.SetValue(mappedElement, i);
                            }
                        }
                        f.SetValue(c, arrayCopy);
                    }
                }
            }
        }

        #endregion

        #region Messages

        static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1)
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null)
                {
                    break;
                }
            }
            methods[(type, name)] = found;
            return found;
        }

        /// <summary>Calls a message by name on the most derived class that declares it; an exception is logged and play goes on.</summary>
        internal static void Send(MonoBehaviour mb, string name, object argument)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null)
            {
                return;
            }
            try
            {
                m.Invoke(mb, m.GetParameters().Length == 1 ? new object[] { argument } : null);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
            }
        }

        internal static void LogException(Exception e)
        {
            errors.Add(e.ToString());
            Console.Error.WriteLine(e);
        }

        internal static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in objects)
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component c in go.components)
                    {
                        if (c is MonoBehaviour mb)
                        {
                            list.Add(mb);
                        }
                    }
                }
            }
            return list;
        }

        static bool Running(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.enabled && mb.awoken && mb.gameObject.live && mb.gameObject.activeInHierarchy;
        }

        /// <summary>Sends a message to every active behaviour, as the engine does for OnApplicationPause.</summary>
        public static void Broadcast(string name, object argument)
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (Running(mb))
                {
                    Send(mb, name, argument);
                }
            }
        }

        #endregion

        #region Coroutines and Invoke

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy || owner.destroyed)
            {
                Debug.LogWarning("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { routine = routine, owner = owner };
            routines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                LogException(e);
                more = false;
            }
            if (!more || co.stopped)
            {
                co.stopped = true;
                routines.Remove(co);
                return;
            }
            co.waitingFor = co.routine.Current;
            co.yieldFrame = frame;
            if (co.waitingFor is WaitForSeconds wait)
            {
                co.resumeAt = scaledTime + wait.seconds;
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in routines.ToArray())
            {
                if (co.owner == (object)owner && (routine == null || co.routine == routine))
                {
                    co.stopped = true;
                    routines.Remove(co);
                }
            }
        }

        static void Resume(Func<Coroutine, bool> due)
        {
            foreach (Coroutine co in routines.ToArray())
            {
                if (!co.stopped && due(co))
                {
                    Advance(co);
                }
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay)
        {
            invokes.Add(new PendingInvoke { owner = owner, method = method, due = scaledTime + delay });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
        }

        #endregion

        /// <summary>Runs one frame of 1/50 s.</summary>
        public static void Step()
        {
            // 1. a scene load asked for during the last frame
            if (pendingScene != null)
            {
                LoadNow();
            }
            frame++;
            Time.deltaTime = FrameTime * Time.timeScale;
            scaledTime += Time.deltaTime;

            // 2. Start
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (!mb.started && Running(mb))
                {
                    mb.started = true;
                    Send(mb, "Start", null);
                }
            }

            // 3. physics, then WaitForFixedUpdate
            if (Time.timeScale > 0)
            {
                // Physics steps once per frame, and only while timeScale is above zero, with
                // fixedDeltaTime equal to the frame time; Unity may run zero or several fixed
                // steps in one frame.
                Physics.Step();
                Resume(co => co.waitingFor is WaitForFixedUpdate);
            }

            // 4. Update, coroutines on null or a WaitForSeconds that has run out, due Invokes
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.started && Running(mb))
                {
                    Send(mb, "Update", null);
                }
            }
            // Any yielded value other than WaitForSeconds, WaitForFixedUpdate or
            // WaitForEndOfFrame, including a Coroutine or a nested IEnumerator, resumes on the
            // next frame as null does; Unity would wait for that coroutine to finish.
            Resume(co => co.yieldFrame < frame && (co.waitingFor == null
                || (co.waitingFor is WaitForSeconds && scaledTime >= co.resumeAt - 1e-6)
                || !(co.waitingFor is WaitForSeconds || co.waitingFor is WaitForFixedUpdate || co.waitingFor is WaitForEndOfFrame)));
            foreach (PendingInvoke invoke in invokes.ToArray())
            {
                if (invoke.due <= scaledTime + 1e-6 && invokes.Remove(invoke))
                {
                    Send(invoke.owner, invoke.method, null);
                }
            }

            // 5. LateUpdate, WaitForEndOfFrame, pending Destroys
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.started && Running(mb))
                {
                    Send(mb, "LateUpdate", null);
                }
            }
            Resume(co => co.waitingFor is WaitForEndOfFrame);
            foreach (Object obj in doomed.ToArray())
            {
                DestroyNow(obj);
            }
            doomed.Clear();
            Input.EndFrame();
        }

        internal static List<GameObject> liveObjects
        {
            get { return objects; }
        }

        /// <summary>Every live root object of the running scene and the kept ones, in creation order.</summary>
        public static List<GameObject> Roots()
        {
            return objects.FindAll(go => go.transform.parentTransform == null && go.live);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// Every frame lasts exactly 0.02 s, so unscaled and fixed delta are the same constant; in
        /// Unity they follow the real clock and the project's fixed timestep.
        /// </summary>
        public static float unscaledDeltaTime { get { return Engine.FrameTime; } }
        public static float fixedDeltaTime { get { return Engine.FrameTime; } }
        public static float timeScale = 1f;

        internal static void Reset()
        {
            deltaTime = 0;
            timeScale = 1f;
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
        public static void LoadScene(string sceneName)
        {
            Engine.RequestLoad(sceneName);
        }

        /// <summary>
        /// Behaves exactly like LoadScene and returns nothing, where Unity's LoadSceneAsync returns
        /// an AsyncOperation and loads over several frames.
        /// </summary>
        public static void LoadSceneAsync(string sceneName)
        {
            Engine.RequestLoad(sceneName);
        }

        public static void LoadSceneAsync(int sceneBuildIndex)
        {
            Engine.RequestLoad(sceneBuildIndex);
        }

        /// <summary>
        /// The returned scene carries only the build index, and gives -1 before any scene has
        /// loaded, where Unity always has an active scene with a name and more.
        /// </summary>
        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = Engine.activeBuildIndex };
        }
    }
}
