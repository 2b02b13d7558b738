/*
 * On Awake, initialises the base collision state, then caches the weapon's ImpacteArma into the
 * inherited impacte field, along with its parent AtMaterialItems and its EquiparArma.
 */
using UnityEngine;

[RequireComponent(typeof(ImpacteArma))]
public class DetectaCollisioWeapon : DetectarCollisions
{
    private AtMaterialItems atrItem;
    private EquiparArma equipat;

    private void Awake()
    {
        InicialitzaColisions();
        impacte = GetComponent<ImpacteArma>();    
        atrItem = GetComponentInParent<AtMaterialItems>();
        equipat = GetComponent<EquiparArma>();
    }

    private void OnCollisionEnter(Collision col)
    {
    }

    private void OnTriggerEnter(Collider col)
    {
    }



}
