using UnityEngine;
using UnityEngine.Events;

public class GameEventListener : MonoBehaviour
{
    [Tooltip("Registrar l'event")]
    public GameEvent Event;
    [Tooltip("Resposta que invoca després de fer un raised de l'event")]
    public UnityEvent Response;

    private void OnEnable()
    {
        // Event must be assigned before enabling; only enabled listeners receive raises.
        Event.RegisterListener(this); //On s'encén, regcistre a l'event
    }

    private void OnDisable()
    {
        Event.UnregisterListener(this); //Al deshabilitar-se, unregister a l'event
    }


    //En fer un event.raised, aquesta funció es crida, per tant s'invoca la resposta que hem trigat
    public virtual void OnEventRaised()
    {
        // The subclasses shown override this without calling base, so their Response never runs.
        Response.Invoke();
    }
}
