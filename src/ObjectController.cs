/*
 * Component whose Start and Update bodies are empty.
 */
using UnityEngine;

public class ObjectController : MonoBehaviour
{
    void Start()
    {
    
    }

    void Update()
    {
        
    }

}
