using UnityEngine;

public class CamEffectsFloodiesView : MonoBehaviour
{
    public void TurnOffFloodiesViewEffect() { }
    public void TurnOnFloodiesViewEffect() { }
}
