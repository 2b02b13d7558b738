using UnityEngine;

public class ShopClient : MonoBehaviour
{
    public Botiga shop;
}
