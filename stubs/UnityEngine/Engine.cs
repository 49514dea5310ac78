// Stand-in for the Unity engine (UnityEngine): the player loop — the registry of live objects, lifecycle
// messages found by name through reflection, coroutines, the frame, the Destroy queue and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>(), nextKeys = new HashSet<KeyCode>();
        internal static int suspend;            // > 0 while a scene builds or a clone is made: lifecycle deferred
        internal static string pendingLoad;
        internal static AsyncOperation pendingOp;
        [ThreadStatic] internal static GameObject constructing;

        internal static bool Live(GameObject go) { return suspend == 0 && !go.InPrefab; }

        // ---- messages ----
        enum Msg { Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy, OnApplicationQuit }
        /// <summary>
        /// Only these messages are sent here. FixedUpdate, OnGUI and the physics callbacks, which
        /// Unity sends, never are.
        /// </summary>
        static readonly string[] msgNames = Enum.GetNames(typeof(Msg));
        static readonly Dictionary<Type, MethodInfo[]> messages = new Dictionary<Type, MethodInfo[]>();

        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == args) return m;
            return null;
        }

        static void Call(MonoBehaviour mb, Msg msg)
        {
            MethodInfo[] m;
            var t = mb.GetType();
            if (!messages.TryGetValue(t, out m))
            {
                m = Array.ConvertAll(msgNames, n => FindMethod(t, n, 0));
                messages[t] = m;
            }
            if (m[(int)msg] == null) return;
            try
            {
                var r = m[(int)msg].Invoke(mb, null);
                if (msg == Msg.Start && r is IEnumerator) mb.StartCoroutine((IEnumerator)r);
            }
            catch (Exception e) { LogException(e); }
        }

        internal static void LogException(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        // ---- lifecycle ----
        internal static void Activate(MonoBehaviour mb)
        {
            if (mb.destroyed || !mb.gameObject.activeInHierarchy) return;
            if (!mb.awake) { mb.awake = true; Call(mb, Msg.Awake); }
            if (!mb.live && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) { mb.live = true; Call(mb, Msg.OnEnable); }
        }

        static void Deactivate(MonoBehaviour mb)
        {
            if (!mb.live) return;
            mb.live = false;
            Call(mb, Msg.OnDisable);
        }

        // go's activeInHierarchy has just become `active`: its components and its active children follow.
        internal static void SetTreeActive(GameObject go, bool active)
        {
            foreach (var c in go.components.ToArray())
            {
                var mb = c as MonoBehaviour;
                if ((object)mb == null) continue;
                if (active) Activate(mb);
                else { StopCoroutines(mb); Deactivate(mb); }
            }
            foreach (var ch in go.transform.children.ToArray())
                if (ch.gameObject.activeSelf) SetTreeActive(ch.gameObject, active);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            var mb = b as MonoBehaviour;
            if ((object)mb == null || !mb.awake || !Live(mb.gameObject)) return;
            if (mb.enabled) Activate(mb); else Deactivate(mb);
        }

        static void WakeAll()
        {
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.activeInHierarchy && Live(go))
                    foreach (var c in go.components.ToArray())
                        if (c is MonoBehaviour) Activate((MonoBehaviour)c);
        }

        internal static void SendQuit()
        {
            foreach (var mb in Snapshot()) if (mb.live) Call(mb, Msg.OnApplicationQuit);
        }

        // The app leaves and comes back: OnApplicationPause(true), then (false), to each live behaviour.
        internal static void LeaveAndReturn()
        {
            foreach (bool paused in new[] { true, false })
                foreach (var mb in Snapshot())
                {
                    var m = mb.live ? FindMethod(mb.GetType(), "OnApplicationPause", 1) : null;
                    try { if (m != null) m.Invoke(mb, new object[] { paused }); }
                    catch (Exception e) { LogException(e); }
                }
        }

        // ---- destruction ----
        internal static void Destroy(Object o, float t)
        {
            if (o != null) destroyQueue.Add(new KeyValuePair<Object, float>(o, Time.time + t));
        }

        internal static void DestroyNow(Object o)
        {
            if (o == null) return;
            var go = o as GameObject;
            var c = o as Component;
            if ((object)go != null) DestroyTree(go);
            else if (c is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if ((object)c != null)
            {
                var mb = c as MonoBehaviour;
                if ((object)mb != null)
                {
                    StopCoroutines(mb);
                    Deactivate(mb);
                    if (mb.awake) { mb.awake = false; Call(mb, Msg.OnDestroy); }
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }

        static void DestroyTree(GameObject root)
        {
            var all = new List<GameObject>();
            Collect(root.transform, all);
            foreach (var g in all)
                foreach (var c in g.components.ToArray())
                    if (c is MonoBehaviour) { StopCoroutines((MonoBehaviour)c); Deactivate((MonoBehaviour)c); }
            foreach (var g in all)
                foreach (var c in g.components.ToArray())
                {
                    var mb = c as MonoBehaviour;
                    if ((object)mb != null && mb.awake && !mb.destroyed) { mb.awake = false; Call(mb, Msg.OnDestroy); }
                }
            foreach (var g in all)
            {
                g.destroyed = true;
                foreach (var c in g.components) c.destroyed = true;
            }
            root.transform.Attach(null);
            objects.RemoveAll(g => g.destroyed);
        }

        static void Collect(Transform t, List<GameObject> into)
        {
            into.Add(t.gameObject);
            foreach (var ch in t.children) Collect(ch, into);
        }

        // ---- coroutines ----
        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (var c in coroutines) if (ReferenceEquals(c.owner, mb)) c.done = true;
            coroutines.RemoveAll(c => c.done);
        }

        internal static void Step(Coroutine c)
        {
            c.endOfFrame = false; c.until = 0f; c.waitFor = null; c.op = null;
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { LogException(e); more = false; }
            if (!more || c.done) { c.done = true; coroutines.Remove(c); return; }
            c.frame = Time.frameCount;
            object y = c.routine.Current;
            // Any other yielded value, WaitForFixedUpdate included, resumes next frame here. Unity
            // resumes WaitForFixedUpdate after the physics step.
            if (y is WaitForSeconds) c.until = Time.time + ((WaitForSeconds)y).seconds;
            else if (y is WaitForEndOfFrame) c.endOfFrame = true;
            else if (y is Coroutine) c.waitFor = (Coroutine)y;
            else if (y is AsyncOperation) c.op = (AsyncOperation)y;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done || c.endOfFrame != endOfFrame) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; coroutines.Remove(c); continue; }
                if (!endOfFrame && (c.frame == Time.frameCount || Time.time < c.until
                    || (c.waitFor != null && !c.waitFor.done) || (c.op != null && !c.op.isDone))) continue;
                Step(c);
            }
        }

        // ---- the frame ----
        static MonoBehaviour[] Snapshot()
        {
            behaviours.RemoveAll(b => b.destroyed);
            return behaviours.ToArray();
        }

        internal static void Frame(float dt)
        {
            Time.unscaledDeltaTime = dt;
            // Unlike Unity, dt is used as given and is never capped by a maximum delta time.
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledTime += dt;
            Time.frameCount++;
            var k = keys; keys = nextKeys; nextKeys = k; nextKeys.Clear();

            for (bool any = true; any;)
            {
                any = false;
                foreach (var mb in Snapshot())
                    if (mb.live && !mb.started) { mb.started = true; any = true; Call(mb, Msg.Start); }
            }
            foreach (var mb in Snapshot()) if (mb.live && mb.started) Call(mb, Msg.Update);
            RunCoroutines(false);
            foreach (var mb in Snapshot()) if (mb.live && mb.started) Call(mb, Msg.LateUpdate);
            RunCoroutines(true);

            var due = destroyQueue.FindAll(d => d.Value <= Time.time);
            destroyQueue.RemoveAll(d => d.Value <= Time.time);
            foreach (var d in due) DestroyNow(d.Key);
            PlayerPrefs.SaveIfDirty();
            if (pendingLoad != null) LoadNow();
            keys.Clear();
        }

        static void LoadNow()
        {
            string name = pendingLoad;
            var op = pendingOp;
            pendingLoad = null; pendingOp = null;
            Action build;
            if (!scenes.TryGetValue(name, out build))
            {
                Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.kept && !go.prefab) DestroyNow(go);
            Application.loadedLevelName = name;
            suspend++;
            try { build(); }
            catch (Exception e) { LogException(e); }
            finally { suspend--; }
            WakeAll();
            if (op != null) { op.isDone = true; op.progress = 1f; }
        }

        internal static void Reset()
        {
            suspend = 0;
            foreach (var go in objects.ToArray()) if (!go.destroyed && go.transform.parent == null) DestroyNow(go);
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); destroyQueue.Clear();
            pendingLoad = null; pendingOp = null;
            keys.Clear(); nextKeys.Clear();
            Time.time = Time.deltaTime = Time.unscaledDeltaTime = Time.unscaledTime = 0f;
            Time.timeScale = 1f;
            Time.frameCount = 0;
            Application.loadedLevelName = "";
        }

        // ---- finding ----
        // Active objects of the loaded scene and the kept ones, by name or by a path that ends their parent chain.
        internal static GameObject Find(string path)
        {
            var parts = path.Trim('/').Split('/');
            for (int i = 0; i < objects.Count; i++)
            {
                var go = objects[i];
                if (go.destroyed || !go.activeInHierarchy || go.InPrefab) continue;
                var t = go.transform;
                int j = parts.Length - 1;
                for (; j >= 0 && t != null && t.name == parts[j]; j--) t = t.parent;
                if (j < 0) return go;
            }
            return null;
        }

        internal static IEnumerable<Object> FindAll(Type type)
        {
            for (int i = 0; i < objects.Count; i++)
            {
                var go = objects[i];
                if (go.destroyed || !go.activeInHierarchy || go.InPrefab) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                for (int j = 0; j < go.components.Count; j++)
                    if (type.IsInstanceOfType(go.components[j])) yield return go.components[j];
            }
        }
    }
}
