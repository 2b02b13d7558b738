using UnityEngine;

/// <summary>
/// Puts every trap under this object back in its starting pose once trampesReiniciades is
/// cleared, as SortirArena does when a fighter leaves the arena.
/// </summary>
public class ReiniciarTrampes : MonoBehaviour
{
    public bool trampesReiniciades = true;
    TrampesController[] trampes;

    void Start()
    {
        trampes = GetComponentsInChildren<TrampesController>(true);
    }

    void Update()
    {
        if (!trampesReiniciades)
        {
            foreach (TrampesController t in trampes)
            {
                t.ResetTrampa();
            }
            trampesReiniciades = true;
        }
    }
}
