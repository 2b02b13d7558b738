using UnityEngine;

/// <summary>
/// Script que gestiona la destrucció d'un gameobject des que s'activa fins que arriba al finaltemps de vida
/// </summary>
public class CountDown : MonoBehaviour
{
    private TextMesh text;
    public Transform posCamera;

    private RagdollController rag;

    /// <summary>
    /// Overwrites any timeLeft set in the inspector with 5 seconds.
    /// </summary>
    private void Awake()
    {
        rag = GetComponentInParent<RagdollController>();
        timeLeft = 5f;
    }

    public float timeLeft = 5f;

    public CountDown(float time)
    {
        timeLeft = time;
    }

    /// <summary>
    /// Counts down only while IsDead is true. Destroy then targets the whole ragdoll root, not just
    /// this object.
    /// </summary>
    public void Update()
    {
        if(rag.IsDead)
        {
            timeLeft -= Time.deltaTime;
            if (timeLeft < 0)
            {
                Destroy(rag.gameObject);
            }
        }
    }

}
