/*
 * On Awake, joins this link's CharacterJoint to the parent's Rigidbody, except on the link marked
 * birthChain.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class ConnectaCadena : MonoBehaviour
{
    CharacterJoint cj;

    public bool birthChain;
    void Awake()
    {
        if (!birthChain)
        {
            cj = GetComponent<CharacterJoint>();
            cj.connectedBody = transform.parent.GetComponent<Rigidbody>();
        }
    }
}
