/*
 * Sets the esUnMembreTallat flag, runs the base setup plus three ragDoll calls, and destroys the
 * whole game object five seconds after Awake; Sangrar plays the hemorragia particles.
 */
using UnityEngine;
using System.Collections;

public class MedielerControllerDesmembrat : MedielerController
{
    public ParticleSystem hemorragia;

    void Awake()
    {
        esUnMembreTallat = true;
        InicialitzarVariables();
        StartCoroutine(EliminarRagdoll());
    }

    IEnumerator EliminarRagdoll()
    {
        // WaitForSeconds counts scaled time, so a Time.timeScale of 0 holds back the destroy.
        yield return new WaitForSeconds(5);
        Destroy(this.gameObject);
    }
    protected override void InicialitzarVariables()
    {
        base.InicialitzarVariables();
        ragDoll.AssignarRigidBodies();
        ragDoll.DesactivarAutomaticFlowBone();
        ragDoll.EnableRagdollDead();
    }
    public void Sangrar()
    {
        hemorragia.Play();
    }
    // Update is called once per frame
    void Update()
    {

    }

    void FixedUpdate()
    {


    }
}
