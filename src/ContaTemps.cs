/*
 * ContaSegons runs its counting loop only while countdown is true, then clears countdown so later
 * calls skip the loop; every call returns true.
 */
using UnityEngine;

public class ContaTemps
{
    private float time;
    private int waitTime;
    public bool countdown = true;
    public bool ContaSegons(int waitSec)
    {
        if (countdown)
        {
            time = 0;
            do
            {
                time += Time.deltaTime;
                waitTime = (int)(time % waitSec);
            }
            while (time < waitTime);
            countdown = false;
        }
        return true;
    }

}
