using UnityEngine;

/// <summary>
/// The game's options menu; while it holds the game paused, the fighters take no input.
/// </summary>
public class GameOptions : MonoBehaviour
{
    public bool pausat;

    public bool EstaPausat()
    {
        return pausat;
    }
}
