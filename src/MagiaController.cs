using UnityEngine;
using UnityEngine.VFX;

/// <summary>
/// A being's magic: lights the magic in its hands and, on the attack animations' events, casts
/// its current element with its magic strength. Air charges the area spell on one event and
/// releases it on the next; the other elements roll a ball forward.
/// </summary>
public class MagiaController : MonoBehaviour
{
    public EnumTipusMagia currentMagia;
    /// <summary>Magic strength: the area blast hits with forçaMagia × 50, a ball with forçaMagia × its forceRatio.</summary>
    public float forçaMagia = 1f;
    /// <summary>Magic attacks under way; while above 0 a plain attack puts the magic away first.</summary>
    public float atacMagic;
    /// <summary>
    /// Flipped and added to atacMagic when a charge starts (-1 to 1) and again when it ends (1 to
    /// -1), so a whole charge leaves atacMagic as it found it.
    /// </summary>
    public float alterarMagia = -1f;

    public VisualEffect[] magiesMans;
    public GameObject bolaMagica;
    public Transform sortidaBola;

    private AtacArea atacArea;
    private bool carregant;

    private void Awake()
    {
        atacArea = GetComponent<AtacArea>();
    }

    public EsserViuController EsserViu()
    {
        return GetComponent<EsserViuController>();
    }

    public void ActivarMagiesMans(bool activar)
    {
        foreach (VisualEffect magia in magiesMans)
        {
            if (activar)
            {
                magia.Play();
            }
            else
            {
                magia.Stop();
            }
        }
    }

    public void AlterarAtacMagic(float alterar)
    {
        atacMagic += alterar;
    }

    public void EfectuarAtacMagic()
    {
        if (currentMagia != EnumTipusMagia.Aire)
        {
            DispararBola();
        }
        else if (carregant)
        {
            AlliberarArea();
        }
        else
        {
            carregant = true;
            alterarMagia *= -1;
            AlterarAtacMagic(alterarMagia);
            atacArea.CalcularRadi();
        }
    }

    /// <summary>
    /// Releases a charge under way (the area spell has no other way to end it) and puts the hands'
    /// magic out.
    /// </summary>
    public void StopMagia()
    {
        if (carregant)
        {
            AlliberarArea();
        }
        ActivarMagiesMans(false);
    }

    /// <summary>
    /// A charge that reached its maximum has already flipped alterarMagia back; one released
    /// earlier is stopped before it can, so it is flipped here.
    /// </summary>
    private void AlliberarArea()
    {
        carregant = false;
        atacArea.Explotar();
        if (alterarMagia > 0)
        {
            alterarMagia *= -1;
            AlterarAtacMagic(alterarMagia);
        }
    }

    /// <summary>
    /// The ball starts at the hand, facing and rolling the way the caster faces at the ball's
    /// speed, and slows down by itself.
    /// </summary>
    private void DispararBola()
    {
        BolaMagica bola = Instantiate(bolaMagica, sortidaBola.position, transform.rotation).GetComponentInChildren<BolaMagica>();
        bola.SetMagiaController(this);
        bola.GetComponent<Rigidbody>().velocity = transform.forward * bola.speed;
        bola.SetOrientacio(transform.eulerAngles.y);
        bola.ReduirVelocitat();
    }

    /// <summary>
    /// A ball's contact: another living being's body part is struck by the ball's motion, with
    /// forçaMagia × the ball's forceRatio as its damage. Anything else, a part without a body, the
    /// caster or a dead being, is passed through.
    /// </summary>
    public void CalculaColisio(Collider other, ImpacteArma impa, Rigidbody rb, Transform trans)
    {
        EsserViuController impactat = other.GetComponentInParent<EsserViuController>();
        Rigidbody rbImpactat = other.attachedRigidbody;
        if (impactat == null || rbImpactat == null || impactat == EsserViu() || impactat.GetRagdollController().IsDead)
        {
            return;
        }
        impa.TargetHitted(rbImpactat, rb.velocity, rb.angularVelocity, forçaMagia * trans.GetComponent<BolaMagica>().forceRatio, true);
    }
}
