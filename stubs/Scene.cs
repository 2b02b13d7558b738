// Engine stand-in (UnityEngine): the scene, its messages, coroutines and destruction, written from the game's calls; not the engine maker's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    /// <summary>A running coroutine: a stack of iterators and what the top one waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float resumeAt;
        internal int frame;
        internal bool done;
    }

    /// <summary>The scene: every live game object, the messages the host sends, coroutines and destruction.</summary>
    internal static class Scene
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float at)> pendingDestroy = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static void Clear()
        {
            // Objects are only marked destroyed here, and no OnDisable or OnDestroy is sent;
            // unloading a scene in Unity sends both to the scripts it destroys.
            foreach (var g in objects.ToArray()) MarkDestroyed(g);
            objects.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            foreach (var so in ScriptableObject.all) so.destroyed = true;
            ScriptableObject.all.Clear();
        }

        /// <summary>The most derived methods of that name, as the host finds messages (private ones included).</summary>
        static MethodInfo[] Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var found)) return found;
            var list = new List<MethodInfo>();
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
            {
                list.AddRange(t.GetMethods(All).Where(m => m.Name == name && !m.IsGenericMethod && m.GetParameters().Length <= 1));
                if (list.Count > 0) break;
            }
            return methods[(type, name)] = list.ToArray();
        }

        /// <summary>Calls a message on a script. An exception is logged, as the host does, and the loop goes on.</summary>
        internal static bool Call(object target, string name, object arg, bool withArg)
        {
            var ms = Find(target.GetType(), name);
            if (ms.Length == 0) return false;
            var m = ms.FirstOrDefault(x => x.GetParameters().Length == 1 && withArg && (arg == null ? !x.GetParameters()[0].ParameterType.IsValueType : x.GetParameters()[0].ParameterType.IsInstanceOfType(arg)))
                    ?? ms.FirstOrDefault(x => x.GetParameters().Length == 0)
                    ?? ms[0];
            object[] args = m.GetParameters().Length == 0 ? null : new[] { Convert(arg, m.GetParameters()[0].ParameterType) };
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }
        static object Convert(object arg, Type to)
        {
            if (arg == null) return to.IsValueType ? Activator.CreateInstance(to) : null;
            if (to.IsInstanceOfType(arg)) return arg;
            return System.Convert.ChangeType(arg, to, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>A script on an object that became active: Awake once, then OnEnable when enabled.</summary>
        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake", null, false);
            }
            if (mb.enabledFlag && !mb.destroyed && mb.go.activeInHierarchy) Call(mb, "OnEnable", null, false);
        }

        internal static void ActiveChanged(GameObject g, bool before)
        {
            bool now = g.activeInHierarchy;
            if (before == now) return;
            foreach (var t in Subtree(g.transform).ToArray())
            {
                foreach (var mb in t.go.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (mb.destroyed) continue;
                    if (now && t.go.activeInHierarchy) Wake(mb);
                    else if (!now && mb.awoken && mb.enabledFlag)
                    {
                        Call(mb, "OnDisable", null, false);
                        foreach (var c in coroutines) if (c.owner == mb) c.done = true;
                    }
                }
            }
        }

        internal static IEnumerable<Transform> Subtree(Transform t)
        {
            yield return t;
            foreach (var c in t.children.ToArray())
                foreach (var d in Subtree(c)) yield return d;
        }

        static IEnumerable<MonoBehaviour> Running() =>
            objects.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>().ToArray())
                   .Where(mb => !mb.destroyed && mb.awoken && mb.enabledFlag && mb.go.activeInHierarchy);

        internal static void CallStarts()
        {
            foreach (var mb in Running().ToArray())
            {
                if (mb.started || mb.destroyed || !mb.enabledFlag || !mb.go.activeInHierarchy) continue;
                mb.started = true;
                Call(mb, "Start", null, false);
            }
        }

        internal static void Broadcast(string message)
        {
            foreach (var mb in Running().ToArray())
                if (mb.started && !mb.destroyed && mb.enabledFlag && mb.go.activeInHierarchy) Call(mb, message, null, false);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, frame = Time.frameCount };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        /// <summary>Runs the coroutine to its next yield and records what it waits for.</summary>
        static void Step(Coroutine c)
        {
            c.wait = null;
            while (!c.done)
            {
                var top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.done = true; break; }
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) c.done = true;
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.wait = y;
                c.frame = Time.frameCount;
                if (y is WaitForSeconds ws) c.resumeAt = Time.time + ws.seconds;
                break;
            }
            if (c.done) coroutines.Remove(c);
        }

        internal enum Phase { Fixed, Update, EndOfFrame }
        internal static void Resume(Phase phase)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done || c.owner.destroyed || !c.owner.go.activeInHierarchy) { c.done = true; coroutines.Remove(c); continue; }
                bool ready;
                switch (c.wait)
                {
                    case WaitForFixedUpdate _: ready = phase == Phase.Fixed; break;
                    case WaitForSeconds _: ready = phase == Phase.Update && Time.time >= c.resumeAt; break;
                    case Coroutine other: ready = phase == Phase.Update && other.done; break;
                    default: ready = phase == Phase.Update && c.frame < Time.frameCount; break;
                }
                if (ready) Step(c);
            }
        }

        internal static void Destroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null)) return;
            pendingDestroy.Add((obj, Time.time + t));
        }

        internal static void FlushDestroy()
        {
            foreach (var p in pendingDestroy.ToArray())
            {
                if (p.at > Time.time + 1e-5f) continue;
                pendingDestroy.Remove(p);
                DestroyNow(p.obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            switch (obj)
            {
                case GameObject g:
                    bool wasActive = g.activeInHierarchy;
                    foreach (var t in Subtree(g.transform).ToArray())
                        foreach (var mb in t.go.components.OfType<MonoBehaviour>().ToArray())
                        {
                            if (wasActive && mb.awoken && mb.enabledFlag) Call(mb, "OnDisable", null, false);
                            if (mb.awoken) Call(mb, "OnDestroy", null, false);
                        }
                    g.transform.parentT?.children.Remove(g.transform);
                    g.transform.parentT = null;
                    MarkDestroyed(g);
                    break;
                case Transform _:
                    Debug.LogError("Destroying the transform component is not permitted.");
                    break;
                case Component c:
                    if (c is MonoBehaviour m && m.awoken)
                    {
                        if (m.enabledFlag && m.go.activeInHierarchy) Call(m, "OnDisable", null, false);
                        Call(m, "OnDestroy", null, false);
                    }
                    c.go.components.Remove(c);
                    c.destroyed = true;
                    break;
                default:
                    obj.destroyed = true;
                    break;
            }
        }

        static void MarkDestroyed(GameObject g)
        {
            foreach (var t in Subtree(g.transform).ToArray())
            {
                t.go.destroyed = true;
                foreach (var c in t.go.components) c.destroyed = true;
                objects.Remove(t.go);
            }
            coroutines.RemoveAll(c => c.owner.destroyed);
        }
    }
}
