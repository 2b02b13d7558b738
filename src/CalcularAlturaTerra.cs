/*
 * On start, casts a ray straight down up to 20 units against the terra layers and passes the
 * ground's height to the attached visual effect as alturaTerra.
 */
using UnityEngine;
using UnityEngine.VFX;

public class CalcularAlturaTerra : MonoBehaviour
{
    VisualEffect desangrat;
    public LayerMask terra;


    // Start is called before the first frame update
    void Start()
    {
        desangrat = GetComponent<VisualEffect>();
        RaycastHit raycast;
        Physics.Raycast(transform.position, Vector3.down, out raycast, 20, terra);

        desangrat.SetFloat("alturaTerra", transform.position.y - raycast.distance);
    }
}
