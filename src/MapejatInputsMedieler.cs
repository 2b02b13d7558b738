/*
 * Builds two sets of input actions in code, combat and the open inventory, each as a fixed,
 * ordered list of actions with one keyboard or mouse binding and one gamepad binding. A caller
 * passes an object implementing the matching handler interface to SetCallbacks. That routes each
 * action's start, perform and cancel events to the handler at the same position in the list. Each
 * map is then switched on or off as a whole with Enable and Disable.
 */
using System;
using UnityEngine.InputSystem;

/// <summary>
/// The medieler's input actions, as the input system generates them from its action asset: the
/// Lluita map (combat) and the MenuInventari map (the open inventory), each action bound to its
/// keys and buttons and calling the handler of its map's interface on press and release.
/// </summary>
public class MapejatInputsMedieler
{
    /// <summary>
    /// Declares one handler per combat action; the order that SetCallbacks lists these methods in
    /// must match the order of actions in the LluitaActions constructor.
    /// </summary>
    public interface ILluitaActions
    {
        void OnAtacar(InputAction.CallbackContext context);
        void OnLlençarArma(InputAction.CallbackContext context);
        void OnVisioFloodies(InputAction.CallbackContext context);
        void OnDashSaltar(InputAction.CallbackContext context);
        void OnMoviment(InputAction.CallbackContext context);
        void OnAccioPlus(InputAction.CallbackContext context);
        void OnDefensar(InputAction.CallbackContext context);
        void OnAtacMagicNormal(InputAction.CallbackContext context);
        void OnAtacMagicPoderos(InputAction.CallbackContext context);
        void OnLookInput(InputAction.CallbackContext context);
        void OnPickUpItem(InputAction.CallbackContext context);
        void OnNextPickUp(InputAction.CallbackContext context);
        void OnTarget(InputAction.CallbackContext context);
        void OnFocusTarget(InputAction.CallbackContext context);
        void OnInventoryEnter(InputAction.CallbackContext context);
    }

    public interface IMenuInventariActions
    {
        void OnInventoryUp(InputAction.CallbackContext context);
        void OnInventoryDown(InputAction.CallbackContext context);
        void OnNextItem(InputAction.CallbackContext context);
        void OnPreviousItem(InputAction.CallbackContext context);
        void OnInventoryExit(InputAction.CallbackContext context);
    }

    /// <summary>One action map: its actions, switched on and off together.</summary>
    public abstract class ActionMap
    {
        /// <summary>
        /// Position matters: Bind pairs actions[i] with handler i, so the action list and every
        /// handler array must be built in the same order.
        /// </summary>
        protected readonly InputAction[] actions;
        /// <summary>
        /// Holds the handlers currently subscribed, so the next Bind can detach them; null before
        /// the first Bind and after unbinding with null.
        /// </summary>
        Action<InputAction.CallbackContext>[] handlers;

        protected ActionMap(params InputAction[] actions) { this.actions = actions; }
        public void Enable() { foreach (var a in actions) a.Enable(); }
        public void Disable() { foreach (var a in actions) a.Disable(); }

        /// <summary>Each action calls its handler when it starts, performs and is cancelled.</summary>
        protected void Bind(params Action<InputAction.CallbackContext>[] newHandlers)
        {
            // Old handlers are detached before new ones are attached. Calling SetCallbacks twice
            // with the same object therefore leaves one subscription per event, not two. A
            // newHandlers array shorter than actions throws IndexOutOfRangeException partway
            // through the loop.
            for (int i = 0; i < actions.Length; i++)
            {
                if (handlers != null)
                {
                    actions[i].started -= handlers[i];
                    actions[i].performed -= handlers[i];
                    actions[i].canceled -= handlers[i];
                }
                // A null array only detaches, so SetCallbacks(null) silences the map without
                // disabling its actions.
                if (newHandlers != null)
                {
                    actions[i].started += newHandlers[i];
                    actions[i].performed += newHandlers[i];
                    actions[i].canceled += newHandlers[i];
                }
            }
            handlers = newHandlers;
        }
    }

    public class LluitaActions : ActionMap
    {
        /// <summary>
        /// The argument order fixes each action's index. For example, Moviment is the fifth
        /// argument (index 4) and so receives the fifth delegate, instance.OnMoviment. Inserting an
        /// action here needs a matching insert at the same place in SetCallbacks.
        /// </summary>
        public LluitaActions() : base(
            Button("Atacar", "<Mouse>/leftButton", "<Gamepad>/buttonWest"),
            Button("LlençarArma", "<Keyboard>/g", "<Gamepad>/rightShoulder"),
            Button("VisioFloodies", "<Keyboard>/v", "<Gamepad>/leftStickPress"),
            Button("DashSaltar", "<Keyboard>/space", "<Gamepad>/buttonSouth"),
            Value("Moviment", "<Keyboard>/WASD", "<Gamepad>/leftStick"),
            Button("AccioPlus", "<Keyboard>/leftShift", "<Gamepad>/leftTrigger"),
            Button("Defensar", "<Mouse>/rightButton", "<Gamepad>/buttonEast"),
            Button("AtacMagicNormal", "<Keyboard>/1", "<Gamepad>/leftShoulder"),
            Button("AtacMagicPoderos", "<Keyboard>/2", "<Gamepad>/rightTrigger"),
            Value("LookInput", "<Mouse>/delta", "<Gamepad>/rightStick"),
            Button("PickUpItem", "<Keyboard>/e", "<Gamepad>/buttonNorth"),
            Value("NextPickUp", "<Mouse>/scroll", "<Gamepad>/dpad"),
            Button("Target", "<Keyboard>/tab", "<Gamepad>/rightStickPress"),
            Button("FocusTarget", "<Mouse>/middleButton", "<Gamepad>/select"),
            Button("InventoryEnter", "<Keyboard>/i", "<Gamepad>/start"))
        { }

        /// <summary>
        /// Passing null detaches the current handler object; otherwise one delegate per action is
        /// built, in constructor order.
        /// </summary>
        public void SetCallbacks(ILluitaActions instance) => Bind(instance == null ? null : new Action<InputAction.CallbackContext>[]
        {
            instance.OnAtacar, instance.OnLlençarArma, instance.OnVisioFloodies, instance.OnDashSaltar, instance.OnMoviment,
            instance.OnAccioPlus, instance.OnDefensar, instance.OnAtacMagicNormal, instance.OnAtacMagicPoderos, instance.OnLookInput,
            instance.OnPickUpItem, instance.OnNextPickUp, instance.OnTarget, instance.OnFocusTarget, instance.OnInventoryEnter
        });
    }

    public class MenuInventariActions : ActionMap
    {
        /// <summary>
        /// InventoryExit shares the gamepad's buttonEast with Defensar in the combat map; with both
        /// maps enabled, one press reaches both handlers.
        /// </summary>
        public MenuInventariActions() : base(
            Button("InventoryUp", "<Keyboard>/upArrow", "<Gamepad>/dpad/up"),
            Button("InventoryDown", "<Keyboard>/downArrow", "<Gamepad>/dpad/down"),
            Button("NextItem", "<Keyboard>/rightArrow", "<Gamepad>/dpad/right"),
            Button("PreviousItem", "<Keyboard>/leftArrow", "<Gamepad>/dpad/left"),
            Button("InventoryExit", "<Keyboard>/escape", "<Gamepad>/buttonEast"))
        { }

        /// <summary>
        /// Same pairing rule as the combat map: five delegates in the constructor's order, or null
        /// to detach.
        /// </summary>
        public void SetCallbacks(IMenuInventariActions instance) => Bind(instance == null ? null : new Action<InputAction.CallbackContext>[]
        {
            instance.OnInventoryUp, instance.OnInventoryDown, instance.OnNextItem, instance.OnPreviousItem, instance.OnInventoryExit
        });
    }

    /// <summary>
    /// Button actions report a press and a release; Value actions report a changing value such as a
    /// stick or mouse delta.
    /// </summary>
    static InputAction Button(string name, params string[] bindings) => Bound(new InputAction(name, InputActionType.Button), bindings);
    static InputAction Value(string name, params string[] bindings) => Bound(new InputAction(name, InputActionType.Value), bindings);
    static InputAction Bound(InputAction action, string[] bindings)
    {
        // Each path becomes a separate binding on the same action, so either device triggers it.
        foreach (var b in bindings) action.AddBinding(b);
        return action;
    }

    /// <summary>
    /// Each instance builds its own actions, which start disabled until Enable is called on the
    /// map.
    /// </summary>
    public LluitaActions Lluita { get; } = new LluitaActions();
    public MenuInventariActions MenuInventari { get; } = new MenuInventariActions();
}
