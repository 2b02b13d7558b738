/*
 * Connects the LlegirInput events to the player's EsserViuController. OnEnable makes sure an
 * LlegirInput instance exists and subscribes one handler per event, and OnDisable removes the same
 * handlers, so input reaches the player only while this component is enabled. Each handler
 * forwards to the player's controller, inventory, target list or camera controller, reached
 * through evc, which must be set before input arrives. Opening and closing the inventory also
 * switch LlegirInput between its combat and inventory action maps.
 */
using UnityEngine;

public class InSysMedielerController : MonoBehaviour
{
    //Referencies
    public EsserViuController evc;
    /// <summary>
    /// Printed with each movement log line.
    /// </summary>
    int lectura = 1;
    private void OnEnable()
    {
        //if the instance is null, create one
        if (LlegirInput.Instance == null)
        {
            // The result is not kept; the Instance property then finds the new object by searching
            // loaded objects of that type.
            ScriptableObject.CreateInstance<LlegirInput>();
        }

        LlegirInput.Instance.atacarEvent += OnAttackEvent;
        LlegirInput.Instance.activarDefensarEvent += OnActivarDefensaEvent;
        LlegirInput.Instance.desactivarDefensarEvent += OnDesactivarDefensaEvent;
        LlegirInput.Instance.llençarArmaEvent += OnllençarArmaEvent;
        LlegirInput.Instance.visioFloodiesEvent += OnVisioFloodiesEvent;

        LlegirInput.Instance.dashEvent += OnDashEvent;
        LlegirInput.Instance.movimentEvent += OnMovimentEvent;
        LlegirInput.Instance.activarAccioEvent += OnActivarAccioEvent;
        LlegirInput.Instance.desactivarAccioEvent += OnDesactivarAccioEvent;

        LlegirInput.Instance.atacMagiaNormal += OnAtacMagicNormal;
        LlegirInput.Instance.atacMagiaPoderos += OnAtacMagicPoderos;
        LlegirInput.Instance.atacMagiaPoderosStop += OnAtacMagicPoderosStop;

        LlegirInput.Instance.pickUpItem += OnPickUpItem;
        LlegirInput.Instance.nextPickUpItem += OnNextPickUpItem;
        LlegirInput.Instance.targetEnemy += OnTargetEnemy;
        LlegirInput.Instance.focusTargetEnemy += OnFocusTargetEnemy;

        LlegirInput.Instance.inventoryEnter += OnInventoryEnter;
        LlegirInput.Instance.inventoryExit += OnInventoryExit;
        LlegirInput.Instance.nextItemEvent += OnNextItemEvent;
        LlegirInput.Instance.previousItemEvent += OnPreviousItemEvent;
        LlegirInput.Instance.inventariUpEvent += OnInventariUpEvent;
        LlegirInput.Instance.inventariDownEvent += OnInventariDownEvent;
    }
    private void OnDisable()
    {
        // Each removal mirrors one subscription in OnEnable; a handler added there but not removed
        // here would keep this object receiving input while disabled.
        LlegirInput.Instance.atacarEvent -= OnAttackEvent;
        LlegirInput.Instance.activarDefensarEvent -= OnActivarDefensaEvent;
        LlegirInput.Instance.desactivarDefensarEvent -= OnDesactivarDefensaEvent;
        LlegirInput.Instance.llençarArmaEvent -= OnllençarArmaEvent;
        LlegirInput.Instance.visioFloodiesEvent -= OnVisioFloodiesEvent;

        LlegirInput.Instance.dashEvent -= OnDashEvent;
        LlegirInput.Instance.movimentEvent -= OnMovimentEvent;
        LlegirInput.Instance.activarAccioEvent -= OnActivarAccioEvent;
        LlegirInput.Instance.desactivarAccioEvent -= OnDesactivarAccioEvent;

        LlegirInput.Instance.atacMagiaNormal -= OnAtacMagicNormal;
        LlegirInput.Instance.atacMagiaPoderos -= OnAtacMagicPoderos;
        LlegirInput.Instance.atacMagiaPoderosStop -= OnAtacMagicPoderosStop;

        LlegirInput.Instance.pickUpItem -= OnPickUpItem;
        LlegirInput.Instance.nextPickUpItem -= OnNextPickUpItem;
        LlegirInput.Instance.targetEnemy -= OnTargetEnemy;
        LlegirInput.Instance.focusTargetEnemy -= OnFocusTargetEnemy;

        LlegirInput.Instance.inventoryEnter -= OnInventoryEnter;
        LlegirInput.Instance.inventoryExit -= OnInventoryExit;
        LlegirInput.Instance.nextItemEvent -= OnNextItemEvent;
        LlegirInput.Instance.previousItemEvent -= OnPreviousItemEvent;
        LlegirInput.Instance.inventariUpEvent -= OnInventariUpEvent;
        LlegirInput.Instance.inventariDownEvent -= OnInventariDownEvent;
    }
    
    private void OnInventariDownEvent()
    {
        evc.Inventari().NavegarInventariAvall();
    }

    private void OnInventariUpEvent()
    {
        evc.Inventari().NavegarInventariAmunt();
    }

    private void OnPreviousItemEvent()
    {
        // -1 steps to the previous item and 1 to the next, through the same inventory call.
        evc.Inventari().NavegarInventariMateixaPosicioArmadura(-1);
    }

    private void OnNextItemEvent()
    {
        evc.Inventari().NavegarInventariMateixaPosicioArmadura(1);
    }

    private void OnDashEvent()
    {
        evc.GetMedielerController().Dash();
    }

    private void OnVisioFloodiesEvent()
    {
        evc.GetMedielerController().CanviarVisioFloodies();
    }

    private void OnAttackEvent()
    {
        // PosicioAtacCheck(true, 1) runs before Attack, as it also does before ActivarDefensa.
        evc.GetMedielerController().PosicioAtacCheck(true, 1);
        evc.GetMedielerController().Attack();
    }

    private void OnllençarArmaEvent()
    {
        evc.GetMedielerController().LlençarArma();
    }

    private void OnMovimentEvent(Vector2 moure)
    {
        // Logs every movement value, including the zero that LlegirInput sends on release.
        Debug.Log(string.Format("Lectura numero: {0} , PosX: {1} PosY: {2}" ,lectura, moure.x, moure.y));
        evc.GetMedielerController().MoureJugador(moure);
    }

    private void OnActivarAccioEvent()
    {
        // true while the button is held and false on release; LlegirInput sends both.
        evc.GetMedielerController().EstaAccioPlus(true);
    }

    private void OnDesactivarAccioEvent()
    {
        evc.GetMedielerController().EstaAccioPlus(false);
    }

    private void OnActivarDefensaEvent()
    {
        evc.GetMedielerController().PosicioAtacCheck(true, 1);
        evc.GetMedielerController().ActivarDefensa();
    }

    private void OnDesactivarDefensaEvent()
    {
        evc.GetMedielerController().DesactivarDefensa();
    }

    private void OnAtacMagicNormal()
    {

    }

    private void OnAtacMagicPoderos()
    {

    }

    private void OnAtacMagicPoderosStop()
    {
  
    }

    private void OnPickUpItem()
    {
        evc.GetMedielerController().RecollirItem(true);
    }

    private void OnNextPickUpItem(Vector2 next, string device)
    {
        float valor = 0;
        // The device name is the text before ':' sent by LlegirInput; a name containing MOUSE, in
        // any case, reads the vertical axis, and other devices read the horizontal one.
        if (device.ToUpper().Contains("MOUSE"))
        {
            valor = next.y;
        }
        else
        {
            valor = next.x;
        }
        // A positive value selects the next pickup item and a negative one the previous; zero does
        // nothing, so (0, 1) from a mouse selects the next.
        if (valor > 0)
        {
            evc.GetMedielerController().PickUpItemController().ItemSeguent();
        }
        if (valor < 0)
        {
            evc.GetMedielerController().PickUpItemController().ItemAnterior();
        }
        
    }

    private void OnTargetEnemy()
    {
        evc.GetMedielerTargets().NextTarget();
    }

    private void OnFocusTargetEnemy()
    {
        // The camera is handed to the player controller only when FocusTarget reports success.
        if (evc.GetCineController().FocusTarget())
        {
            evc.GetMedielerController().SetCameraActiva(evc.GetCineController().ActiveCamera);
        }
    }

    private void OnInventoryEnter()
    {
        // The action map switches only when the inventory is not already in use; ObrirInventari is
        // called either way.
        if (!evc.Inventari().UsantInventari)
        {
            LlegirInput.Instance.EnableInventariInput();
        }
        evc.Inventari().ObrirInventari();

    }

    private void OnInventoryExit()
    {
        // Combat input comes back only if the inventory was in use; TancarInventari is called in
        // both cases.
        if (evc.Inventari().UsantInventari)
        {
            LlegirInput.Instance.EnableLluitaInput();
        }
        evc.Inventari().TancarInventari();

    }
}
