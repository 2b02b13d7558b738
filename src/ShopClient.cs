using UnityEngine;

/// <summary>
/// The shop whose area this reach stands in; what is bought there makes that shop restock.
/// </summary>
public class ShopClient : MonoBehaviour
{
    public Botiga shop;

    private void OnTriggerEnter(Collider col)
    {
        Botiga botiga = col.GetComponent<Botiga>();
        if (botiga != null)
        {
            shop = botiga;
        }
    }

    private void OnTriggerExit(Collider col)
    {
        if (shop != null && col.GetComponent<Botiga>() == shop)
        {
            shop = null;
        }
    }
}
