/*
 * Marks a golem mesh with its element, so GolemController can show only the matching one.
 */
using UnityEngine;

public class TipusGolem : MonoBehaviour
{
    public ElementGolem Element;
}
