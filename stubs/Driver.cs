// Engine stand-in (UnityEngine): the player loop driver, time, logging, legacy input and attributes, written from the game's calls; not the engine maker's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal static bool inFixed;
        static float scaledTime, scaledDelta;
        public static float time => inFixed ? fixedTime : scaledTime;
        public static float deltaTime => inFixed ? fixedDeltaTime : scaledDelta;
        public static float smoothDeltaTime => deltaTime;
        public static float unscaledDeltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedTime { get; internal set; }
        public static int frameCount { get; internal set; }
        internal static void Advance(float unscaled)
        {
            frameCount++;
            unscaledDeltaTime = unscaled;
            scaledDelta = unscaled;
            scaledTime += scaledDelta;
        }
        internal static void Reset()
        {
            scaledTime = scaledDelta = fixedTime = unscaledDeltaTime = 0f;
            frameCount = 0;
            fixedDeltaTime = 0.02f;
        }
    }

    /// <summary>
    /// Plays the host: runs the player loop frame by frame, and delivers what the engine, the animation
    /// clips, the physics contacts and the player's devices send to the game's scripts.
    /// </summary>
    public static class Driver
    {
        static float fixedAccumulator;
        /// <summary>Length of one rendered frame, in unscaled seconds.</summary>
        public static float FrameSeconds = 1f / 60f;
        public static readonly List<string> Logs = new List<string>();
        public static readonly List<Exception> Exceptions = new List<Exception>();

        /// <summary>Empties the scene and resets time, input and logs.</summary>
        public static void Reset()
        {
            Scene.Clear();
            Time.Reset();
            Input.Reset();
            InputSystem.InputAction.Reset();
            Logs.Clear();
            Exceptions.Clear();
            fixedAccumulator = 0f;
            Random.InitState(1234567);
            Analytics.Analytics.Events.Clear();
            Animator.nextStates.Clear();
        }

        /// <summary>One frame: Start, the fixed steps owed, Update, coroutines, LateUpdate, then destruction.</summary>
        public static void Frame(int count = 1)
        {
            for (int i = 0; i < count; i++)
            {
                Time.Advance(FrameSeconds);
                Scene.CallStarts();
                fixedAccumulator += Time.deltaTime;
                while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
                {
                    fixedAccumulator -= Time.fixedDeltaTime;
                    Time.fixedTime += Time.fixedDeltaTime;
                    Time.inFixed = true;
                    try
                    {
                        Scene.Broadcast("FixedUpdate");
                        Scene.Resume(Scene.Phase.Fixed);
                    }
                    finally { Time.inFixed = false; }
                }
                Scene.CallStarts();
                Scene.Broadcast("Update");
                Scene.Resume(Scene.Phase.Update);
                Animator.ApplyRootMotion();
                Scene.Broadcast("LateUpdate");
                Scene.Resume(Scene.Phase.EndOfFrame);
                Scene.FlushDestroy();
                Input.EndFrame();
            }
        }

        /// <summary>Runs frames until the given unscaled seconds have passed.</summary>
        public static void Seconds(float seconds) => Frame(Mathf.Max(1, Mathf.CeilToInt(seconds / FrameSeconds - 1e-4f)));

        /// <summary>A prefab: an object outside the scene that gets no messages until it is instantiated.</summary>
        public static GameObject Prefab(string name) => new GameObject(name, true);

        /// <summary>An animation clip's event: calls the named method on the scripts of the animator's object.</summary>
        public static void AnimationEvent(Component animated, string method, object argument = null) => animated.gameObject.SendMessage(method, argument);

        /// <summary>The state that the animator's layer moves to next, as the animation graph would report it.</summary>
        public static void SetNextState(Animator animator, string state) => Animator.nextStates[animator] = state;

        static IEnumerable<GameObject> Receivers(Collider c)
        {
            yield return c.gameObject;
            var rb = c.attachedRigidbody;
            if (rb != null && rb.gameObject != c.gameObject) yield return rb.gameObject;
        }
        static bool Live(Collider c) => c != null && c.enabled && c.gameObject.activeInHierarchy;

        static void Send(Collider c, string message, object arg)
        {
            foreach (var g in Receivers(c).ToArray())
                foreach (var mb in g.GetComponents<MonoBehaviour>())
                    if (!mb.destroyed) Scene.Call(mb, message, arg, true);
        }

        /// <summary>Two colliders start (enter) or stop (exit) overlapping; one of them is a trigger.</summary>
        public static void Trigger(Collider a, Collider b, bool enter = true)
        {
            if (!Live(a) || !Live(b)) return;
            var message = enter ? "OnTriggerEnter" : "OnTriggerExit";
            Send(a, message, b);
            Send(b, message, a);
        }

        /// <summary>Two colliders touch (enter) or part (exit) at a point.</summary>
        public static void Collide(Collider a, Collider b, Vector3 point, bool enter = true)
        {
            if (!Live(a) || !Live(b)) return;
            var message = enter ? "OnCollisionEnter" : "OnCollisionExit";
            Send(a, message, new Collision(b, point));
            Send(b, message, new Collision(a, point));
        }

        public static void Press(KeyCode key) => Input.Press(key);
        public static void Release(KeyCode key) => Input.Release(key);
        public static void SetAxis(string axis, float value) => Input.axes[axis] = value;

        /// <summary>Presses a device control ("&lt;Keyboard&gt;/space"), with its value for sticks and d-pads.</summary>
        public static void Press(string control, object value = null) => InputSystem.InputAction.Actuate(control, value ?? 1f, true);
        public static void Release(string control) => InputSystem.InputAction.Actuate(control, null, false);
    }

    public static class Debug
    {
        static void Write(string line)
        {
            Driver.Logs.Add(line);
            Console.WriteLine(line);
        }
        public static void Log(object message) => Write(message?.ToString() ?? "Null");
        public static void LogError(object message) => Write(message?.ToString());
        public static void LogException(Exception exception)
        {
            Driver.Exceptions.Add(exception);
            Write(exception.GetType().Name + ": " + exception.Message + Environment.NewLine + exception.StackTrace);
        }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f) { }
    }

    public enum KeyCode
    {
        Escape = 4,
        E = 20, K = 26, Q = 32, R = 33
    }

    /// <summary>The legacy input manager: keys, buttons and axes that the driver presses and sets.</summary>
    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static void Reset() { held.Clear(); down.Clear(); up.Clear(); axes.Clear(); }
        internal static void EndFrame() { down.Clear(); up.Clear(); }
        internal static void Press(KeyCode key) => PressButton("key:" + key);
        internal static void Release(KeyCode key) => ReleaseButton("key:" + key);
        internal static void PressButton(string name) { if (held.Add(name)) down.Add(name); }
        internal static void ReleaseButton(string name) { if (held.Remove(name)) up.Add(name); }

        public static bool GetKey(KeyCode key) => held.Contains("key:" + key);
        public static bool GetKeyDown(KeyCode key) => down.Contains("key:" + key);
        public static bool GetKeyUp(KeyCode key) => up.Contains("key:" + key);
        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
        public static bool GetButtonUp(string buttonName) => up.Contains(buttonName);
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;
    }

    /// <summary>Layer bits; layer names beyond the built-in ones get the next free user layer.</summary>
    [Serializable]
    public struct LayerMask
    {
        static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
        [SerializeField] int m_Mask;
        public int value { get => m_Mask; set => m_Mask = value; }
        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int mask) => new LayerMask { m_Mask = mask };
        public static int NameToLayer(string layerName)
        {
            int i = names.IndexOf(layerName);
            if (i >= 0) return i;
            if (names.Count >= 32) return -1;
            names.Add(layerName);
            return names.Count - 1;
        }
        public static int GetMask(params string[] layerNames) => layerNames.Aggregate(0, (m, n) => m | 1 << NameToLayer(n));
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type[] required;
        public RequireComponent(Type requiredComponent) { required = new[] { requiredComponent }; }
    }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    public abstract class PropertyAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : PropertyAttribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : PropertyAttribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class CreateAssetMenuAttribute : Attribute { public string fileName { get; set; } public string menuName { get; set; } }
}
