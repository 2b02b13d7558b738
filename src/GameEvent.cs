using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu] //Crear un asset a la finestra unity
public class GameEvent : ScriptableObject
{
    //Hi ha 2 formes de cridar a l'event.raised
    //1. amb el invoke a la fucnio OnEventRaised
    //2. amb la llista de tots els que l'escolten
    private readonly List<GameEventListener> eventListeners = new List<GameEventListener>();

    public void Raised()
    {
        // Walks backwards so a listener that unregisters itself during its call doesn't make the
        // loop skip another; the last registered runs first.
        for (int i = eventListeners.Count - 1; i >= 0; i--)
        {
            eventListeners[i].OnEventRaised();
        }
    }

    public void RegisterListener(GameEventListener listener)
    {
        if(!eventListeners.Contains(listener))
        {
            eventListeners.Add(listener);
        }
    }
    public void UnregisterListener(GameEventListener listener)
    {
        if (eventListeners.Contains(listener))
        {
            eventListeners.Remove(listener);
        }
    }
}
