/*
 * Asset giving an object's starting durability and its percentage damage resistance.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "ObjectAttributes", menuName = "Spreading/Object attribute")]
public class ObjectAttributes : ScriptableObject
{
    [SerializeField] public float durabilityOriginal = 100;
    [SerializeField] public float resistance = 15;
}
