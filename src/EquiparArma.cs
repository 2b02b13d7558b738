/*
 * Equips a weapon by snapping it onto a target rigidbody, parenting it there and making it
 * kinematic. It then gives the holder this weapon's fighting style and registers the holder on
 * RecursHitted as both warrior and thrower. Unequipping reverses this: colliders come back on,
 * physics returns, the parent is cleared and the holder's style is reset to Punys. Components are
 * cached once in InitializeWeapon, called from Awake. A living, dashing, unarmed creature that
 * touches a loose weapon picks it up.
 */
using UnityEngine;


[RequireComponent(typeof(RecursHitted))]
[RequireComponent(typeof(EstilLluitaController))]
[RequireComponent(typeof(ObjecteSeleccionable))]
[RequireComponent(typeof(StructCategoriaArma))]
public class EquiparArma : MonoBehaviour
{
    public bool posicioMaDreta = true;
    public Rigidbody ArmaTarget;

    private Rigidbody mySelf;
    private EsserViuController holder;
    private ThrowWeapon llençarArma;

    private EstilLluitaController estilLluitaArma;

    private bool equipada;
    public bool llençant;
    private bool armaActivada;

    public FixedJoint attachArmaPrincipal;
    public TrailRenderer tr;

    public CategoriaObjecte categoriaObj;
    public StructCategoriaArma catArma;
    private RecursHitted rHit;
    private Collider[] colsArma;
    private EsserViuController esser;
    private ObjecteSeleccionable objSel;
    public EquiparArma armaSecundaria;
    public bool esSecudnaria;

    private void Awake()
    {
        InitializeWeapon();

    }

    public bool EstaArmaActivada()
    {
        return armaActivada;
    }

    /// <summary>
    /// Sets the flag and toggles every child collider to match; called with no argument, it turns
    /// them off.
    /// </summary>
    public void ActivarArma(bool activar = false)
    {
        armaActivada = activar;
        for (int i = 0; i < colsArma.Length; i++)
        {
            colsArma[i].enabled = activar;
        }
    }

    /// <summary>
    /// The weapon counts as destroyed when its durability is at or below 0.
    /// </summary>
    public bool ArmaDestruida()
    {
        if (rHit.GetAtributsArma().durabilitat > 0)
        {
            return false;
        }
        else return true;
    }

    public void InitializeWeapon()
    {
        estilLluitaArma = GetComponent<EstilLluitaController>();
        objSel = GetComponent<ObjecteSeleccionable>();
        mySelf = GetComponent<Rigidbody>();
        llençarArma = GetComponent<ThrowWeapon>();
        rHit = GetComponent<RecursHitted>();
        colsArma = GetComponentsInChildren<Collider>();
        if (tr != null) tr.enabled = false;
        categoriaObj = GetComponent<CategoriaObjecte>();
        catArma = GetComponent<StructCategoriaArma>();

    }


    public void ActivarTrailArma(bool activar)
    {
        if (tr != null) tr.enabled = activar;
    }

    public RecursHitted getRecursHit()
    {
        return rHit;
    }

    public void ActivarArmaSeleccionable(int activar)
    {
        objSel.ActivarOutline(activar);
    }


    public EstilLluitaController GetEstilLluitaArma()
    {
        return estilLluitaArma;
    }

    public bool Llençant
    {
        get
        {
            return llençant;
        }
        set
        {
            llençant = value;
        }
    }

    /// <summary>
    /// The holder is only set while the weapon is equipped; after unequipping it is null.
    /// </summary>
    public EsserViuController GetHolder()
    {
        return esser;
    }

    /// <summary>
    /// Unequipping expects an earlier equip, because it uses the esser found at that time to reset
    /// the fighting style.
    /// </summary>
    public void Equipada(bool estaEquipada)
    {
        if (estaEquipada)
        {
            transform.position = ArmaTarget.gameObject.transform.position;
            transform.rotation = ArmaTarget.gameObject.transform.rotation;
            equipada = true;
            mySelf.transform.SetParent(ArmaTarget.gameObject.transform);
            // Kinematic mode keeps physics from pulling the weapon away from its parent target.
            mySelf.isKinematic = true;
            esser = GetComponentInParent<EsserViuController>();
            esser.GetMedielerController().EstilDeLluita().DefinirEstilLluita(estilLluitaArma.estilLluita);
            
            rHit.AssignarGuerrer(esser);
            rHit.AssignarLlençador(esser);
        }
        else
        {
            // Colliders are turned back on so the loose weapon can collide again, which the pickup
            // in OnCollisionEnter depends on.
            ActivarArma(true);
            mySelf.transform.SetParent(null);
            mySelf.isKinematic = false;
            equipada = false;
            
            esser.GetMedielerController().EstilDeLluita().DefinirEstilLluita(EnumTipusEstilLluita.Punys);
            esser = null;
        }
    }

    public bool EstaEquipada()
    {
        return equipada;
    }

    public ThrowWeapon LlençarArma
    {
        get
        {
            return llençarArma;
        }
        set
        {
            llençarArma = value;
        }
    }

    /// <summary>
    /// A null target unequips the weapon; any other target equips it there.
    /// </summary>
    public void EquipantArma(Rigidbody armaTarget)
    {
        ArmaTarget = armaTarget;
        if (armaTarget == null)
        {
            Equipada(false);

        }
        else
        {
            Equipada(true);
        }
    }

    /// <summary>
    /// Triggers a pickup only when the touching creature is alive, dashing and holding no weapon,
    /// and this weapon is not already equipped.
    /// </summary>
    public void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.GetComponentInParent<EsserViuController>())
        {
            var esser = col.gameObject.GetComponentInParent<EsserViuController>();
            if (!esser.GetRagdollController().IsDead && !equipada  && esser.GetMedielerController().IsDashing() && esser.GetMedielerController().PickUpItemController().ArmaEquipadaActualment()==null)
            {
                esser.GetMedielerController().PickUpItemController().Recollir();
            }

        }
    }
}
