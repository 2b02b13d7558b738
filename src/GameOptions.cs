using UnityEngine;

public class GameOptions : MonoBehaviour
{
    public bool EstaPausat() { return false; }
}
