// Engine stand-in (UnityEngine UI, VFX, Events, InputSystem, Analytics; Cinemachine; TMPro), written from the game's calls; not the engine maker's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    /// <summary>
    /// Stands in for several engine and package types, many of them empty or only keeping values,
    /// so members the real types have, such as listeners, scene loading and button events, are
    /// absent.
    /// </summary>
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase { }

    /// <summary>A list of calls run by Invoke.</summary>
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        /// <summary>
        /// This stub has no AddListener, unlike Unity's UnityEvent, so nothing fills this list and
        /// Invoke runs no call.
        /// </summary>
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void Invoke() { foreach (var c in calls.ToArray()) c(); }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// An empty class in this stub, unlike Unity's SceneManager, which loads and queries scenes.
    /// </summary>
    public static class SceneManager { }
}
namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour { }
}
namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour { }
    public class Text : Graphic { public string text { get; set; } = ""; }
    public class Selectable : Behaviour { }
    /// <summary>
    /// Has no onClick event in this stub, unlike Unity's Button.
    /// </summary>
    public class Button : Selectable
    {
    }
    public class Slider : Selectable
    {
    }
}

namespace UnityEngine.VFX
{
    public class VisualEffectAsset : Object { }
    /// <summary>Keeps its exposed properties and whether it plays; nothing is drawn.</summary>
    public class VisualEffect : Behaviour
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public VisualEffectAsset visualEffectAsset { get; set; }
        [NonSerialized] bool playing;
        public bool isPlaying => playing;
        public void Play() => playing = true;
        public void Stop() => playing = false;
        public void SetFloat(string name, float f) => props[name] = f;
        public float GetFloat(string name) => props.TryGetValue(name, out var v) && v is float f ? f : 0f;
        public void SetMesh(string name, Mesh m) => props[name] = m;
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }
    /// <summary>Records and prints each custom event; nothing is sent anywhere.</summary>
    public static class Analytics
    {
        public static readonly List<(string name, IDictionary<string, object> data)> Events = new List<(string, IDictionary<string, object>)>();
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Events.Add((customEventName, eventData == null ? null : new Dictionary<string, object>(eventData)));
            Debug.Log("Analytics " + customEventName + ": " + string.Join(", ", (eventData ?? new Dictionary<string, object>()).Select(kv => kv.Key + "=" + kv.Value)));
            return AnalyticsResult.Ok;
        }
    }
}

namespace UnityEngine.InputSystem
{
    public enum InputActionPhase { Disabled, Waiting, Started, Performed, Canceled }
    public enum InputActionType { Value, Button }

    public class InputDevice
    {
        public string name { get; }
        internal InputDevice(string name) { this.name = name; }
        public override string ToString() => name + ":/" + name;
    }
    public class InputControl
    {
        public string path { get; }
        public InputDevice device { get; }
        internal InputControl(string path)
        {
            this.path = path;
            var d = path.StartsWith("<") ? path.Substring(1, path.IndexOf('>') - 1) : path.Split('/')[0];
            device = new InputDevice(d);
        }
    }

    /// <summary>A named action bound to device controls; the driver presses the controls.</summary>
    public class InputAction
    {
        static readonly List<InputAction> all = new List<InputAction>();
        readonly List<string> bindings = new List<string>();
        object value;
        public string name { get; }
        public InputActionType type { get; }
        public bool enabled { get; private set; }
        public InputActionPhase phase { get; private set; } = InputActionPhase.Disabled;
        public event Action<CallbackContext> started, performed, canceled;

        public InputAction(string name = null, InputActionType type = InputActionType.Value, string binding = null)
        {
            this.name = name;
            this.type = type;
            if (binding != null) bindings.Add(binding);
            all.Add(this);
        }
        public InputAction AddBinding(string path) { bindings.Add(path); return this; }
        public void Enable() { if (!enabled) { enabled = true; phase = InputActionPhase.Waiting; } }
        public void Disable() { enabled = false; phase = InputActionPhase.Disabled; value = null; }

        internal static void Reset() { foreach (var a in all) a.Disable(); all.Clear(); }

        internal static void Actuate(string control, object v, bool press)
        {
            foreach (var a in all.ToArray())
            {
                if (!a.enabled || !a.bindings.Contains(control)) continue;
                var c = new InputControl(control);
                if (press)
                {
                    a.value = a.type == InputActionType.Button ? 1f : v;
                    bool first = a.phase == InputActionPhase.Waiting;
                    if (first) { a.phase = InputActionPhase.Started; a.started?.Invoke(new CallbackContext(a, c, InputActionPhase.Started)); }
                    a.phase = InputActionPhase.Performed;
                    a.performed?.Invoke(new CallbackContext(a, c, InputActionPhase.Performed));
                }
                else if (a.phase == InputActionPhase.Performed || a.phase == InputActionPhase.Started)
                {
                    a.value = null;
                    a.phase = InputActionPhase.Canceled;
                    a.canceled?.Invoke(new CallbackContext(a, c, InputActionPhase.Canceled));
                    a.phase = InputActionPhase.Waiting;
                }
            }
        }

        public struct CallbackContext
        {
            readonly object v;
            internal CallbackContext(InputAction action, InputControl control, InputActionPhase phase)
            {
                this.action = action;
                this.control = control;
                this.phase = phase;
                v = action.value;
            }
            public InputAction action { get; }
            public InputControl control { get; }
            public InputActionPhase phase { get; }
            /// <summary>
            /// A stored value of another type gives default here, where the Input System throws
            /// InvalidOperationException for a type that does not match the control's value.
            /// </summary>
            public TValue ReadValue<TValue>() where TValue : struct => v is TValue t ? t : default;
        }
    }
}

namespace Cinemachine
{
    using UnityEngine;
    public class CinemachineVirtualCameraBase : MonoBehaviour
    {
        public int Priority { get; set; } = 10;
    }
    public class CinemachineVirtualCamera : CinemachineVirtualCameraBase { }
    /// <summary>The members a group camera frames, each with its weight and radius.</summary>
    public class CinemachineTargetGroup : MonoBehaviour
    {
        [Serializable] public struct Target { public Transform target; public float weight; public float radius; }
        public Target[] m_Targets = new Target[0];
        public void AddMember(Transform t, float weight, float radius) => m_Targets = m_Targets.Append(new Target { target = t, weight = weight, radius = radius }).ToArray();
        public void RemoveMember(Transform t) => m_Targets = m_Targets.Where(m => m.target != t).ToArray();
    }
}

namespace TMPro
{
    using UnityEngine;
    public class TMP_Text : UnityEngine.UI.Graphic { public string text { get; set; } = ""; }
    public class TextMeshProUGUI : TMP_Text { }
}
