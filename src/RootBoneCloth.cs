/*
 * Moves a clothing piece onto a bone and back. Awake keeps the original parent, VestirRoba snaps
 * the piece to rootBoneClothing and parents it there, and resetParent returns it to the kept
 * parent. Both do nothing until a bone is set, in the inspector or through SetClothAttachToBone.
 */
using UnityEngine;

public class RootBoneCloth : MonoBehaviour
{

    public Transform rootBoneClothing;

    private Transform parentPosition;

    public TipusPartCos tPartCos;

    void Awake() 
    {
        parentPosition = this.transform.parent;
    }

    public void SetClothAttachToBone(Transform boneAttach)
    {
        rootBoneClothing = boneAttach;
    }

    public void VestirRoba()
    {
        if (rootBoneClothing != null)
        {
            this.transform.position = rootBoneClothing.position;
            this.transform.rotation = rootBoneClothing.rotation;
            this.transform.SetParent(rootBoneClothing);
        }
    }

    public void resetParent()
    {
        if (rootBoneClothing != null)
        {
            this.transform.position = parentPosition.position;
            this.transform.rotation = parentPosition.rotation;
            this.transform.SetParent(parentPosition);
        }
    }
}
