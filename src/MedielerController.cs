/*
 * Drives a player character each frame. When the game is not paused and the ragdoll is not dead,
 * Update runs input-driven locomotion and stamina through TeclesPolsades, then Gravity, then turns
 * the body toward the focused enemy during a combo, or toward the camera-relative input otherwise.
 * Movement input arrives through MoureJugador(Vector2), which maps it to a movement state;
 * MoureJugador() later turns that state's speed caps into a smoothed MovimentNormal animator
 * value. Combat is a web of shared flags written by public entry points such as Attack,
 * ActivarDefensa, Dash and LlençarArma, and by several private Stop and Reset methods that nothing
 * in this class calls; all of them mirror their state into Animator parameters such as
 * ComboLluita, EstaDefensant and ContraAtac. Hit lists record which targets the current swing has
 * already struck. Stamina lives on the EsserViuController attributes and is changed once per frame
 * from the current animator state.
 */
using Cinemachine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class MedielerController : MonoBehaviour
{
    protected PickUpWeapons puw = null;
    protected pickUpRobaArmadura pura = null;
    protected PickUpFloodEsence pufce = null;
    protected PickUpItemsController pui = null;
    protected TargetEnemies tEnemics = null;
    protected Animator anim = null;
    protected RagdollController ragDoll = null;
    /// <summary>
    /// Character attributes, stamina, inventory, floodies and magic are all reached through this
    /// component, so it must exist before Awake reads it.
    /// </summary>
    protected EsserViuController mySelf = null;
    protected MagiaController magiaController = null;
    protected Trepitjar trepitjar = null;

    /// <summary>
    /// Vertical speed in units per second: set to the jump impulse at take-off, lowered each
    /// airborne frame by velocitatCaigudaOriginal, and zeroed on landing.
    /// </summary>
    protected float velocitatCaiguda;
    public float velocitatCaigudaOriginal=9.8f;
    public float limitGravetat = -25f;
    public float jumpHigh = 10f;
    /// <summary>
    /// Copy of velocitatCaiguda taken at the end of each live Gravity pass; it becomes the y of the
    /// motion passed to controller.Move.
    /// </summary>
    private float gravetat = 0f;
    public float lentitudImpacte = 0.5f;
    public int floodiesViewTime = 1;
    public float movimentPerAire = 5;

    /// <summary>
    /// Per-frame stamina change built by CheckCansament from animator state before ModificarAguante
    /// adds the recovery skill to it; 0 while tired.
    /// </summary>
    private int modificadorAguante = 100;
    //MOVIMENT JUGADOR
    public float turnSpeed = 0.5f;

    public float groundDistance = 0.5f;
    protected Vector3 inputs = Vector3.zero;
    public bool isGrounded = true;
    /// <summary>
    /// Combat stance: a positive value means in stance. It starts at -1, so the first sign toggle
    /// in PosicioAtacCheck enters the stance.
    /// </summary>
    protected int posLluita = -1;
    private bool inTheAir;
    protected bool chained = true;
    protected int frontDireccio = 1;

    //PLAYER MOVEMENT
    private float limitsMoviment = 3.33f;
    public bool AccioPlus = false;
    /// <summary>
    /// Serialized, but MoureJugador() passes velocitatMoviment as the ref velocity of
    /// Mathf.SmoothDamp, which overwrites it every frame.
    /// </summary>
    [SerializeField]
    public float velocitatMoviment = 1f;
    /// <summary>
    /// Holds the animator speed captured at startup; EfecteImpacte ramps back up to it and
    /// CancelaEfecteImpacteIVisuals restores it directly.
    /// </summary>
    private float velocitatAnimacioOriginal;
    private Coroutine efecteImpacteCoroutina;

    [SerializeField]
    public float smoothTimeMedieler = 0.1f;
    protected bool firstComboAttack = true;
    public GameOptions gameOptions;
    private bool visioFloodies;
    public CinemachineVirtualCamera cameraMediepolys;
    public CameraShake ShakeCamera;
    protected int assignarMoviment = 1;
    public bool FloodiesVewActive = false;
    private CinemachineVirtualCamera cameraActiva;
    private Vector3 dirFromCameraInAir;
    public CamEffectsFloodiesView camEffect;
    private DetectarCollisions[] NoArma;
    private SonsMedielerController soMedieler;
    private UltimateAttack ultAttack;

    //COMBAT
    private bool trencarDefensa;
    /// <summary>
    /// 0 when idle, 1 once ActivarDefensa raises the guard, and 2 after DefensaHit lands while the
    /// guard-break window is open; EstaContraAtacant reports only 2.
    /// </summary>
    private int contraatac=0;
    private bool isHitted;
    private bool canRecover;
    private bool recoverFromHit;
    private bool posturaCombatAnimacio;
    /// <summary>
    /// Handle of the rest-posture coroutine; startCoRoutine guards against starting a second one
    /// while the first is pending.
    /// </summary>
    private Coroutine rer;
    private bool startCoRoutine = false;
    public GameObject deadMenu;
    private float tempsPosLluitaStop;
    /// <summary>
    /// Seconds of unscaled time without attacking or defending before RecuperaEstatRepos drops the
    /// combat stance.
    /// </summary>
    private const float tempsReposStop = 3f;
    /// <summary>
    /// Strength modifier added by CalcularForçaAtacDefinitiu and removed again, by its key,
    /// whenever ActivarAtacantArma receives anything but 1.
    /// </summary>
    private modificadors ultimStrength;
    public bool esUnMembreTallat = false;

    //STAMINA PLAYER
    public TMPro.TextMeshProUGUI numStamina;
    public UnityEngine.UI.Text numContraAtac;
    public UnityEngine.UI.Text XpCounterAttack;

    /// <summary>
    /// Stamina ceiling: the base value times the cardio skill's ValorFinal. It is recomputed only
    /// in Awake and when the character becomes tired.
    /// </summary>
    private int aguanteMedieler = 0;
    private int aguanteMedielerBase = 0;

    /// <summary>
    /// True from the moment stamina reaches 0 until it climbs back to 75 percent of the ceiling.
    /// </summary>
    private bool cansament = false;

    public float airFriction;
    public float rotationFriction;
    public float massa;
    public bool killing = false;
    private float originalTurnSpeed;
    private bool saltant = false;
    protected bool isDashing = false;

    public LayerMask Ground;
    protected CharacterController controller;
    protected Vector3 velocitatJugador = Vector3.zero;
    protected Vector3 moureJugador = Vector3.zero;
    protected Vector3 moureJugadorAire = Vector3.zero;
    protected Transform groundChecker;
    /// <summary>
    /// Grace timer: refreshed to 0.2 s whenever the CharacterController reports ground, so a jump
    /// still starts shortly after stepping off an edge.
    /// </summary>
    private float groundTimer;
    protected bool isBuilding = false;
    public SistemaConstruccio sistemaConstruccio;

    /// <summary>
    /// 0 means not defending, and EstaDefensant treats any other value as defending; ActivarDefensa
    /// writes 2 and StopPosicionarDefensa writes 3.
    /// </summary>
    protected int defensar = 0;
    protected EstilLluitaController estilLluita = null;
    protected EstilLluitaController comboMed = null;
    protected bool encadenarCombo = false;

    protected float moveHorizontal;
    protected float moveVertical;
    private Vector2 moureJugadorEvent = Vector2.zero;
    private Vector3 CameraDirections=Vector3.zero;

    protected EnumEstatMoviment estatMoviment = EnumEstatMoviment.Idle;
    protected EnumEstatMoviment movimentNatural = EnumEstatMoviment.Idle;

    /// <summary>
    /// Smoothed locomotion value sent to the animator as MovimentNormal; CheckCansament reads it
    /// back to pick a stamina band.
    /// </summary>
    protected float movimentMedieler = 0f;
    /// <summary>
    /// Speed caps, each either 0 or limitsMoviment (3.33), set by ComprovarEstatMoviment and summed
    /// by MoureJugador(): walk plus trot gives 6.66, and all three give 9.99.
    /// </summary>
    protected float caminarJugador = 0f;
    protected float trotarJugador = 0f;
    protected float esprintarJugador = 0f;
    protected float acotxarJugador = 0f;
    /// <summary>
    /// 0 while there is movement input and 1 without, mirrored to the StopMoviment animator
    /// parameter.
    /// </summary>
    protected short stopMoviment = 1;
    protected bool moventMedieler = false;
    protected bool sprintMedieler = false;

    protected int comboEnemic = 0;
    protected int comboAttack = 0;
    public GameObject encadenaVisual = null;
    public GameObject amagaOriginal = null;
    protected bool atacantArma = false;
    protected bool isAttacking = false;
    protected bool crouch = false;
    public bool crouchToggle = true;
    public bool ActivarCops = false;
    protected int performUltimateAttack;
    public int nordJugador = 0;

    public Material colorPell;
    public Material colorPantalons;

    /// <summary>
    /// Targets the current weapon swing has struck, split by creature type so BuscaTargetHitted
    /// searches only the matching list.
    /// </summary>
    protected List<EsserViuController> medielersHitted;
    protected List<EsserViuController> animalsHitted;
    protected List<EsserViuController> monsterHitted;
    protected List<DestruibleController> objecteHitted;


    /// <summary>
    /// InicialitzarVariables must run first, because it assigns mySelf, which every following line
    /// reads. The starting stamina is forced to 99 and the ceiling becomes 99 times cardio, e.g.
    /// cardio 2 gives 198.
    /// </summary>
    void Awake()
    {
        InicialitzarVariables();
        assignarMoviment = -1;
        mySelf.tActitud = TipusActitud.Agressiu;
        mySelf.AtributController().InicialitzaAtributs();
        mySelf.AtributController().SkillsMedieler().EstatPersonatge.Aguante = 99;
        aguanteMedielerBase = mySelf.AtributController().SkillsMedieler().EstatPersonatge.Aguante;
        aguanteMedieler = aguanteMedielerBase * mySelf.atributs.ObtenirHabilitats(TipusGrupSkill.Fisica, TipusAtributsEsserViu.cardio).ValorFinal;
        MediepolysAnalytics.initArma = Time.fixedTime;
        MediepolysAnalytics.finalArma = Time.fixedTime;
    }

    /// <summary>
    /// Caches sibling and child components and puts the ragdoll into its initial state. Subclasses
    /// that override this must still fill the four hit lists and the cached references, because the
    /// rest of the class dereferences them without null checks.
    /// </summary>
    protected virtual void InicialitzarVariables() {
        medielersHitted = new List<EsserViuController>();
        animalsHitted = new List<EsserViuController>();
        monsterHitted = new List<EsserViuController>();
        objecteHitted = new List<DestruibleController>();
        magiaController = GetComponent<MagiaController>();
        ultAttack = GetComponentInChildren<UltimateAttack>();
        puw = GetComponentInChildren<PickUpWeapons>();
        pura = GetComponentInChildren<pickUpRobaArmadura>();
        pufce = GetComponentInChildren<PickUpFloodEsence>();
        pui = GetComponentInChildren<PickUpItemsController>();
        tEnemics = GetComponentInChildren<TargetEnemies>();
        estilLluita = GetComponent<EstilLluitaController>();
        // comboMed and estilLluita refer to the same controller here; PosicioAtacCheck reassigns
        // comboMed from GetLluitaComboMedieler, which also returns estilLluita.
        comboMed = estilLluita;
        estilLluita.DefinirEstilLluita(EnumTipusEstilLluita.Punys);
        // If there is no Animator, setting speed throws and the exception is swallowed, leaving
        // anim null and velocitatAnimacioOriginal at 0.
        try
        {
            anim = GetComponent<Animator>();
            anim.speed = 25;
            velocitatAnimacioOriginal = anim.speed;
        }
        catch { }
        // Every DetectarCollisions below this object is kept so ActivarPunysArmes can toggle them
        // together; they receive the camera shake only when a CameraShake component exists.
        NoArma = GetComponentsInChildren<DetectarCollisions>();
        soMedieler = GetComponent<SonsMedielerController>();
        ShakeCamera = GetComponent<CameraShake>();
        mySelf = GetComponent<EsserViuController>();
        cameraActiva = cameraMediepolys;

        if (ShakeCamera != null)
        {
            for (int i = 0; i < NoArma.Length; i++)
            {
                NoArma[i].CamShake = ShakeCamera;
            }
        }

        // The ragdoll is initialized and disabled before its gravity, mass, drag and angular drag
        // are set from the inspector values.
        ragDoll = GetComponent<RagdollController>();
        ragDoll.InicialitzarRagdoll();
        ragDoll.DisableRagdoll();
        ragDoll.SetGravity(true);
        ragDoll.SetMass(massa);
        ragDoll.SetDrag(airFriction);
        ragDoll.SetAngularDrag(rotationFriction);

        // Ground checks depend on child order: the first child of this transform is taken as the
        // ground checker.
        groundChecker = transform.GetChild(0);
        controller = GetComponent<CharacterController>();
        trepitjar = GetComponent<Trepitjar>();
        // Trepitjar is optional; when present, both foot effects start stopped.
        if (trepitjar != null)
        {
            trepitjar.TrepitjarDretaStop();
            trepitjar.TrepitjarEsquerraStop();
        }
        // Kept so Dash and LlençarArma can put turnSpeed back after anything else has changed it.
        originalTurnSpeed = turnSpeed;
    }

    public void SetCameraActiva(CinemachineVirtualCamera cv)
    {
        cameraActiva = cv;
    }
    public SonsMedielerController SonsMedieler()
    {
        return soMedieler;
    }
    public void SoMedielerTrepitjar(int i)
    {
        soMedieler.TrepitjaTerraPlay(i > 0);
    }
    public void SoMedielerRebreCopsFluix()
    {
        soMedieler.RebreCopsPlay(false);
    }
    public void SoMedielerRebreCopsForts()
    {
        soMedieler.RebreCopsPlay(true);
    }

    public void SoMedielerCopPunys()
    {
        soMedieler.ArmesPunysPlay();
    }

    public TargetEnemies EnemiesFocused()
    {
        return tEnemics;
    }

    public PickUpWeapons PickUpWeaponsController()
    {
        return puw;
    }

    public pickUpRobaArmadura PickUpRobaArmaduraController()
    {
        return pura;
    }

    public PickUpItemsController PickUpItemController()
    {
        return pui;
    }

    public void DispararBoles()
    {
        mySelf.Magia().EfectuarAtacMagic();
    }

    public void kamehameha()
    {
        mySelf.Magia().EfectuarAtacMagic();
    }

    public void AtacArea()
    {
        mySelf.Magia().EfectuarAtacMagic();
    }

    /// <summary>
    /// Records a target struck by the current swing. Nothing here rejects duplicates, so callers
    /// check BuscaTargetHitted first to count each target once per swing.
    /// </summary>
    public void AddTargetHitted(EsserViuController eViu)
    {
        switch (eViu.tEsserViu)
        {
            case TipusEsserViu.Medieler:
                medielersHitted.Add(eViu);
                break;
            case TipusEsserViu.Animal:
                animalsHitted.Add(eViu);
                break;
            case TipusEsserViu.Monstre:
                monsterHitted.Add(eViu);
                break;
            // Types other than the three listed share the Medieler list, and BuscaTargetHitted's
            // default case searches that same list, so they are still found.
            default:
                medielersHitted.Add(eViu);
                break;
        }
    }

    public void AddDestruibleHitted(DestruibleController dc)
    {
        objecteHitted.Add(dc);
    }

    public void FlushTargetHitted()
    {
        medielersHitted.Clear();
        animalsHitted.Clear();
        monsterHitted.Clear();
        objecteHitted.Clear();
    }

    /// <summary>
    /// Looks only in the list that matches the target's type, mirroring where AddTargetHitted
    /// stored it.
    /// </summary>
    public bool BuscaTargetHitted(EsserViuController eViu)
    {
        bool found = false;
        switch (eViu.tEsserViu)
        {
            case TipusEsserViu.Medieler:
                if (medielersHitted.Contains(eViu))
                {
                    found = true;
                }
                break;
            case TipusEsserViu.Animal:
                if (animalsHitted.Contains(eViu))
                {
                    found = true;
                }
                break;
            case TipusEsserViu.Monstre:
                if (monsterHitted.Contains(eViu))
                {
                    found = true;
                }
                break;
            default:
                if (medielersHitted.Contains(eViu))
                {
                    found = true;
                }
                break;
        }
            
        return found;
    }

    public bool BuscaObjecteHitted(DestruibleController dc)
    {
        bool found = false;
        if (objecteHitted.Contains(dc))
        {
            found = true;
        }
        return found;
    }

    public void LlençarObjecte()
    {
        pui.LlençarObjecte();
        estilLluita.estilLluita = EnumTipusEstilLluita.Punys;
    }
    public void RecollirArma(bool rec)
    {
        anim.SetBool("PickUp", rec);
    }

    public void RecollirItem(bool rec)
    {
        anim.SetBool("PickUp", rec);
    }

    /// <summary>
    /// When nothing can be picked up, the currently equipped weapon, if any, is dropped instead.
    /// </summary>
    public void AgafarObjecteTerra()
    {
        if (!pui.Recollir())
        {
            if (pui.ArmaEquipadaActualment() != null)
            {
                pui.DropItem(TipusObjecte.Arma);
            }
        }
    }
    public EstilLluitaController EstilDeLluita()
    {
        return estilLluita;
    }

    public Material ColorPell
    {
        get => colorPell;
        set => colorPell = value;
    }

    public bool GetActivantArma()
    {
        return atacantArma;
    }

    /// <summary>
    /// Turns the hand colliders on or off together; turning them on also resets the fighting style
    /// to fists through DefinirEstilLluitaMedieler with no weapon.
    /// </summary>
    public void ActivarPunysArmes(bool activar)
    {
        for (int i = 0; i < NoArma.Length; i++)
        {
            NoArma[i].activarArma = activar;
        }

        if (activar)
        {
            DefinirEstilLluitaMedieler();
        }
    }

    /// <summary>
    /// 1 starts a swing: the hit lists are cleared so every target can be struck again, and the
    /// primary and any secondary weapon get their hit detection and trail switched on. Any other
    /// value ends the swing.
    /// </summary>
    public void ActivarAtacantArma(int activar)
    {
        if (activar == 1)
        {
            FlushTargetHitted(); 
            atacantArma = true;
            if (pui != null && pui.ArmaEquipadaActualment() != null)
            {
                pui.ArmaEquipadaActualment().ActivarArma(true);
                pui.ArmaEquipadaActualment().ActivarTrailArma(true);
                if (pui.ExisteixArmaSecundaria())
                {
                    pui.ArmaSecundariaEquipadaActualment().ActivarArma(true);
                    pui.ArmaSecundariaEquipadaActualment().ActivarTrailArma(true);
                }
            }
        }
        else
        {
            // Ending a swing removes the ultimate-attack strength bonus, so the bonus lasts
            // exactly one swing after CalcularForçaAtacDefinitiu.
            mySelf.atributs.SkillsMedieler().HabilitatsPersonatge.AtFisiquesPersonatge.Força.EliminarModificador(ultimStrength.key, ultimStrength);
            if (pui.ArmaEquipadaActualment())
            {
                pui.ArmaEquipadaActualment().ActivarArma(false);
                pui.ArmaEquipadaActualment().ActivarTrailArma(false);

                if (pui.ExisteixArmaSecundaria())
                {
                    pui.ArmaSecundariaEquipadaActualment().ActivarArma(false);
                    pui.ArmaSecundariaEquipadaActualment().ActivarTrailArma(false);
                }
            }
            // Clearing this lets IsHitted react to hits again.
            ultAttack.ActivarAtacDefinitiu = false;
            atacantArma = false;
        }
    }

    public Material ColorPantalons
    {
        get => colorPantalons;
        set => colorPantalons = value;
    }

    public RagdollController RagdollPhysics()
    {
        return ragDoll;
    }

    /// <summary>
    /// State machine that sets the speed caps used by MoureJugador(). Some cases leave a cap
    /// untouched, e.g. Caminar keeps whatever trotarJugador held before, and the two crouch states
    /// do not write acotxarJugador.
    /// </summary>
    protected virtual void ComprovarEstatMoviment()
    {
        switch (estatMoviment)
        {
            //Aixo es una maquina d'estats clara.
            case EnumEstatMoviment.Acotxar:
                caminarJugador = limitsMoviment;
                trotarJugador = 0f;
                esprintarJugador = 0f;
                break;

            case EnumEstatMoviment.AcotxarRapid:
                caminarJugador = limitsMoviment;
                trotarJugador = limitsMoviment;
                esprintarJugador = 0f;
                break;

            // ComprovarMovimentJugador never picks Caminar; only SetMovimentMedieler or a subclass
            // can select it.
            case EnumEstatMoviment.Caminar: //Caminar
                caminarJugador = limitsMoviment;
                esprintarJugador = 0;
                acotxarJugador = 0f;
                break;

            case EnumEstatMoviment.Trotar: //Trot
                caminarJugador = limitsMoviment;
                trotarJugador = limitsMoviment;
                esprintarJugador = 0f;
                break;

            case EnumEstatMoviment.Correr: //Sprint
                caminarJugador = limitsMoviment;
                trotarJugador = limitsMoviment;
                esprintarJugador = limitsMoviment;
                break;


            case EnumEstatMoviment.Idle: //Idle
                caminarJugador = 0f;
                trotarJugador = 0f;
                esprintarJugador = 0f;
                break;

            //Atacs
            case EnumEstatMoviment.LluitarEnemic:
                // Only the start of a combo arms chaining here; later steps are armed elsewhere
                // through CheckComboChain.
                if (firstComboAttack)
                {
                    CheckComboChain(1);
                }
                break;

            // Defensar and LluitarMedieler leave the speed caps as they were.
            case EnumEstatMoviment.Defensar:
                anim.SetInteger("EstaDefensant", defensar);
                break;
            case EnumEstatMoviment.LluitarMedieler:
                break;
        }
    }

    private void TrepitjaDretaStart()
    {
        trepitjar.TrepitjarDretaStart();
    }
    private void TrepitjaEsquerraStart()
    {
        trepitjar.TrepitjarEsquerraStart();
    }
    private void TrepitjaDretaStop()
    {
        trepitjar.TrepitjarDretaStop();
    }
    private void TrepitjaEsquerraStop()
    {
        trepitjar.TrepitjarEsquerraStop();
    }
    /// <summary>
    /// Input entry point: stores the stick vector, copies it into the horizontal part of
    /// moureJugador, and re-evaluates the movement state immediately rather than waiting for
    /// Update.
    /// </summary>
    public void MoureJugador(Vector2 moure)
    {
        moureJugadorEvent = moure;
        moveHorizontal=moureJugadorEvent.x;
        moveVertical=moureJugadorEvent.y;

        moureJugador.x = moveHorizontal;
        moureJugador.z = moveVertical;
        ComprovarMovimentJugador();
    }
    /// <summary>
    /// Zero input gives Idle; otherwise AccioPlus chooses Correr over Trotar. EstaAccioPlus calls
    /// this again so a button change takes effect without new stick input.
    /// </summary>
    private void ComprovarMovimentJugador()
    {
        if (moureJugadorEvent.x == 0f && moureJugadorEvent.y == 0f)
        {
            estatMoviment = EnumEstatMoviment.Idle;
            movimentNatural = EnumEstatMoviment.Idle;
        }
        else if (!AccioPlus)
        {
            estatMoviment = EnumEstatMoviment.Trotar;
            movimentNatural = EnumEstatMoviment.Trotar;
        }
        else
        {
            estatMoviment = EnumEstatMoviment.Correr;
            movimentNatural = EnumEstatMoviment.Correr;
        }
        ComprovarEstatMoviment();
    }
    public virtual void SetMovimentMedieler(EnumEstatMoviment estat)
    {
        estatMoviment = estat;
    }

    private void EvaluateKinematics()
    {
        ragDoll.SetKinematic(!ActivarCops);
    }

    void FightLayer(float value)
    {
    }

    /// <summary>
    /// Order matters: TeclesPolsades updates locomotion and stamina before Gravity moves the
    /// controller, and rotation is applied last.
    /// </summary>
    void Update()
    {
        // Nothing runs while paused or after death, so gravity and stamina freeze too.
        if (!gameOptions.EstaPausat() && !ragDoll.IsDead)
        {
            TeclesPolsades();
            Gravity();
            // While a throw plays, only the face-the-target branch applies and camera-relative
            // turning is skipped.
            if (!anim.GetBool("LlençarObjecte"))
            {
                // Mid-combo with no stick input the body tracks the focused enemy; otherwise it
                // turns toward the input, but only when the ground raycast hits.
                if (comboAttack > 0 && !moventMedieler)
                {
                    LookAtTargetPosition();
                }
                else if (EstaTocantTerra())
                {
                    TransformarRotacioSegonsCamera();
                }
            }
            else if(comboAttack > 0 && !moventMedieler)
            {
                LookAtTargetPosition();
            }
        }
    }

    public void StopObrirInventari()
    {
        anim.SetBool("ObrirInventari", false);
    }

    /// <summary>
    /// Maps the stick vector into the active camera's space and flattens it, so that forward means
    /// away from the camera. The current vertical motion is passed as the middle component but is
    /// zeroed right after.
    /// </summary>
    private void TransformarRotacioSegonsCamera()
    {
        if (cameraActiva.enabled)
        {
            CameraDirections = cameraActiva.transform.TransformDirection(new Vector3(moureJugadorEvent.x, moureJugador.y, moureJugadorEvent.y));
            CameraDirections.y = 0f;
            // Rotation is skipped while the inventory is open, while momentum control is active
            // and with zero input; the last also avoids a LookRotation of a zero vector.
            if (!mySelf.Inventari().UsantInventari && !mySelf.GetMomentum().IsControllingMomentum() && moureJugadorEvent!=Vector2.zero)
            {
                // The turn rate is divided by floodiesViewTime, an int defaulting to 1; a value of
                // 2 halves the turning speed.
                controller.transform.rotation = Quaternion.Slerp(controller.transform.rotation, Quaternion.LookRotation(CameraDirections.normalized), (Time.deltaTime * (turnSpeed / floodiesViewTime)));
            }
        }
    }
    public void DesequiparArmaAlMorir()
    {
        if ((pui.ArmaEquipadaActualment() && pui.ArmaEquipadaActualment().EstaEquipada()))
        {
            pui.ArmaEquipadaActualment().ActivarArma(true);// En teoria els gerros no ho han de fer! Havent-la deseqipada no te efecte li ha de desactivar.
            pui.TirarArmes();
        }
    }

    /// <summary>
    /// Uses unscaled delta time, so turning toward the target keeps its pace whatever
    /// Time.timeScale is.
    /// </summary>
    private void LookAtTargetPosition()     //rotacio
    {
        if (tEnemics.NumberOfTargets() > 0)
        {
            Quaternion aq = Quaternion.LookRotation(tEnemics.CurrentTarget().transform.position - transform.position);
            Quaternion sq = Quaternion.Slerp(transform.rotation, aq, turnSpeed * Time.unscaledDeltaTime);
            // Only the y and w components are kept, so the character turns about the vertical axis
            // and does not pitch toward targets above or below.
            transform.rotation = new Quaternion(0f, sq.y, 0f, sq.w);
        }
    }
    /// <summary>
    /// Builds this frame's stamina change from the animator's own parameters, then applies it. Only
    /// an object tagged Player is affected.
    /// </summary>
    private void CheckCansament()
    {
        if (mySelf.tag == "Player")
        {
            if (!cansament)
            {
                int lluita = anim.GetInteger("ComboLluita");
                float moviment = anim.GetFloat("MovimentNormal");
                int estaDefensant = anim.GetInteger("EstaDefensant");
                bool llançantObjecte = anim.GetBool("LlençarObjecte");
                bool isdashing = anim.GetBool("Dash");
                // Costs add up. For example, defending (-50) while standing still with no combo
                // (+25) gives -25, before the recovery skill is added in ModificarAguante.
                modificadorAguante = 0;
                if (estaDefensant > 0)
                {
                    modificadorAguante += -50;
                }
                //LLANÇAMENT OBJECTE
                if (llançantObjecte)
                {
                    modificadorAguante += -60;
                }
                //DASH
                if (isdashing)
                {
                    modificadorAguante += -100;
                }
                //MOVIMENT
                if (comboAttack == 0)
                {
                    // Movement bands use MovimentNormal: below 1 recovers 25, [1,3) costs 15,
                    // [3,5) costs 35, and 5 or more costs 50. They apply only outside a combo.
                    if (moviment < 1)
                    {
                        modificadorAguante += (25);//Recupera
                    }
                    else if (moviment >= 1 && moviment < 3)
                    {
                        modificadorAguante += (-15);
                    }
                    else if (moviment >= 3 && moviment < 5)
                    {
                        modificadorAguante += (-35);
                    }
                    else if (moviment >= 5)
                    {
                        modificadorAguante += (-50);
                    }
                }


                // Each combo step costs more, from 30 at step 1 to 75 at step 6; other values cost
                // nothing.
                switch (lluita)
                {
                    case 0:
                        break;
                    case 1:
                        modificadorAguante += (-30);
                        break;
                    case 2:
                        modificadorAguante += (-35);
                        break;
                    case 3:
                        modificadorAguante += (-45);
                        break;
                    case 4:
                        modificadorAguante += (-55);
                        break;
                    case 5:
                        modificadorAguante += (-60);
                        break;
                    case 6:
                        modificadorAguante += (-75);
                        break;
                }


                CheckAguanteJugador();

            }
            else
            {
                // While tired only the recovery skill refills stamina, with no activity costs,
                // until CheckAguanteJugador ends the tired state at 75 percent.
                modificadorAguante = 0;
                CheckAguanteJugador();
            }
        }
    }

    public EnumEstatMoviment EstatMoviment()
    {
        return estatMoviment;
    }

    public void EstaAccioPlus(bool plus)
    {
        AccioPlus = plus;
        ComprovarMovimentJugador();
    }
    //Check if the Player is hitted
    private bool CheckIsHitted()
    {
        // During the recovery window opened by IsHitted, a jump or dash press is spent on
        // recovering: effects are cancelled, RecoverFromHit is set and the combo ends. Callers
        // then abandon their own action.
        if (isHitted && canRecover)
        {
            CancelaEfecteImpacteIVisuals();
            recoverFromHit = true;
            anim.SetBool("RecoverFromHit", recoverFromHit);
            UltimCombo();
            return true;
        }
        return false;
    }
    /// <summary>
    /// Only requests the jump; Gravity applies the impulse on the next frame if the ground grace
    /// timer is still running.
    /// </summary>
    public void Saltar()
    {
        if (CheckIsHitted())
        {
            return;
        }

        saltant = true;
        anim.SetBool("Saltar", true);

    }
    /// <summary>
    /// Takes an int so it can be driven by an integer argument: 0 clears the jumping flag and any
    /// other value sets it.
    /// </summary>
    private void EstaSaltant(int salt)
    {
        saltant = Convert.ToBoolean(salt);
    }

    /// <summary>
    /// Casts groundDistance units straight down from the controller on the Ground layers, and
    /// stores the result in isGrounded as a side effect.
    /// </summary>
    private bool EstaTocantTerra()
    {
        isGrounded = false;
        RaycastHit hit;
        if (Physics.Raycast(controller.transform.position, Vector3.down, out hit, groundDistance, Ground))
        {
            isGrounded = true;
        }
        return isGrounded;
    }

    /// <summary>
    /// Applies jump, fall and landing, and moves the controller only while airborne; grounded
    /// horizontal movement is not handled here.
    /// </summary>
    private void Gravity()
    {
        if (!ragDoll.IsDead)
        {
            // controller.isGrounded comes from the last Move call, which is separate from the
            // raycast in EstaTocantTerra; the two can disagree for a frame.
            if (controller.isGrounded)
            {
                groundTimer = 0.2f;
            }

            if (groundTimer > 0)
                groundTimer -= Time.deltaTime;

            // A pending jump takes priority. The grace timer is zeroed once used, so a held
            // request cannot fire twice.
            if (saltant && !inTheAir && !isHitted)       //En cas de saltar
            {
                if (groundTimer > 0)
                {
                    groundTimer = 0;
                    // Take-off speed is sqrt(2·g·h): with jumpHigh 10 and velocitatCaigudaOriginal
                    // 9.8 that is sqrt(196) = 14 units per second, added to the current value.
                    velocitatCaiguda += Mathf.Sqrt(jumpHigh * 2.0f * velocitatCaigudaOriginal);

                    // The ground velocity at take-off is kept so the first airborne frame carries
                    // it into the jump.
                    velocitatJugador = controller.velocity;
                    inTheAir = true;
                }
            }
            else if (EstaTocantTerra() && !saltant)
            {
                // Landing on the raycast clears all airborne state; this branch is not reached
                // while a jump request is still pending.
                velocitatCaiguda = 0f;
                inTheAir = false;
                saltant = false;
            }
            else if (inTheAir)    //Sino retorna a la gravetat normal
            {
                // Gravity is integrated per second, e.g. about 0.16 per frame at 60 fps with the
                // default 9.8; any dash in progress is stopped once airborne.
                velocitatCaiguda -= velocitatCaigudaOriginal*Time.deltaTime;
                if (isDashing)
                {
                    StopDash();
                }
            }
            else if (!EstaTocantTerra())
            {
                // Walking off a ledge without jumping: a running combo is ended, and the jump
                // animation is used as the fall pose.
                if (!firstComboAttack) UltimCombo();
                inTheAir = true;
                //Encara estem aqui dalt quan no toquem terra.
                anim.SetBool("Saltar", true);
            }
            anim.SetBool("isGrounded", !inTheAir);
            gravetat = velocitatCaiguda;
        }

        // The vertical motion is written even after death, using the last computed value.
        moureJugador.y = gravetat;
        if (inTheAir)
        {
            // When the ray already sees ground while still flagged airborne, horizontal drift is
            // cancelled for this frame.
            if(EstaTocantTerra())
            {
                moureJugador.x = 0;
                moureJugador.z = 0;
            }
            else
            {
                dirFromCameraInAir = cameraActiva.transform.TransformDirection(moureJugadorEvent.x, moureJugador.y, moureJugadorEvent.y);
                // Air control accumulates across frames: each frame adds the normalized
                // camera-relative input plus the stored take-off velocity, which is then cleared
                // so it counts only once.
                moureJugador.x += dirFromCameraInAir.normalized.x + velocitatJugador.x;
                moureJugador.z += dirFromCameraInAir.normalized.z + velocitatJugador.z;

                moureJugadorAire.x = moureJugador.x;
                moureJugadorAire.z = moureJugador.z;
                velocitatJugador = Vector3.zero;

                // Each horizontal axis is clamped to ±movimentPerAire, so held input grows drift
                // only up to that limit (5 by default).
                if (moureJugador.x > movimentPerAire)
                {
                    moureJugador.x = movimentPerAire;
                }
                if (moureJugador.x < -movimentPerAire)
                {
                    moureJugador.x = -movimentPerAire;
                }
                if (moureJugador.z > movimentPerAire)
                {
                    moureJugador.z = movimentPerAire;
                }
                if (moureJugador.z < -movimentPerAire)
                {
                    moureJugador.z = -movimentPerAire;
                }
            }
            // Motion is in units per second, so it is scaled by deltaTime before moving.
            controller.Move(moureJugador * Time.deltaTime);
        }
    }

    private void isJumping()
    {
        inTheAir = true;
        anim.SetBool("inTheAir", inTheAir);
    }
    /// <summary>
    /// Sortir runs even after death, so the Escape check still works.
    /// </summary>
    protected virtual void TeclesPolsades()
    {
        if(!ragDoll.IsDead)
        {
            AccionsMedieler();
            EnterBuildMode();
        }
        Sortir();
    }
    private void PararMagia()
    {
        magiaController.StopMagia();
    }
    private void StopDesenfunda()
    {
        SetDesenfunda(false);
        UltimCombo();
    }
    private void SetDesenfunda(bool desenf = false)
    {
        anim.SetBool("Desenfunda", desenf);
    }
    private void ActivarMagies()
    {
        magiaController.ActivarMagiesMans(true);
        SetDesenfunda(false);
    }
    private void DesactivarMagies()
    {
        magiaController.ActivarMagiesMans(false);
    }

    /// <summary>
    /// Grants 3 experience points to the recovery skill and GuanyarFons grants 1 to cardio; neither
    /// is called in this class.
    /// </summary>
    public void RecuperarAle()
    {
        AdaptativeSkillParameter asp = new AdaptativeSkillParameter();
        asp.tGrupHabilitat = TipusGrupSkill.Fisica;
        asp.tHabilitatAfectada = TipusAtributsEsserViu.recuperacio;
        asp.experienciaHabilitat = 3;
        mySelf.atributs.AdquirirPuntsHabilitat(asp);
    }

    public void GuanyarFons()
    {
        AdaptativeSkillParameter asp = new AdaptativeSkillParameter();
        asp.tGrupHabilitat = TipusGrupSkill.Fisica;
        asp.tHabilitatAfectada = TipusAtributsEsserViu.cardio;
        asp.experienciaHabilitat = 1;
        mySelf.atributs.AdquirirPuntsHabilitat(asp);
    }
    /// <summary>
    /// Adds recovery plus the modifier to stored stamina and clamps it to [0, aguanteMedieler]. It
    /// returns the fill as an integer percentage, e.g. 99 of 198 gives 50. The change is per call
    /// and not scaled by Time.deltaTime.
    /// </summary>
    private int ModificarAguante(int modificador)
    {
        mySelf.AtributController().SkillsMedieler().EstatPersonatge.Aguante += (mySelf.AtributController().ObtenirHabilitats(TipusGrupSkill.Fisica, TipusAtributsEsserViu.recuperacio).ValorFinal + modificador);
        // Reaching 0 flags restoreBreath and makes the character tired, which also stops magic and
        // ends the combo.
        if (mySelf.AtributController().SkillsMedieler().EstatPersonatge.Aguante <= 0)
        {
            mySelf.AtributController().SkillsMedieler().EstatPersonatge.Aguante = 0;
            mySelf.AtributController().SkillsMedieler().EstatPersonatge.restoreBreath = true;
            EstaCansat(1);
        }
        else if (mySelf.AtributController().SkillsMedieler().EstatPersonatge.Aguante >= aguanteMedieler)
        {
            // At the ceiling the stamina is held there and restoreBreath is cleared.
            mySelf.AtributController().SkillsMedieler().EstatPersonatge.Aguante = aguanteMedieler;
            mySelf.AtributController().SkillsMedieler().EstatPersonatge.restoreBreath = false;
        }
        return mySelf.AtributController().SkillsMedieler().EstatPersonatge.Aguante * 100 / aguanteMedieler;

    }

    protected virtual void AccionsMedieler()
    {
        if (!ragDoll.IsDead)
        {
            MoureJugador();
            CheckCansament();
        }
    }

    /// <summary>
    /// Applies the modifier and refreshes the on-screen number. Entry into tiredness happens inside
    /// ModificarAguante at 0, and exit happens here at 75 percent, so the two thresholds differ.
    /// </summary>
    private void CheckAguanteJugador()
    {
        int resultat;
        resultat = ModificarAguante(modificadorAguante);
        if (resultat >= 75 && cansament)
        {
            EstaCansat(0);
        }
        if (numStamina != null)
        {
            numStamina.text = resultat.ToString();
        }
    }

    private void EnterBuildMode()
    {
    }

    /// <summary>
    /// Any nonzero stick input marks the character as moving and sets the walk cap; releasing the
    /// stick forces the Idle state.
    /// </summary>
    protected virtual void EstatTeclesMovimentEvent()
    {
        if (moureJugadorEvent.x != 0 || moureJugadorEvent.y != 0)
        {
            moventMedieler = true;
            caminarJugador = limitsMoviment;
            stopMoviment = 0;
            anim.SetInteger("StopMoviment", stopMoviment);
        }
        else
        {
            stopMoviment = 1;
            estatMoviment = EnumEstatMoviment.Idle;
            anim.SetInteger("StopMoviment", stopMoviment);
            moventMedieler = false;
        }
    }

    /// <summary>
    /// Turns the stored input into MovimentNormal and runs the timer that drops the combat stance
    /// after a calm period. An open inventory skips both.
    /// </summary>
    protected virtual void MoureJugador()
    {
        if (mySelf.Inventari().UsantInventari) { return; }

        // A nonzero nordJugador only drives the turn animation, and the locomotion value is left
        // as it was.
        if (nordJugador != 0)
        {
            anim.SetInteger("Girar",nordJugador);
        }
        else
        {
            EstatTeclesMovimentEvent();

            // Only the magnitude matters: the larger absolute axis, times 10, is the target. For
            // example, input (0.3, -0.8) gives 8.
            if (moveHorizontal < 0)
            {
                moveHorizontal = moveHorizontal * -1;
            }
            if (moveVertical < 0)
            {
                moveVertical = moveVertical * -1;
            }
            float n = moveVertical * 10;
            if ((moveHorizontal * 10) > (moveVertical * 10))
            {
                n = moveHorizontal * 10;
            }
            // With AccioPlus the target is the full sum of caps (9.99 when running) whatever the
            // stick magnitude; without it the target is capped at walk plus trot, e.g. 8 becomes
            // 6.66 while trotting.
            if (AccioPlus)
            {
                n = (caminarJugador + trotarJugador + esprintarJugador);
            }
            else
            {
                if (n > (caminarJugador + trotarJugador))
                {
                    n = (caminarJugador + trotarJugador);
                }
            }
            // Under momentum control MovimentNormal jumps to 0 with no smoothing.
            if(mySelf.GetMomentum().IsControllingMomentum())
            {
                movimentMedieler = 0;
            }
            else
            {
                movimentMedieler = Mathf.SmoothDamp(movimentMedieler, n, ref velocitatMoviment, smoothTimeMedieler);
            }
            
            anim.SetFloat("MovimentNormal", movimentMedieler);
        }
        // The calm timer starts only when in stance with no combo, no defence, no dash and no
        // ultimate animation playing, and only once, because startCoRoutine guards it.
        if (comboAttack == 0 && defensar == 0 && !isDashing)
        {
            bool ultimateActiu = anim.GetBool("EfectuarUltimateAtac");
            if (!startCoRoutine && posLluita > 0 && defensar == 0 && !ultimateActiu)
            {
                Debug.Log("ComençaCorutina de Estat de Repos");
                startCoRoutine = true;
                rer = StartCoroutine(RecuperaEstatRepos());
            }
        }
        else if (posLluita > 0 && startCoRoutine)
        {
            // Any attack, defence or dash while in stance cancels the pending timer, so the stance
            // is kept.
            CancelarCansamentCoroutine();
        }

    }

    /// <summary>
    /// Clearing the guard even when no coroutine exists lets MoureJugador() start a new one later.
    /// </summary>
    private void CancelarCansamentCoroutine()
    {
        if (rer != null)
        {
            StopCoroutine(rer);
        }

        startCoRoutine = false;
    }

    public void PararTrotar()
    {
        anim.SetFloat("MovimentNormal", 0f);
    }
    /// <summary>
    /// Resets every combo flag and hides the chain indicator, so the next Attack starts a fresh
    /// combo. Many interrupts call it: hits, dashes, defence release, tiredness and falling.
    /// </summary>
    public void UltimCombo(int comb = 0)
    {
        firstComboAttack = true;
        comboAttack = 0;
        anim.SetInteger("ComboLluita", comboAttack);
        encadenarCombo = false;
        trencarDefensa = false;
        atacantArma = false;
        ActivarChainVisual(encadenarCombo);
    }

    private void StopSaltar()
    {
        anim.SetBool("Saltar", false);
    }
    protected EstilLluitaController GetLluitaComboMedieler()
    {
        return estilLluita;
    }
    public void ChangeAnimLayer(int layer, float activate)
    {
    }
    public bool IsPlayerAttacking()
    {
        return isAttacking;
    }
    public void Attacking(int attack)
    {
        if (attack == 1)
        {
            ChangeAnimLayer(1, 1f);
            isAttacking = true;
        }
        else
        {
            isAttacking = false;
        }
    }

    /// <summary>
    /// Clears PickUp only while the animator is transitioning into the PickUp state, since
    /// GetNextAnimatorStateInfo describes the transition target.
    /// </summary>
    private void StopPickingUp()
    {
        if (anim.GetNextAnimatorStateInfo(0).IsName("PickUp"))
            anim.SetBool("PickUp", false);
    }

    private void SituarDefensaIdle()
    {
        trencarDefensa = false;
        contraatac = 0;
        anim.SetInteger("ContraAtac", contraatac);
    }
    
    public bool EstaContraAtacant()
    {
        if (contraatac == 2)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    public bool EstaDefensant()
    {
        if (defensar == 0)
        {
            return false;
        }
        else
        {
            return true;
        }
    }
    /// <summary>
    /// Acts only while transitioning into PosicioDefensa: it switches defence to 3, clears the
    /// combo and clears the hit flag.
    /// </summary>
    private void StopPosicionarDefensa()
    {
        if (anim.GetNextAnimatorStateInfo(0).IsName("PosicioDefensa"))
        {
            defensar = 3;
            encadenarCombo = false;
            firstComboAttack = true;
            anim.SetInteger("ComboLluita", 0);
            isHitted = false;
            anim.SetBool("isHitted", isHitted);
            anim.SetInteger("EstaDefensant", defensar);
        }
    }

    public void StopHitDefense()
    {
        isHitted = false;
        anim.SetBool("isHitted", isHitted);
    }

    /// <summary>
    /// Closes the recovery window that IsHitted opened, so CheckIsHitted no longer turns jump or
    /// dash into a recovery.
    /// </summary>
    public void CanNotRecover()
    {
        canRecover = false;
        recoverFromHit = false;
        anim.SetBool("RecoverFromHit", recoverFromHit);
    }

    public void EndHitRecovering()
    {
        isHitted = false;
    }
    protected void StopAtac180()
    {
        anim.SetInteger("Girar", 0);
        UltimCombo();
    }
    protected void StopUltimateAttack()
    {
        anim.SetBool("EfectuarUltimateAtac", false);
    }
    /// <summary>
    /// Ending a hit also ends any swing through ActivarAtacantArma(0), which removes the ultimate
    /// strength bonus, and returns the animator to attack posture with the current style.
    /// </summary>
    protected void StopGettingHit()
    {
        ActivarAtacantArma(0);
        anim.SetBool("isHitted", false);
        anim.SetInteger("ContraAtac", 0);
        anim.SetBool("PosicioAtac", true);
        anim.SetInteger("EstilLluita", estilLluita.CaracteristiquesCombat().idLluita);
    }
    /// <summary>
    /// Inside the branch, all action parameters are reset and EstaCansat is set to 2 as the
    /// animator moves into PosicionarCansament.
    /// </summary>
    private void StopGettingTired()
    {
        ActivarAtacantArma(0);
        if (anim.GetNextAnimatorStateInfo(0).IsName("PosicionarCansament"))
        {
            Debug.Log("ActivarCansament!");
            ActivarAtacantArma(0);
            anim.SetInteger("EstaCansat", 2);
            anim.SetInteger("UltimateAttack", 0);
            anim.SetInteger("EstaDefensant", 0);
            anim.SetInteger("ComboLluita", 0);
            anim.SetInteger("ContraAtac", 0);
            anim.SetBool("LlençarObjecte", false);
            anim.SetBool("PickUp", false);
        }
    }
    private void StopGettingDash()
    {
        if (anim.GetNextAnimatorStateInfo(0).IsName("SaltariAcotxar"))
        {
            ActivarAtacantArma(0);
            anim.SetBool("Dash", false);
            anim.SetInteger("EstaDefensant", 0);
        }
    }
    /// <summary>
    /// 0 ends tiredness. Any other value stops magic, recomputes the stamina ceiling from the
    /// current cardio skill, so cardio gains from GuanyarFons only count from here, and ends the
    /// combo.
    /// </summary>
    public void EstaCansat(int cansa)
    {
        if (cansa == 0)
        {
            cansament = false;
        }
        else
        {
            PararMagia();
            cansament = true;
            aguanteMedieler = (aguanteMedielerBase * mySelf.atributs.ObtenirHabilitats(TipusGrupSkill.Fisica, TipusAtributsEsserViu.cardio).ValorFinal);
            //Prevents weird combos
            UltimCombo();
        }
        anim.SetInteger("EstaCansat", cansa);
    }

    /// <summary>
    /// Restarts the hit-pause: any ramp already running is stopped and animator speed is reset
    /// before a new one begins.
    /// </summary>
    public void EfecteImpactaEnemic()
    {
        CancelaEfecteImpacteIVisuals();
        efecteImpacteCoroutina = StartCoroutine(EfecteImpacte());
    }

    /// <summary>
    /// Hit-pause: the animator freezes and then speeds back up by lentitudImpacte per frame. For
    /// example, from 0 to 25 in steps of 0.5 takes 50 frames.
    /// </summary>
    private IEnumerator EfecteImpacte()
    {
        anim.speed = 0;
        float currentVelocitatAnimacio = 0;
        while (currentVelocitatAnimacio < velocitatAnimacioOriginal)
        {
            currentVelocitatAnimacio += lentitudImpacte;
            anim.speed = currentVelocitatAnimacio;
            // The last step can overshoot the original speed, so it is clamped back to it before
            // the loop ends.
            if (currentVelocitatAnimacio > velocitatAnimacioOriginal)
            {
                anim.speed = velocitatAnimacioOriginal;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Shows the chain indicator and hides the normal one, or the reverse; only encadenaVisual is
    /// checked for null.
    /// </summary>
    public void ActivarChainVisual(bool activar)
    {
        if (encadenaVisual != null)
        {
            
            encadenaVisual.SetActive(activar);
            amagaOriginal.SetActive(!activar);
        }
    }

    /// <summary>
    /// Stops the hit-pause ramp and restores full animator speed at once, so the effect never
    /// lingers into a hit, dash, defence or throw.
    /// </summary>
    public void CancelaEfecteImpacteIVisuals()
    {
        if (efecteImpacteCoroutina != null)
        {
            StopCoroutine(efecteImpacteCoroutina);
        }
        anim.speed = velocitatAnimacioOriginal;

        ActivarChainVisual(false);
    }
    /// <summary>
    /// After tempsReposStop seconds of unscaled time the stance is forced off and hand magic is
    /// disabled. MoureJugador() cancels the coroutine earlier if fighting resumes.
    /// </summary>
    private IEnumerator RecuperaEstatRepos()
    {
        tempsPosLluitaStop = 0f;
        while (tempsPosLluitaStop < tempsReposStop)
        {
            tempsPosLluitaStop += Time.unscaledDeltaTime;
            yield return null;
        }
        PosicioAtacCheck(true, -1);
        DesactivarMagies();
        startCoRoutine = false;
        
    }

    /// <summary>
    /// Turns the ultimate's charge level into a temporary strength modifier rounded up: level 10
    /// gives 0.75×, 20 gives 1.5× and 30 gives 3×. For example, strength 10 at level 20 gives 15.
    /// Any other level reuses the previous valor.
    /// </summary>
    public void CalcularForçaAtacDefinitiu()
    {
        AtributsStruct atr = mySelf.atributs.SkillsMedieler().HabilitatsPersonatge.ObtenirPuntsHabilitatFisiques(TipusAtributsEsserViu.força);

        ultimStrength.idModificador = ultAttack.lastChargingLevel;
        ultimStrength.modificadorNom="UltimAttack";
        switch (ultAttack.lastChargingLevel)
        {
            case 10:
                ultimStrength.valor = 
                    (int) Mathf.Ceil(atr.ValorFinal * 0.75f);
                break;

            case 20:
                ultimStrength.valor =
                    (int)Mathf.Ceil(atr.ValorFinal * 1.5f);
                break;

            case 30:
                ultimStrength.valor =
                    (int)Mathf.Ceil(atr.ValorFinal * 3);
                break;

        }
        // Strength is read before the modifier is added, so the bonus is based on base strength;
        // ActivarAtacantArma(0) removes it when the swing ends.
        mySelf.atributs.SkillsMedieler().HabilitatsPersonatge.AtFisiquesPersonatge.Força.AfegirModificador(ultimStrength.key, ultimStrength);

        string result = " Força ATAC Definitiu   ------  : ";
        result += mySelf.atributs.SkillsMedieler().HabilitatsPersonatge.ObtenirPuntsHabilitatFisiques(TipusAtributsEsserViu.força).ValorFinal;
        Debug.Log(result);

    }
    /// <summary>
    /// Advances the combo counter that drives the ComboLluita animator parameter. The return value
    /// reports whether the press was accepted.
    /// </summary>
    private bool PerformAttack()
    {
        // With the modifier held, a charged ultimate fires; otherwise the charge is reset and the
        // counter is set to 1 before the normal combo rules below.
        if (AccioPlus)
        {
            if (ultAttack.chargingLevel > 0)
            {
                ultAttack.AtacarUltimateAttack();
            }
            else
            {
                ultAttack.currentChargingLevel = 0;
                comboAttack = 1;
                anim.SetInteger("ComboLluita", comboAttack);
            }
        }
        estatMoviment = EnumEstatMoviment.LluitarMedieler;

        // The first press of a combo, or any press while the guard-break window is open, advances
        // the counter with no need for an armed chain.
        if (firstComboAttack || trencarDefensa)
        {
            firstComboAttack = false;
            comboAttack++;
            ActivarChainVisual(false);
            anim.SetInteger("ComboLluita", comboAttack);
            encadenarCombo = false;
            return true;
        }
        // A press after CheckComboChain armed the chain advances one step, except with a weapon
        // already at its MaxCombo, where the press is accepted but the counter stays.
        if (encadenarCombo)
        {
            if (estilLluita.estilLluita != EnumTipusEstilLluita.Punys && pui.ArmaEquipadaActualment().EstaEquipada())
            {
                if (comboAttack == pui.ArmaEquipadaActualment().categoriaObj.MaxCombo())
                {
                    return true;
                }
            }

            ActivarChainVisual(false);
            comboAttack++;
            encadenarCombo = false;
            anim.SetInteger("ComboLluita", comboAttack);
            return true;
        }
        // A press that neither starts nor continues a combo clears the stance-animation flag and
        // the timer guard.
        if (posturaCombatAnimacio)
        {
            posturaCombatAnimacio = false;
            startCoRoutine = false;
        }
        return false;

    }

    public MagiaController GetMagiaController()
    {
        return magiaController;
    }

    /// <summary>
    /// Attacks are ignored while airborne. An active magic attack is replaced by fists, and the
    /// calm timer is cancelled before the combo advances.
    /// </summary>
    public void Attack()
    {
        if (inTheAir)
        {
            return;
        }
        if(magiaController.atacMagic>0)
        {
            DefinirEstilLluitaMedieler();
        }
        CancelarCansamentCoroutine();
        PerformAttack();

    }
    public int IsInAttackPosition()
    {
        return posLluita;
    }

    public void SetAttackPosition()
    {
        posLluita = 1;
    }

    public int ComboNumber()
    {
        return comboAttack;
    }
    /// <summary>
    /// 0 ends the combo. Otherwise, fists can always chain, while a weapon chains only while the
    /// counter is below its MaxCombo. The indicator follows the result.
    /// </summary>
    protected virtual void CheckComboChain(int _encadena)
    {
        if (_encadena == 0)
        {
            encadenarCombo = false;
            UltimCombo();
        }
        else if (estilLluita.estilLluita == EnumTipusEstilLluita.Punys || (pui.ArmaEquipadaActualment().EstaEquipada() && comboAttack < pui.ArmaEquipadaActualment().categoriaObj.MaxCombo()))
        {
            encadenarCombo = true;
        }
        ActivarChainVisual(encadenarCombo);
    }

    public bool EstaTrencantLaDefensa()
    {
        return trencarDefensa;
    }

    /// <summary>
    /// A hit on the guard during the guard-break window turns into a counter (ContraAtac 2);
    /// otherwise the blocked-hit animation plays.
    /// </summary>
    public void DefensaHit()
    {
        isHitted = true;
        // The hit flag is set in both cases, so CheckIsHitted can still offer recovery.
        if (trencarDefensa)
        {
            contraatac = 2;
            anim.SetInteger("ContraAtac", contraatac);
        }
        else
        {
            anim.SetBool("isHitted", isHitted);
        }
    }

    /// <summary>
    /// Hits are ignored while the ultimate attack is active. Otherwise the combo ends, the
    /// hit-pause is cancelled and the recovery window opens.
    /// </summary>
    public void IsHitted(bool hit)
    {
        if (ultAttack.ActivarAtacDefinitiu)
        {
            return;
        }

        CancelaEfecteImpacteIVisuals();
        UltimCombo();
        isHitted = hit;

        anim.SetBool("isHitted", isHitted);
        canRecover = true;
    }

    public void ReiniciaUltimateAttack()
    {
        anim.SetInteger("UltimateAttack", 0);
        anim.SetInteger("ContraAtac", 0);
        isDashing = false;
        anim.SetBool("Dash", false);
    }

    public UltimateAttack GetUltimateAttack()
    {
        return ultAttack;
    }
    

    /// <summary>
    /// Refused while airborne. Raising the guard opens the guard-break window, so the next Attack
    /// starts a combo step directly, and sets ContraAtac to 1.
    /// </summary>
    public void ActivarDefensa()
    {
        if (inTheAir)
        {
            return;
        }
        CancelaEfecteImpacteIVisuals();
        atacantArma = false; 
        defensar = 2; 
        contraatac = 1;        
        anim.SetInteger("ContraAtac", contraatac);
        estatMoviment = EnumEstatMoviment.Defensar;
        trencarDefensa = true;
        anim.SetInteger("EstaDefensant", defensar);
    }
    /// <summary>
    /// Lowering the guard ends any combo and clears the hit state; the movement state stays in
    /// combat rather than returning to Idle.
    /// </summary>
    public void DesactivarDefensa()
    {
        defensar = 0;

        anim.SetInteger("EstaDefensant", defensar);
        UltimCombo();
        atacantArma = false;
        isHitted = false;
        anim.SetBool("isHitted", isHitted);
        estatMoviment = EnumEstatMoviment.LluitarMedieler;
    }
    private void TrencarLaDefensa(int trencar)
    {
        trencarDefensa = Convert.ToBoolean(trencar);
    }
    public void ActivarPosLluita(int lluita)
    {
        posLluita = lluita;
    }

    /// <summary>
    /// With no weapon, the style becomes fists, hand magic is turned off and the animator gets the
    /// fists style id. With a weapon, the weapon's style is copied. Either way the ultimate charge
    /// resets.
    /// </summary>
    public void DefinirEstilLluitaMedieler(EquiparArma arma=null)
    {
        MediepolysAnalytics.AnalisiLluita(estilLluita, "");
        if (arma==null)
        {
            if (magiaController != null)
            {
                magiaController.ActivarMagiesMans(false);
            }
            estilLluita.estilLluita = EnumTipusEstilLluita.Punys;
            estilLluita.DefinirEstilLluita(EnumTipusEstilLluita.Punys);
            anim.SetInteger("EstilLluita", estilLluita.CaracteristiquesCombat().idLluita);
        }
        else
        {
            estilLluita.estilLluita = arma.GetEstilLluitaArma().estilLluita;
            anim.SetInteger("EstilLluita", arma.GetEstilLluitaArma().CaracteristiquesCombat().idLluita);
        }
        ultAttack.currentChargingLevel = 0;
    }

    public int GetPosicioLluita()
    {
        return posLluita;
    }

    /// <summary>
    /// With modAtac the stance is set to posAtac; without it the sign of posLluita flips, e.g. -1
    /// becomes 1. A value of 0 stays 0 and counts as out of stance.
    /// </summary>
    public void PosicioAtacCheck(bool modAtac=false,int posAtac=0)
    {
        // Stance changes are refused while airborne.
        if (inTheAir)
        {
            return;
        }
        
        if(modAtac)
        {
            posLluita = posAtac;
        }
        else
        {
            posLluita = posLluita * -1;
        }
        // Entering the stance sets the floodies consumeixArena flag, switches to combat movement
        // and sends the style id to the animator.
        if (posLluita > 0)
        {
            mySelf.GetFloodies().consumeixArena = true;
            comboMed = GetLluitaComboMedieler();
            estatMoviment = EnumEstatMoviment.LluitarMedieler;
            anim.SetBool("PosicioAtac", true);


            
            if (estilLluita.CaracteristiquesCombat().idLluita == 7)//Quan es pasivament desenfundada, s'ha d'interpretar com a punys, per si mes tard es vol fer pegues amb ells.
            {
                DefinirEstilLluitaMedieler();
            }
            

            anim.SetInteger("EstilLluita", estilLluita.CaracteristiquesCombat().idLluita);
        }
        else
        {
            // Leaving the stance undoes each of these and also sheathes.
            mySelf.GetFloodies().consumeixArena = false;
            estatMoviment = EnumEstatMoviment.Idle;
            anim.SetBool("PosicioAtac", false);
            SetDesenfunda(false);
            anim.SetInteger("EstilLluita", 0);
        }


    }
    protected void ActivarPosicioAtac()
    {
        anim.SetBool("PosicioAtac", true);
    }

    private void ResetSaltar()
    {
        anim.SetBool("Saltar", false);
    }
    private void ResetDash()
    {
        anim.SetBool("Dash", false);
        isDashing = false;
    }
    private void StopDash()
    {
        anim.SetBool("Dash", false);
        isDashing = false;
    }
    private void StartDash()
    {
        isDashing = true;
    }
    
    private void SmashGroundStart()
    {
    }


    /// <summary>
    /// Refused unless the CharacterController reports ground, and turned into a recovery during the
    /// hit recovery window. With AccioPlus it becomes a jump instead. Returns true only when a jump
    /// or a new dash starts.
    /// </summary>
    public bool Dash()
    {
        if (!controller.isGrounded)
        {
            return false;
        }
        if (CheckIsHitted())
        {
            return false;
        }
        if (AccioPlus)
        {
            Saltar();
            return true;
        }
        else
        {
            // A dash already in progress is not restarted. Starting one clears the combo, the
            // defence, the counter state and the hit flag, and restores turnSpeed.
            if (!isDashing)
            {
                EndHitRecovering();
                CancelaEfecteImpacteIVisuals();
                mySelf.FloodEsenceMedieler().ActivarEvent(TipusEventMedieler.Dash);

                turnSpeed = originalTurnSpeed;
                estatMoviment = EnumEstatMoviment.Saltar;
                anim.SetInteger("ComboLluita", 0);
                encadenarCombo = false;
                firstComboAttack = true;
                defensar = 0;
                anim.SetInteger("EstaDefensant", defensar);
                anim.SetInteger("ContraAtac", 0);
                anim.SetBool("Dash", true);
                isDashing = true;
                UltimCombo();


                return true;
            }
        }
        return false;
    }

    public bool IsDashing()
    {
        return isDashing;
    }

    /// <summary>
    /// Toggles between the two views; each side fires its FloodEsence event, sound, time effect and
    /// camera effect.
    /// </summary>
    public void CanviarVisioFloodies()
    {
        if (visioFloodies == true)
        {
            ActivarVisioNormal();
        }
        else
        {
            ActivarVisioFloodies();
        }
    }

    public bool IsInFloodiesView()
    {
        return visioFloodies;
    }

    public void ActivarVisioNormal()
    {
        mySelf.FloodEsenceMedieler().ActivarEvent(TipusEventMedieler.MeidepolysView);
        mySelf.dissolveHit.SpeedUpTime();
        visioFloodies = false;
        soMedieler.SortirFloodiesView();
        camEffect.TurnOffFloodiesViewEffect();
    }

    public void ActivarVisioFloodies()
    {
        mySelf.FloodEsenceMedieler().ActivarEvent(TipusEventMedieler.FloodiesView);
        visioFloodies = true;
        soMedieler.EnterFloodiesView();
        mySelf.dissolveHit.SlowDownTime();
        camEffect.TurnOnFloodiesViewEffect();
        
    }

    

    private void RagDoll()
    {
        Input.GetKey(KeyCode.K);
    }

    /// <summary>
    /// The ragdoll death pose is enabled when killing is set or the argument is positive.
    /// </summary>
    public void IsDead(int i)
    {
        if (killing || i > 0)
        {
            ragDoll.EnableRagdollDead();

        }
    }

    /// <summary>
    /// A throw needs ground, the modifier held, an equipped weapon and no secondary weapon;
    /// otherwise nothing happens.
    /// </summary>
    public void LlençarArma()
    {
        if (inTheAir)
        {
            return;
        }

        if (!AccioPlus)
        {
            return;
        }
        if (!pui.ArmaEquipadaActualment().EstaEquipada())
        {
            return;
        }
        if (!pui.ExisteixArmaSecundaria())
        {
            CancelaEfecteImpacteIVisuals();
            pui.ArmaEquipadaActualment().ActivarArma(true);
            anim.SetBool("LlençarObjecte", true);
            turnSpeed = originalTurnSpeed;
            anim.SetBool("PosicioAtac", true);
            // The stance is forced on, and the EstilLluita parameter receives posLluita, which is
            // 1 here.
            posLluita = 1;
            anim.SetInteger("EstilLluita", posLluita);
            UltimCombo();
            // After the throw starts, the hand colliders are enabled and the fighting style is
            // reset to fists.
            ActivarPunysArmes(true);
        }
        
    }

    private void StopThrowThings()
    {
        anim.SetBool("LlençarObjecte", false);
    }

    private void RecoverFromRagdoll()
    {
    }


    /// <summary>
    /// Escape only leaves build mode; nothing else reads it here.
    /// </summary>
    private void Sortir()
    {
        if (Input.GetKey(KeyCode.Escape))
        {
            if (isBuilding)
            {
                isBuilding = false;
            }
        }
    }

    public Animator GetAnimatorPlayer()
    {
        return anim;
    }

    public Transform GetPosition()
    {
        return transform;
    }

    /// <summary>
    /// Classifies where the enemy stands relative to this character's forward direction and returns
    /// a code from 1 to 4, scaled when no floodies are left.
    /// </summary>
    public int GetDireccioHit(EsserViuController enemy, bool die)
    {
        int damageType;
        // Signed angle about the up axis from the direction to the enemy to this character's
        // forward: an enemy straight ahead gives about 0, and one directly behind gives about
        // ±180.
        float ang = Vector3.SignedAngle(enemy.GetRagdollController().transform.position - ragDoll.transform.position, ragDoll.transform.forward, Vector3.up);

        if (ang > -135 & ang < -45)
        {
            // (-135, -45) gives 3, beyond ±135 gives 2, and (45, 135) gives 1.
            damageType = 3;
        }
        else if (ang > 135 | ang < -135)
        {
            damageType = 2;
        }
        else if (ang > 45 & ang < 135)
        {
            damageType = 1;
        }
        else
        {
            // Everything else, including the front sector and the exact boundaries ±45 and ±135,
            // gives 4.
            damageType = 4;
        }

        AtributsStruct forçaEnemic = enemy.AtributController().ObtenirHabilitats(TipusGrupSkill.Fisica, TipusAtributsEsserViu.força);
        AtributsStruct resistenciaPropia = mySelf.AtributController().ObtenirHabilitats(TipusGrupSkill.Fisica, TipusAtributsEsserViu.resistencia);

        //Si ja esta sense floodies ha de fer l'animacio normal de patacada asegut
        if (mySelf.GetFloodies().GetCurrentFloodies() <= 0)
        {
            // With no floodies left, the code is multiplied by 100 when enemy strength divided by
            // own resistance, rounded up, exceeds 4. For example, 9 / 2 = 4.5 rounds to 5, so code
            // 2 becomes 200. Otherwise the code is unchanged.
            double d;
            double c = Math.Ceiling((double)forçaEnemic.ValorFinal / resistenciaPropia.ValorFinal);
            Debug.Log("Resultat de la divisio: " + c);
            if (c > 4)
            {
                d = 100;
            }
            else
            {
                d = 1;
            }
            damageType = (int) (damageType * d);
        }

        return damageType;
    }
}
