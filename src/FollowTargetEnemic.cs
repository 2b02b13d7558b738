using UnityEngine;

public class FollowTargetEnemic : MonoBehaviour
{
    public void InitializeTarget(EsserViuController target) { }
}
