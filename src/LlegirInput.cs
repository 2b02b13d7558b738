/*
 * Turns Input System callbacks from the MapejatInputsMedieler mapping into plain events for
 * gameplay code. As a ScriptableObject singleton, it builds the mapping once, registers itself as
 * the callback target of both the Lluita and MenuInventari maps, and starts with combat input
 * enabled. Button actions raise their event on the Started phase, so one press gives one event.
 * Hold actions also raise a second event on Canceled, and movement sends values on Performed and
 * zero on Canceled. Listeners such as InSysMedielerController subscribe to the public events.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;

//Script que s'obté les entrades partitures del player input component creat pel jugador
[CreateAssetMenu(fileName = "LlegirInput", menuName = "Llegir Game Input")]
public class LlegirInput : SingletonScriptableObject<LlegirInput>, MapejatInputsMedieler.ILluitaActions, MapejatInputsMedieler.IMenuInventariActions
{
    //Referencies
    MapejatInputsMedieler mapejatTecles;
    /// <summary>
    /// Set to true by a normal magic press and to false by a powerful one; it decides whether
    /// releasing the powerful button sends its stop event.
    /// </summary>
    bool magiaNormal;
    private void OnEnable()
    {
        //Controla tota l'entrada del escenari, escrivit
        if (mapejatTecles == null)
        {
            // The null check builds the mapping and registers the callbacks only once for each
            // loaded instance, even if OnEnable runs again.
            mapejatTecles = new MapejatInputsMedieler();
            mapejatTecles.Lluita.SetCallbacks(this);
            mapejatTecles.MenuInventari.SetCallbacks(this);

        }
        EnableLluitaInput();
    }

    private void OnDisable()
    {
        DisableAllInput();
    }

    /// <summary>
    /// Each of these two methods enables one map and disables the other, so combat and inventory
    /// bindings are not active together through them.
    /// </summary>
    public void EnableLluitaInput()
    {
        mapejatTecles.Lluita.Enable();
        mapejatTecles.MenuInventari.Disable();
    }

    public void EnableInventariInput()
    {
        mapejatTecles.Lluita.Disable();
        mapejatTecles.MenuInventari.Enable();
    }

    /// <summary>
    /// Called from OnDisable, so neither map sends callbacks to this object once it is disabled.
    /// </summary>
    public void DisableAllInput()
    {
        mapejatTecles.Lluita.Disable();
        mapejatTecles.MenuInventari.Disable();
    }

    //Inventari

    //Aqui comencen els botons
    public void OnAtacar(InputAction.CallbackContext context)
    {
        // Only Started counts; the Performed and Canceled phases of the same press are ignored, so
        // an attack fires once per press.
        if (context.phase == InputActionPhase.Started)
        {
            atacarEvent.Invoke();
        }
    }


    public void OnLlençarArma(InputAction.CallbackContext context)
    {

        if (context.phase == InputActionPhase.Started)
        {
            llençarArmaEvent.Invoke();
        }
    }

    public void OnVisioFloodies(InputAction.CallbackContext context)
    {

        if (context.phase == InputActionPhase.Started)
        {
            visioFloodiesEvent.Invoke();
        }
    }

    public void OnDashSaltar(InputAction.CallbackContext context)
    {

        if (context.phase == InputActionPhase.Started)
        {
            dashEvent.Invoke();
        }
    }

    public void OnNextItem(InputAction.CallbackContext context)
    {
        if (context.phase == InputActionPhase.Started)
        {
            nextItemEvent?.Invoke();
        }
    }
    /// <summary>
    /// Like every event here, it starts with an empty delegate, so Invoke has a target even when
    /// nothing has subscribed.
    /// </summary>
    public event UnityAction nextItemEvent = delegate { };
    public void OnPreviousItem(InputAction.CallbackContext context)
    {
        if (context.phase == InputActionPhase.Started)
        {
            previousItemEvent?.Invoke();
        }
    }
    public event UnityAction previousItemEvent = delegate { };

    public event UnityAction inventariUpEvent = delegate { };
    public void OnInventoryUp(InputAction.CallbackContext context)
    {
        if (context.phase == InputActionPhase.Started)
        {
            inventariUpEvent?.Invoke();
        }
    }

    public event UnityAction inventariDownEvent = delegate { };
    public void OnInventoryDown(InputAction.CallbackContext context)
    {
        if (context.phase == InputActionPhase.Started)
        {
            inventariDownEvent?.Invoke();
        }
    }

    public void OnMoviment(InputAction.CallbackContext context)
    {

        // Performed sends the first value and each change after it, and Canceled sends zero to
        // stop movement.
        if (context.phase == InputActionPhase.Performed)
        {
            movimentEvent.Invoke(context.ReadValue<Vector2>());
        }
        if (context.phase == InputActionPhase.Canceled)
        {
            movimentEvent.Invoke(Vector2.zero);
        }
    }

    public void OnAccioPlus(InputAction.CallbackContext context)
    {

        // Started and Canceled bracket the hold: a press sends activarAccioEvent and a release
        // sends desactivarAccioEvent.
        if (context.phase == InputActionPhase.Started)
        {
            activarAccioEvent.Invoke();
        }
        if (context.phase == InputActionPhase.Canceled)
        {
            desactivarAccioEvent.Invoke();
        }
    }

    public void OnDefensar(InputAction.CallbackContext context)
    {

        if (context.phase == InputActionPhase.Started)
        {
            activarDefensarEvent.Invoke();
        }
        if (context.phase == InputActionPhase.Canceled)
        {
            desactivarDefensarEvent.Invoke();
        }
    }

    public void OnAtacMagicNormal(InputAction.CallbackContext context)
    {

        if (context.phase == InputActionPhase.Started)
        {
            magiaNormal = true;
            atacMagiaNormal.Invoke();
        }
    }

    public void OnAtacMagicPoderos(InputAction.CallbackContext context)
    {

        if (context.phase == InputActionPhase.Started)
        {
            magiaNormal = false;
            atacMagiaPoderos.Invoke();
        }
        // If the player holds powerful, taps normal, then releases powerful, magiaNormal is true
        // by then, so no stop event is sent.
        if (context.phase == InputActionPhase.Canceled && magiaNormal == false)
        {
            atacMagiaPoderosStop.Invoke();
        }
    }

    public void OnLookInput(InputAction.CallbackContext context)
    {
    }

    public void OnPickUpItem(InputAction.CallbackContext context)
    {
        if (context.phase == InputActionPhase.Started)
        {
            pickUpItem.Invoke();
        }
    }

    public void OnNextPickUp(InputAction.CallbackContext context)
    {
        // The device's string form is split on ':' for every phase, but only on Started is the
        // part before the first ':' sent, which InSysMedielerController checks for MOUSE.
        string[] devices = context.control.device.ToString().Split(':');
        if (context.phase == InputActionPhase.Started)
        {
            nextPickUpItem.Invoke(context.ReadValue<Vector2>(), devices[0]);
        }
    }

    public void OnTarget(InputAction.CallbackContext context)
    {
        if (context.phase == InputActionPhase.Started)
        {
            targetEnemy.Invoke();
        }
    }

    public void OnFocusTarget(InputAction.CallbackContext context)
    {
        if (context.phase == InputActionPhase.Started)
        {
            focusTargetEnemy.Invoke();
        }
    }

    public void OnInventoryEnter(InputAction.CallbackContext context)
    {

        if (context.phase == InputActionPhase.Started)
        {
            inventoryEnter.Invoke();
        }
    }

    public void OnInventoryExit(InputAction.CallbackContext context)
    {

        if (context.phase == InputActionPhase.Started)
        {
            inventoryExit.Invoke();
        }
    }
    //Events
    public event UnityAction atacarEvent = delegate { };
    /// <summary>
    /// Gameplay code subscribes to these events; each one is raised by the callback of the same
    /// action above.
    /// </summary>
    public event UnityAction activarDefensarEvent = delegate { };
    public event UnityAction desactivarDefensarEvent = delegate { };
    public event UnityAction llençarArmaEvent = delegate { };
    public event UnityAction visioFloodiesEvent = delegate { };

    public event UnityAction dashEvent = delegate { };
    public event UnityAction activarAccioEvent = delegate { };
    public event UnityAction desactivarAccioEvent = delegate { };
    public event UnityAction<Vector2> movimentEvent = delegate { };
    
    public event UnityAction atacMagiaNormal = delegate { };
    public event UnityAction atacMagiaPoderos = delegate { };
    public event UnityAction atacMagiaPoderosStop = delegate { };
    public event UnityAction pickUpItem = delegate { };
    public event UnityAction<Vector2, string> nextPickUpItem = delegate { };
    public event UnityAction targetEnemy = delegate { };
    public event UnityAction focusTargetEnemy = delegate { };

    public event UnityAction inventoryEnter = delegate { };
    public event UnityAction inventoryExit = delegate { };
    public event UnityAction horitzontalEvent = delegate { };
    public event UnityAction verticalEvent = delegate { };

}
