/*
 * Sets a golem's look from its element and can break it into loose physics parts. Awake runs the
 * base setup and caches child components. It then shows only the child meshes whose TipusGolem
 * matches tipus and gives every child skinned mesh the material listed for that element.
 * SetTipusGolem only stores the element, so PintarTipusGolem must run again for it to show.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class GolemController : MedielerEnemicController
{
	public List<MaterialGolem> MaterialsDelsGolems;

	Transform[] GolemTransform;
	MeshCollider[] GolemMeshes;
	Rigidbody[] GolemRigidbody;
	TipusGolem[] GolemTipusGolem;
	public ElementGolem tipus;

	Animator animator;

	protected override void Awake()
	{
		base.Awake();
		animator = GetComponent<Animator>();
		GolemTipusGolem = GetComponentsInChildren<TipusGolem>();
		GolemRigidbody = gameObject.GetComponentsInChildren<Rigidbody>();
		GolemMeshes = gameObject.GetComponentsInChildren<MeshCollider>();
		// This array includes the golem's own transform. The tag test in DetatchAllParents picks
		// out the bones.
		GolemTransform = gameObject.GetComponentsInChildren<Transform>();
		PintarTipusGolem();
	}

	public void PintarTipusGolem()
	{
		SetGolemType();
		AssignarMaterial();
	}
	public void SetTipusGolem(ElementGolem e)
	{
		tipus = e;
	}

	public void DetatchAllParents()
	{
		// The animator is turned off first so it no longer drives the bones once they become
		// dynamic.
		animator.enabled = false;

		foreach (Rigidbody bone in GolemRigidbody)
		{
			bone.isKinematic = false;
		}
		foreach (MeshCollider m in GolemMeshes)
		{
			m.isTrigger = false;
		}
		foreach (Transform t in GolemTransform)
		{
			if (t.gameObject.tag == "BoneGolem")
			{
				t.parent = null;
			}
		}		
	}
	void SetGolemType()
	{
		foreach (TipusGolem tG in GolemTipusGolem)
		{
			if (tG.Element != tipus)
			{
				tG.GetComponent<SkinnedMeshRenderer>().enabled = false;
			}
			else
			{
				tG.GetComponent<SkinnedMeshRenderer>().enabled = true;
			}
		}
	}
    void AssignarMaterial()
    {
		// If no entry matches tipus, this fresh MaterialGolem is used, and every renderer gets its
		// default GolemMat.
		MaterialGolem materialGolem = new MaterialGolem();

		foreach (MaterialGolem mg in MaterialsDelsGolems)
		{
			if(mg.tipus == tipus)
			{
				materialGolem = mg;
				break;
			}
		}
		foreach (SkinnedMeshRenderer skm in gameObject.GetComponentsInChildren<SkinnedMeshRenderer>())
		{
			skm.material = materialGolem.GolemMat;
		}
	}
}
