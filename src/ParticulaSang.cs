/*
 * Holds a position, a size and a rotation, with no behaviour.
 */
using UnityEngine;

 public class ParticulaSang 
    {
        public Vector3 position;
        public float size;
        public Vector3 rotation;
}
