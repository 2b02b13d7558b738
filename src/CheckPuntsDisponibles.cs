/*
 * Hides every Button on or below this GameObject once its Text reads exactly "0". Other values
 * never show them again.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheckPuntsDisponibles : MonoBehaviour
{
    public void OnTextChange()
    {
        if (GetComponent<Text>().text == "0")
        {
            Button[] btns = GetComponentsInChildren<Button>();
            foreach (Button b in btns)
            {
                b.gameObject.SetActive(false);
            }
        }
    }

}
