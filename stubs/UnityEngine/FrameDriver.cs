// The frame loop that the Unity player would run, for the stand-in engine: the host program calls
// RunFrame once a frame. Not part of Unity's API (a stand-in's own driver, not Unity's code).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class FrameDriver
    {
        private static readonly List<GameObject> objects = new List<GameObject>();
        // Behaviours whose Start has not run yet, and those with an Update, in creation order.
        private static readonly List<MonoBehaviour> unstarted = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> updaters = new List<MonoBehaviour>();
        private static readonly List<Object> pendingDestroy = new List<Object>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        private static readonly Dictionary<Type, MagicMethods> magic = new Dictionary<Type, MagicMethods>();
        private static string pendingLevel;
        private static int frameCount;
        private static int invokeOrder;

        /// <summary>Raised once a frame after Update, coroutines and Invokes, with the frame's deltaTime.</summary>
        public static event Action<float> Tick;

        /// <summary>Raised at the end of the frame in which Application.LoadLevel(name) was called,
        /// after every object of the scene has been destroyed; the handler builds the next scene.</summary>
        public static event Action<string> LevelLoadRequested;

        /// <summary>Set by Application.Quit().</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>The live root objects (no parent), in creation order.</summary>
        public static List<GameObject> Roots
        {
            get
            {
                List<GameObject> roots = new List<GameObject>();
                foreach (GameObject go in objects)
                {
                    if (!go.destroyed && go.transform.parentValue == null)
                    {
                        roots.Add(go);
                    }
                }
                return roots;
            }
        }

        /// <summary>Input.GetKeyDown(key) is true during the next RunFrame only.</summary>
        public static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
        }

        internal static bool IsKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        /// <summary>One frame: Time, pending Start, Update, coroutines, due Invokes, Tick, the
        /// deferred Destroys, a requested level load; then the key presses are cleared.</summary>
        public static void RunFrame(float deltaTime)
        {
            frameCount++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.timeSinceLevelLoad += deltaTime;

            RunStarts();
            RunUpdates();
            RunRoutines();
            RunInvokes();
            RaiseTick(deltaTime);
            RunDestroys();
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                UnloadAll();
                Time.timeSinceLevelLoad = 0f;
                if (LevelLoadRequested != null)
                {
                    LevelLoadRequested(level);
                }
            }
            keysDown.Clear();
        }

        /// <summary>Destroys every object of the scene now (OnDestroy is called) and drops pending
        /// coroutines and Invokes.</summary>
        public static void UnloadAll()
        {
            foreach (GameObject go in Roots)
            {
                pendingDestroy.Add(go);
            }
            RunDestroys();
            routines.Clear();
            invokes.Clear();
        }

        internal static void RequestLevel(string name)
        {
            pendingLevel = name;
        }

        internal static void RegisterObject(GameObject go)
        {
            objects.Add(go);
        }

        internal static void RegisterComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null)
            {
                return;
            }
            MagicMethods m = Magic(mb.GetType());
            mb.started = m.start == null && m.update == null;
            if (!mb.started)
            {
                unstarted.Add(mb);
            }
            if (m.update != null)
            {
                updaters.Add(mb);
            }
        }

        internal static void ScheduleDestroy(Object obj)
        {
            pendingDestroy.Add(obj);
        }

        private static bool Runs(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.enabled && mb.gameObjectValue.activeInHierarchy;
        }

        private static void RunStarts()
        {
            // Start may add components; their Start also comes before the first Update.
            for (int round = 0; round < 100; round++)
            {
                bool any = false;
                foreach (MonoBehaviour mb in unstarted.ToArray())
                {
                    if (mb.started || !Runs(mb))
                    {
                        continue;
                    }
                    mb.started = true;
                    unstarted.Remove(mb);
                    any = true;
                    object result = Call(mb, Magic(mb.GetType()).start);
                    IEnumerator routine = result as IEnumerator;
                    if (routine != null)
                    {
                        StartCoroutine(mb, routine);
                    }
                }
                if (!any)
                {
                    return;
                }
            }
        }

        private static void RunUpdates()
        {
            foreach (MonoBehaviour mb in updaters.ToArray())
            {
                if (mb.started && Runs(mb))
                {
                    Call(mb, Magic(mb.GetType()).update);
                }
            }
        }

        // ---- coroutines ----

        private sealed class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int yieldFrame;
            public float resumeAt;
            public WWW www;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine r = new Routine();
            r.owner = owner;
            r.body = body;
            if (Step(r))
            {
                routines.Add(r);
            }
            return new Coroutine();
        }

        // Runs the routine to its next yield; false when it has ended.
        private static bool Step(Routine r)
        {
            try
            {
                if (!r.body.MoveNext())
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return false;
            }
            // Only WWW and WaitForSeconds are told apart. Any other yielded value resumes on the
            // next frame, including the Coroutine returned by a nested StartCoroutine, whereas
            // Unity waits for a yielded Coroutine to finish.
            object y = r.body.Current;
            r.yieldFrame = frameCount;
            r.www = y as WWW;
            WaitForSeconds wait = y as WaitForSeconds;
            r.resumeAt = wait != null ? Time.time + wait.seconds : 0f;
            return true;
        }

        private static void RunRoutines()
        {
            foreach (Routine r in routines.ToArray())
            {
                if (r.owner.destroyed || !r.owner.gameObjectValue.activeInHierarchy)
                {
                    routines.Remove(r);
                    continue;
                }
                bool ready;
                if (r.www != null)
                {
                    ready = r.www.isDone;
                }
                else
                {
                    ready = r.yieldFrame < frameCount && Time.time >= r.resumeAt;
                }
                if (ready && !Step(r))
                {
                    routines.Remove(r);
                }
            }
        }

        // ---- Invoke ----

        private sealed class PendingInvoke
        {
            public MonoBehaviour owner;
            public string method;
            public float due;
            public int order;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time)
        {
            PendingInvoke p = new PendingInvoke();
            p.owner = owner;
            p.method = method;
            p.due = Time.time + time;
            p.order = invokeOrder++;
            invokes.Add(p);
        }

        private static void RunInvokes()
        {
            List<PendingInvoke> due = new List<PendingInvoke>();
            foreach (PendingInvoke p in invokes)
            {
                if (p.due <= Time.time)
                {
                    due.Add(p);
                }
            }
            due.Sort((a, b) => a.due != b.due ? a.due.CompareTo(b.due) : a.order.CompareTo(b.order));
            foreach (PendingInvoke p in due)
            {
                invokes.Remove(p);
                if (p.owner.destroyed)
                {
                    continue;
                }
                if (Find(p.owner.GetType(), p.method) == null)
                {
                    Debug.Log("Trying to Invoke method: " + p.owner.GetType().Name + "." + p.method + " couldn't be called.");
                    continue;
                }
                Call(p.owner, Find(p.owner.GetType(), p.method));
            }
        }

        private static void RaiseTick(float deltaTime)
        {
            Action<float> tick = Tick;
            if (tick == null)
            {
                return;
            }
            foreach (Delegate d in tick.GetInvocationList())
            {
                try
                {
                    ((Action<float>)d)(deltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        // ---- Destroy ----

        private static void RunDestroys()
        {
            if (pendingDestroy.Count == 0)
            {
                return;
            }
            // OnDestroy may destroy more; those go in the same pass.
            for (int i = 0; i < pendingDestroy.Count; i++)
            {
                Object obj = pendingDestroy[i];
                GameObject go = obj as GameObject;
                if (go != null)
                {
                    DestroyGameObject(go);
                    continue;
                }
                Component c = obj as Component;
                if (c != null && !(c is Transform))
                {
                    DestroyComponent(c);
                    if (c.gameObjectValue != null)
                    {
                        c.gameObjectValue.components.Remove(c);
                    }
                    continue;
                }
                obj.destroyed = true;
            }
            pendingDestroy.Clear();
            objects.RemoveAll(o => o.destroyed);
            unstarted.RemoveAll(b => b.destroyed);
            updaters.RemoveAll(b => b.destroyed);
        }

        private static void DestroyGameObject(GameObject go)
        {
            if (go.destroyed)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                DestroyComponent(c);
            }
            go.destroyed = true;
            foreach (Transform child in go.transform.children.ToArray())
            {
                DestroyGameObject(child.gameObjectValue);
            }
            Transform parent = go.transform.parentValue;
            if (parent != null && !parent.gameObjectValue.destroyed)
            {
                parent.children.Remove(go.transform);
            }
        }

        private static void DestroyComponent(Component c)
        {
            if (c.destroyed)
            {
                return;
            }
            // OnDestroy runs for every destroyed component, even on an object that was never
            // active. Unity calls it only for objects that have been active at some point.
            MethodInfo onDestroy = Magic(c.GetType()).onDestroy;
            if (onDestroy != null)
            {
                Call(c, onDestroy);
            }
            c.destroyed = true;
        }

        // ---- reflection ----

        internal static MethodInfo Find(Type type, string name)
        {
            string key = type.AssemblyQualifiedName + ":" + name;
            MethodInfo m;
            if (methods.TryGetValue(key, out m))
            {
                return m;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType)
            {
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null)
                {
                    break;
                }
            }
            methods[key] = m;
            return m;
        }

        private sealed class MagicMethods
        {
            public MethodInfo start;
            public MethodInfo update;
            public MethodInfo onDestroy;
        }

        /// <summary>
        /// Only Start, Update and OnDestroy are looked up, so Awake, OnEnable, OnDisable,
        /// LateUpdate and FixedUpdate are never called in this stub, while Unity calls each of
        /// them.
        /// </summary>
        private static MagicMethods Magic(Type type)
        {
            MagicMethods m;
            if (!magic.TryGetValue(type, out m))
            {
                m = new MagicMethods();
                m.start = Find(type, "Start");
                m.update = Find(type, "Update");
                m.onDestroy = Find(type, "OnDestroy");
                magic[type] = m;
            }
            return m;
        }

        // Calls a parameterless method (none: nothing to do); an exception is logged.
        private static object Call(Object target, MethodInfo m)
        {
            if (m == null)
            {
                return null;
            }
            try
            {
                return m.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return null;
        }
    }
}
