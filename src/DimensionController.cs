/*
 * Holds the list of objects that belong to each dimension, and works with its two listener
 * components to show the right ones. Awake initialises both listeners, which read this component's
 * list, and then starts the mediepolys view. CanviarDimensioObjecte switches every entry at once,
 * taking true for the floodies view and false for mediepolys.
 */
using UnityEngine;

[RequireComponent(typeof(MediepolysGameEventListener))]
[RequireComponent(typeof(FloodiesGameEventListener))]

public class DimensionController : MonoBehaviour
{
    public bool isSkinedMesh;
    public DimensioObjecte[] dimensioObj;
    MediepolysGameEventListener mDimension;
    FloodiesGameEventListener fDimension;

    private void Awake()
    {
        mDimension = GetComponent<MediepolysGameEventListener>();
        fDimension = GetComponent<FloodiesGameEventListener>();
        mDimension.Inicialitzar();
        fDimension.Inicialitzar();
        mDimension.ActivarVisio();
    }
    public void CanviarDimensioObjecte(bool floodiesView)
    {
        for (int i = 0; i < dimensioObj.Length; i++)
        {
            // An entry marked for both views follows floodiesView. An entry marked only for
            // mediepolys is shown when floodiesView is false.
            if (dimensioObj[i].mediepolysView)
            {
                //Si el ojbecte visualitza floodies
                if (dimensioObj[i].floodiesView && dimensioObj[i].obj != null)
                {
                    dimensioObj[i].obj.SetActive(floodiesView);
                }
                //Si el objecte visualitza mediepolys
                else if (dimensioObj[i].obj != null)
                {
                    dimensioObj[i].obj.SetActive(!floodiesView);
                }
            }
            //Si el objecte NOMÈS visualitza floodies
            else if (dimensioObj[i].floodiesView)
            {
                // Entries marked for neither view are left as they are, and a null obj is skipped
                // in every branch.
                if (dimensioObj[i].obj != null)
                {
                    dimensioObj[i].obj.SetActive(floodiesView);
                }
            }
        }
    }
}
