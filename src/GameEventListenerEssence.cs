/*
 * Answers its event by asking the FloodPowerCristal on the same object to activate its power, in
 * place of invoking Response.
 */
using UnityEngine;

public class GameEventListenerEssence : GameEventListener
{
    FloodPowerCristal fpc;
    private void Awake()
    {
        fpc = GetComponent<FloodPowerCristal>();
    }
    public override void OnEventRaised()
    {
        fpc.ActivarFloodiesPower();
    }
}
