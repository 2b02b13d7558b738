/*
 * Runs the base attribute setup, then caches Armadura and sets the object type.
 */
using UnityEngine;


public class AtributControllerArmadura : AtributController
{
    public Armadura armadura;
    public override void Awake()
    {
        base.Awake();
        armadura = GetComponent<Armadura>();
        tObjecte = TipusObjecte.Armadura;
    }
}
