/*
 * Runs the base attribute setup, caches the Armadura component and sets the object type.
 */
using UnityEngine;

public class AtributControllerObjecte:AtributController
{
    public Armadura armadura;
    public override void Awake()
    {
        base.Awake();
        armadura = GetComponent<Armadura>();
        tObjecte = TipusObjecte.Armadura;
    }
}
