/*
 * Drives a charged ultimate attack's effects. Repeated CarregarAttackDefinitiu calls fill a
 * counter that raises the charge level to 10, 20 and 30, and each step starts matching particles,
 * camera shake and, at 30, sound and a force charge. AtacarUltimateAttack hands the reached level
 * to the player's animator, plays the release effects and then resets all charge state.
 */
using UnityEngine;

public class UltimateAttack : MonoBehaviour
{
    
    public ParticleSystem chargingPowerUp;

    public CustomFX ChargeLvl1;

    public CustomFX ChargeLvl2;

    public CustomFX ChargeLvl3;

    private SoGeneric electricChargelvl3;

    public ParticleSystem TransitionLvl1;

    public ParticleSystem TransitionLvl2;

    public ParticleSystem TransitionLvl3;

    public ParticleSystem jumpSmoke;

    public ParticleSystem breakGroundRight;

    public ParticleSystem breakGroundLeft;

    public ParticleSystem smashGround; 

    public pushElements impulsLvl3;

    private EsserViuController myself;

    /// <summary>
    /// Sub-counter within the current level; it goes back to 0 on each level step.
    /// </summary>
    public int currentChargingLevel = 0;

    /// <summary>
    /// Keeps the last level reached, because ResetLevels does not clear it.
    /// </summary>
    public int lastChargingLevel = 0;

    public int chargingLevel = 0;

    public int chargingLimitLevel = 50;
    
    public int performUltimateAttack = 0;

    public bool ActivarAtacDefinitiu = false;

    public CameraShake cShake;
    
    private void Awake()
    {
        // Needs an EsserViuController on this object or a parent; cShake and the animator calls
        // depend on it.
        myself = GetComponentInParent<EsserViuController>();
        
        cShake = this.myself.GetMedielerController().ShakeCamera;

        electricChargelvl3 = ChargeLvl3.GetComponent<SoGeneric>();
    }
    
    public void ChargeLevel(int level)
    {
        // Each tier replays the effects of the lower tiers and adds its own, with the second shake
        // argument growing 0.2, 0.4, 0.6. From CarregarAttackDefinitiu only 10, 20 and 30 occur.
        switch (level)
        {
            case 10:
                cShake.ShakingCamera(0.15f, 0.2f);
                this.TransitionLvl1.Play();
                this.ChargeLvl1.StartFX();
                break;
            case 20:
                cShake.ShakingCamera(0.15f, 0.4f);
                this.TransitionLvl1.Play();
                this.TransitionLvl2.Play();
                this.ChargeLvl1.StartFX();
                this.ChargeLvl2.StartFX();
                break;
            case 30:
                cShake.ShakingCamera(0.15f, 0.6f);
                this.TransitionLvl1.Play();
                this.TransitionLvl2.Play();
                this.TransitionLvl3.Play();
                this.ChargeLvl1.StartFX();
                this.ChargeLvl2.StartFX();
                this.ChargeLvl3.StartFX();
                
                this.electricChargelvl3.ReprodueixSo();
                
                this.impulsLvl3.ChargeForce();
                break;
            default:
                this.ChargeLvl1.StartFX();
                break;
        }
    }

    public void ChargingUltimateAttack()
    {
        this.chargingPowerUp.Play();
        // The hands' emitter follows its source while the attack charges, until EndCharging.
        this.performUltimateAttack = this.chargingLevel;
    }

    public void SmashGround()
    {
        this.smashGround.Play();
    }
    
    public void EndCharging()
    {
        this.chargingPowerUp.Stop();
        this.ChargeLvl1.StopFX();
        this.ChargeLvl2.StopFX();
        this.ChargeLvl3.StopFX();
        
        this.electricChargelvl3.ParaSo();
        
        ResetLevels();
    }

    public void ResetLevels()
    {
        this.performUltimateAttack = 0;
        this.currentChargingLevel = 0;
        this.chargingLevel = 0;
    }

    public void CarregarAttackDefinitiu(int sumalevel = 1)
    {
        // Level 30 is the cap, so further calls are ignored until a reset.
        if (this.chargingLevel >= 30)
        {
            return;
        }
        
        this.currentChargingLevel += sumalevel;

        // With the default step of 1 and a limit of 50, the 51st call gives 51 > 50 and raises the
        // level. The overshoot is discarded, not carried over.
        if (this.currentChargingLevel > chargingLimitLevel)
        {
            this.currentChargingLevel = 0;
            this.chargingLevel += 10;
            this.lastChargingLevel = this.chargingLevel;
            this.ChargeLevel(this.chargingLevel);
        }
    }
    
    public void EfectuarAttackDefinitiu()
    {
        // Level 20 adds jump smoke, and level 30 also cracks the ground on both sides.
        if (this.chargingLevel > 10)
        {
            this.jumpSmoke.Play();

            if (this.chargingLevel > 20)
            {
                this.breakGroundRight.Play();
                this.breakGroundLeft.Play();
            }
        }

        this.EndCharging();
    }

    public void AtacarUltimateAttack()
    {
        this.myself.GetMedielerController().CalcularForçaAtacDefinitiu();
        
        // These run before EfectuarAttackDefinitiu, because its EndCharging sets chargingLevel
        // back to 0.
        this.myself.GetMedielerController().GetAnimatorPlayer().SetBool("EfectuarUltimateAtac",true);
        this.myself.GetMedielerController().GetAnimatorPlayer().SetInteger("UltimateAttack",this.chargingLevel);
        
        this.ActivarAtacDefinitiu = true;

        this.EfectuarAttackDefinitiu();
    }
}
