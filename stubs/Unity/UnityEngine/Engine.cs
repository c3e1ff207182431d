// Stand-in for the Unity player loop: the scene's roots, MonoBehaviour messages by reflection on the most-derived
// declaration, coroutines, Invoke, deferred Destroy, scene loading and trigger contacts. Engine.Tick() runs one frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Invocation { public string method; public float at; public float repeat; }

        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static string pendingScene;

        public static int FrameCount { get; private set; }

        internal static IEnumerable<GameObject> Roots() { return roots.ToArray(); }

        public static List<GameObject> ActiveRoots() { return roots.FindAll(go => go.activeSelf); }

        internal static void AddRoot(GameObject go)
        {
            if (!roots.Contains(go)) roots.Add(go);
            Transform.SetInScene(go, true);
        }

        internal static void RemoveRoot(GameObject go) { roots.Remove(go); }

        // Runs Awake (once) and OnEnable on each component of an object that has just become active, and its children.
        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour mb) Activate(mb);
            foreach (Transform child in go.transform.children.ToArray()) Activate(child.gameObject);
        }

        internal static void Activate(MonoBehaviour mb)
        {
            if (mb.destroyed || !mb.gameObject.activeInHierarchy) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake", null);
            }
            if (mb.enabled && !mb.enabledCalled && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.enabledCalled = true;
                Call(mb, "OnEnable", null);
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour mb) Disable(mb);
            foreach (Transform child in go.transform.children.ToArray()) Deactivate(child.gameObject);
        }

        internal static void Disable(MonoBehaviour mb)
        {
            if (!mb.enabledCalled) return;
            mb.enabledCalled = false;
            // Coroutines end on any disable here, enabled = false included, while Unity stops a
            // behaviour's coroutines when its object is deactivated or the behaviour is destroyed,
            // but not when only the behaviour is disabled.
            foreach (Coroutine co in mb.coroutines) co.done = true;
            Call(mb, "OnDisable", null);
        }

        static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (mi.Name == name && mi.GetParameters().Length <= 1) { m = mi; break; }
                }
                if (m != null) break;
            }
            methods[(type, name)] = m;
            return m;
        }

        // Calls a message on the most-derived declaration; an exception is logged, as Unity does, and the frame goes on.
        internal static object Call(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m = Find(mb.GetType(), name);
            if (m == null) return null;
            try
            {
                object result = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (result is IEnumerator routine && m.ReturnType == typeof(IEnumerator) && (name == "Start" || name == "Awake"))
                    mb.StartCoroutine(routine);
                return result;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                DestroyTree(go);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                roots.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    if (c.gameObject.activeInHierarchy) Disable(mb);
                    if (mb.awoken) Call(mb, "OnDestroy", null);
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy", null);
                c.destroyed = true;
            }
            go.destroyed = true;
        }

        static void Behaviours(GameObject go, List<MonoBehaviour> list, List<Collider> colliders)
        {
            if (!go.activeSelf) return;
            foreach (Component c in go.components)
            {
                if (c is MonoBehaviour mb && mb.enabled) list.Add(mb);
                else if (c is Collider collider) colliders.Add(collider);
            }
            foreach (Transform child in go.transform.children) Behaviours(child.gameObject, list, colliders);
        }

        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        // Trigger contacts at a fixed step: a collider that has come to overlap a trigger collider sends OnTriggerEnter
        // to the behaviours of both objects, each given the other's collider.
        static void Contacts(List<Collider> colliders)
        {
            var now = new HashSet<(Collider, Collider)>();
            List<Collider> live = colliders.FindAll(c => !c.destroyed && c.enabled && c.gameObject.activeInHierarchy);
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i], b = live[j];
                    // Trigger contacts need no Rigidbody here and only OnTriggerEnter is sent,
                    // while Unity requires a Rigidbody on one of the two objects and also sends
                    // OnTriggerStay and OnTriggerExit.
                    if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject || !a.bounds.Intersects(b.bounds)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b)) || touching.Contains((b, a))) continue;
                    TriggerEnter(a, b);
                    TriggerEnter(b, a);
                }
            touching = now;
        }

        static void TriggerEnter(Collider self, Collider other)
        {
            // Disabled behaviours are skipped, while Unity sends trigger messages to disabled
            // MonoBehaviours as well.
            foreach (Component c in self.gameObject.components.ToArray()) if (c is MonoBehaviour mb && Alive(mb)) Call(mb, "OnTriggerEnter", other);
        }

        static float fixedTime;

        // One frame: scene load, Start, FixedUpdate, Update, coroutines and invokes, LateUpdate, then the frame's Destroy calls.
        public static void Tick()
        {
            if (pendingScene != null) SceneManagement.SceneManager.DoLoad();
            var list = new List<MonoBehaviour>();
            var colliders = new List<Collider>();
            foreach (GameObject root in roots.ToArray()) Behaviours(root, list, colliders);
            foreach (MonoBehaviour mb in list)
            {
                if (!mb.started && Alive(mb)) { mb.started = true; Call(mb, "Start", null); }
            }
            // FixedUpdate and trigger contacts as often as fixed steps of game time have passed since the last ones, before Update.
            for (; fixedTime <= Time.time; fixedTime += Time.fixedDeltaTime)
            {
                foreach (MonoBehaviour mb in list) if (Alive(mb)) Call(mb, "FixedUpdate", null);
                Contacts(colliders);
            }
            foreach (MonoBehaviour mb in list) if (Alive(mb)) Call(mb, "Update", null);
            foreach (MonoBehaviour mb in list)
            {
                if (!Alive(mb)) continue;
                foreach (Coroutine co in mb.coroutines.ToArray())
                {
                    // A coroutine started earlier in this frame, in Start, FixedUpdate or Update,
                    // is stepped again here, so its first yield return null resumes in the same
                    // frame, while in Unity it resumes in the next one.
                    if (!co.done && !co.waitEndOfFrame && Time.time >= co.waitUntil) Step(mb, co);
                }
                mb.coroutines.RemoveAll(co => co.done);
                foreach (Invocation inv in mb.invokes.ToArray())
                {
                    if (Time.time < inv.at || !mb.invokes.Contains(inv)) continue;
                    if (inv.repeat > 0) inv.at += inv.repeat; else mb.invokes.Remove(inv);
                    Call(mb, inv.method, null);
                }
            }
            foreach (MonoBehaviour mb in list) if (Alive(mb)) Call(mb, "LateUpdate", null);
            foreach (MonoBehaviour mb in list)
            {
                if (!Alive(mb)) continue;
                foreach (Coroutine co in mb.coroutines.ToArray()) if (co.waitEndOfFrame && !co.done) { co.waitEndOfFrame = false; Step(mb, co); }
            }
            foreach (var pair in pendingDestroy.ToArray())
            {
                if (pair.Value > Time.time) continue;
                pendingDestroy.Remove(pair);
                DestroyNow(pair.Key);
            }
            FrameCount++;
            Time.Advance();
        }

        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / Time.fixedStep));
            for (int i = 0; i < frames; i++) Tick();
        }

        static bool Alive(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy; }

        internal static void Step(MonoBehaviour mb, Coroutine co)
        {
            while (co.stack.Count > 0 && !co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.done = true; return; }
                if (!more) { co.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                // Only WaitForSeconds, WaitForEndOfFrame and an unfinished Coroutine make a
                // coroutine wait, and null and WaitForFixedUpdate alike resume at the next
                // coroutine pass after Update, while Unity resumes WaitForFixedUpdate after the
                // next fixed step.
                if (y is WaitForSeconds w) co.waitUntil = Time.time + w.seconds;
                else if (y is WaitForEndOfFrame) co.waitEndOfFrame = true;
                else if (y is Coroutine other && !other.done) co.stack.Push(WaitFor(other));
                return;
            }
            co.done = true;
        }

        static IEnumerator WaitFor(Coroutine other) { while (!other.done) yield return null; }

        internal static void UnloadScene()
        {
            foreach (GameObject go in roots.ToArray()) if (!go.keepOnLoad) DestroyNow(go);
        }

        // Clears everything: for a new Player run or a test.
        public static void Reset()
        {
            foreach (GameObject go in roots.ToArray()) DestroyNow(go);
            roots.Clear();
            pendingDestroy.Clear();
            pendingScene = null;
            Time.ResetClock();
            fixedTime = 0;
            touching.Clear();
            SceneManagement.SceneManager.ResetScene();
            Resources.ClearViews();
        }
    }

    public static class Time
    {
        public const float fixedStep = 1f / 30f;
        public static float time { get; private set; }
        /// <summary>
        /// A frame always lasts fixedStep, so deltaTime is 1/30 of a second times timeScale
        /// whatever targetFrameRate says, while Unity measures each frame's real duration.
        /// </summary>
        public static float deltaTime { get { return fixedStep * timeScale; } }
        public static float unscaledDeltaTime { get { return fixedStep; } }
        public static float realtimeSinceStartup { get; private set; }
        public static float unscaledTime { get { return realtimeSinceStartup; } }
        public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1f;
        public static int frameCount { get { return Engine.FrameCount; } }
        static float levelLoadTime;

        internal static void Advance()
        {
            time += fixedStep * timeScale;
            // realtimeSinceStartup follows the simulated frames here, not the wall clock as in
            // Unity.
            realtimeSinceStartup += fixedStep;
        }

        internal static void LevelLoaded() { levelLoadTime = time; }

        internal static void ResetClock() { time = 0; realtimeSinceStartup = 0; levelLoadTime = 0; timeScale = 1f; }
    }
}
