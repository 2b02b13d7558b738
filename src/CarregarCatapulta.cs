/*
 * Snaps this object onto a catapult anchor by parenting it there with matching position and
 * rotation; Llença detaches it again.
 */
using UnityEngine;

public class CarregarCatapulta : MonoBehaviour
{
    public void Carregar(Transform carregarCatapulta)
    {
        transform.parent = carregarCatapulta;
        transform.position = carregarCatapulta.position;
        transform.rotation = carregarCatapulta.rotation;
    }
    public void Llença()
    {
        transform.parent = null;
    }
}
