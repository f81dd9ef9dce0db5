// Stand-in for the engine's object lifecycle (internal): the live objects, message calls by name
// (Awake, OnEnable, Start, Update, OnDisable, OnDestroy, ... found along the type chain, private ones
// too), activation, destruction, coroutine and Invoke scheduling, scene loading and quitting.
// The Player (Player.cs) drives it one frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static bool Loading, InFrame, QuitRequested, HasQuit;
        internal static int FrameCount;
        internal static int PendingScene = -1;
        internal static readonly Dictionary<int, Action> Scenes = new Dictionary<int, Action>();

        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        class Invocation { public MonoBehaviour mb; public string name; public float at, rate; public bool dead; }

        internal static List<GameObject> Roots() => Objects.FindAll(g => g.transform.parent is null && !g.destroyed);

        // ---- messages ----

        static MethodInfo FindMethod(Type type, string name, int args)
        {
            var key = (type, name, args);
            lock (methods)
            {
                if (methods.TryGetValue(key, out var found)) return found;
                for (var t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == name && m.GetParameters().Length == args && !m.IsGenericMethodDefinition) { found = m; break; }
                return methods[key] = found;
            }
        }

        internal static bool Has(MonoBehaviour mb, string name) => FindMethod(mb.GetType(), name, 0) != null;

        internal static void Call(MonoBehaviour mb, string name, params object[] args)
        {
            var m = FindMethod(mb.GetType(), name, args.Length);
            if (m == null) return;
            try
            {
                // Any message found that returns an IEnumerator, Update included, is started as a
                // coroutine here; Unity does this for Start and some other messages, but not for
                // Update.
                if (m.Invoke(mb, args.Length == 0 ? null : args) is IEnumerator routine) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal static IEnumerable<MonoBehaviour> Behaviours()
        {
            foreach (var go in Objects.ToArray())
                foreach (var c in go.comps.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed) yield return mb;
        }

        // ---- activation ----

        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            if (!mb.destroyed && mb.enabled && !mb.enabledCalled && mb.go.activeInHierarchy)
            {
                mb.enabledCalled = true;
                Call(mb, "OnEnable");
            }
        }

        internal static void Activate(GameObject go)
        {
            foreach (var c in go.comps.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && go.activeInHierarchy) Wake(mb);
            foreach (var child in go.transform.children.ToArray())
                if (child.go.selfActive && go.activeInHierarchy) Activate(child.go);
        }

        static void Deactivate(GameObject go)
        {
            foreach (var c in go.comps.ToArray())
                if (c is MonoBehaviour mb) Disable(mb);
            foreach (var child in go.transform.children.ToArray()) Deactivate(child.go);
        }

        static void Disable(MonoBehaviour mb)
        {
            StopCoroutines(mb, null);
            if (!mb.enabledCalled) return;
            mb.enabledCalled = false;
            Call(mb, "OnDisable");
        }

        internal static void ActiveChanged(GameObject go)
        {
            if (Loading) return;
            if (go.activeInHierarchy) Activate(go); else Deactivate(go);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (Loading || !mb.awoken || mb.destroyed || !mb.go.activeInHierarchy) return;
            if (mb.enabled && !mb.enabledCalled) { mb.enabledCalled = true; Call(mb, "OnEnable"); }
            else if (!mb.enabled && mb.enabledCalled) { mb.enabledCalled = false; Call(mb, "OnDisable"); }
        }

        // ---- destruction ----

        internal static void ScheduleDestroy(Object obj)
        {
            if (obj is null || obj.destroyed || pendingDestroy.Contains(obj)) return;
            pendingDestroy.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            switch (obj)
            {
                case GameObject go:
                    DestroyGameObject(go);
                    if (go.transform.parentT is not null) go.transform.Reparent(null);
                    break;
                case Transform t:
                    Debug.LogError("Can't destroy the Transform of '" + t.name + "'; destroy the GameObject instead.");
                    break;
                case Component c:
                    if (c is MonoBehaviour mb) Retire(mb);
                    c.destroyed = true;
                    c.go.comps.Remove(c);
                    break;
                default:
                    obj.destroyed = true;
                    break;
            }
        }

        static void Retire(MonoBehaviour mb)
        {
            Disable(mb);
            CancelInvokes(mb, null);
            if (mb.awoken && !mb.destroyed) Call(mb, "OnDestroy");
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.destroyed) return;
            foreach (var c in go.comps.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) Retire(mb);
            foreach (var child in go.transform.children.ToArray()) DestroyGameObject(child.go);
            foreach (var c in go.comps) c.destroyed = true;
            go.destroyed = true;
            Objects.Remove(go);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
            if (owner.destroyed || !owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more)
            {
                co.done = true;
                foreach (var waiting in coroutines.ToArray())
                    if (!waiting.done && ReferenceEquals(waiting.waitFor, co) && Alive(waiting)) Step(waiting);
                return;
            }
            var y = co.routine.Current;
            co.frame = FrameCount;
            co.waitFor = y;
            if (y is WaitForSeconds w) co.until = Time.time + w.seconds;
            else if (y is IEnumerator nested) co.waitFor = StartCoroutine(co.owner, nested);
            if (co.waitFor is Coroutine child && child.done) co.waitFor = null;
        }

        static bool Alive(Coroutine co) => !co.done && !co.owner.destroyed && co.owner.go.activeInHierarchy;

        static bool Ready(Coroutine co)
        {
            bool later = FrameCount > co.frame;
            switch (co.waitFor)
            {
                case WaitForSeconds _: return later && Time.time >= co.until;
                case WaitUntil u: return later && Check(u.predicate);
                case WaitForEndOfFrame _: return false;
                case Coroutine c: return c.done;
                case AsyncOperation op: return op.isDone;
                case WWW www: return www.isDone;
                default: return later;
            }
        }

        static bool Check(Func<bool> predicate)
        {
            try { return predicate(); }
            catch (Exception e) { Debug.LogException(e); return false; }
        }

        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var co in coroutines)
                if (ReferenceEquals(co.owner, owner) && (routine == null || ReferenceEquals(co.routine, routine))) co.done = true;
        }

        internal static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (!Alive(co)) { co.done = true; continue; }
                if (endOfFrame ? co.waitFor is WaitForEndOfFrame : Ready(co)) Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour mb, string name, float delay, float rate)
        {
            invokes.Add(new Invocation { mb = mb, name = name, at = Time.time + delay, rate = rate });
        }

        internal static void CancelInvokes(MonoBehaviour mb, string name)
        {
            foreach (var i in invokes)
                if (ReferenceEquals(i.mb, mb) && (name == null || i.name == name)) i.dead = true;
        }

        internal static void RunInvokes()
        {
            foreach (var i in invokes.ToArray())
            {
                if (i.dead || i.mb.destroyed) { i.dead = true; continue; }
                if (Time.time < i.at) continue;
                if (i.rate > 0) i.at += i.rate; else i.dead = true;
                if (Has(i.mb, i.name)) Call(i.mb, i.name);
                else Debug.LogError("Trying to Invoke method: " + i.mb.GetType().Name + "." + i.name + " couldn't be called.");
            }
            invokes.RemoveAll(i => i.dead);
        }

        // ---- the frame's phases ----

        internal static void RunStarts()
        {
            for (int round = 0; round < 10; round++)
            {
                bool any = false;
                foreach (var mb in Behaviours())
                {
                    if (mb.started || !mb.enabledCalled || mb.destroyed || !mb.go.activeInHierarchy) continue;
                    mb.started = any = true;
                    Call(mb, "Start");
                }
                if (!any) return;
            }
        }

        internal static void RunUpdates(string message)
        {
            foreach (var mb in Behaviours())
                if (mb.started && mb.enabledCalled && !mb.destroyed && mb.enabled && mb.go.activeInHierarchy) Call(mb, message);
        }

        internal static void EndOfFrame()
        {
            RunCoroutines(true);
            var destroys = pendingDestroy.ToArray();
            pendingDestroy.Clear();     // ones asked for meanwhile wait for the next frame's end
            foreach (var obj in destroys) DestroyNow(obj);
            if (PendingScene >= 0)
            {
                int index = PendingScene;
                PendingScene = -1;
                LoadScene(index);
            }
            if (QuitRequested && !HasQuit) Quit();
        }

        internal static void LoadScene(int index)
        {
            if (!Scenes.TryGetValue(index, out var build))
            {
                Debug.LogError("Scene " + index + " couldn't be loaded: no builder registered (Player.RegisterScene).");
                return;
            }
            foreach (var root in Roots())
                if (!root.keep) DestroyGameObject(root);
            Loading = true;
            try { build(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { Loading = false; }
            foreach (var root in Roots())
                if (root.selfActive) Activate(root);
        }

        internal static void RequestQuit()
        {
            QuitRequested = true;
            if (!InFrame && !HasQuit) Quit();
        }

        static void Quit()
        {
            foreach (var mb in Behaviours())
                if (mb.awoken) Call(mb, "OnApplicationQuit");
            HasQuit = true;
        }

        internal static void Clear()
        {
            foreach (var root in Roots()) DestroyGameObject(root);
            Objects.Clear();
            pendingDestroy.Clear();
            coroutines.Clear();
            invokes.Clear();
            PendingScene = -1;
            QuitRequested = HasQuit = Loading = InFrame = false;
            FrameCount = 0;
        }
    }
}
