/*
 * Collects lock-on targets from a trigger volume. An entering collider on a targetLayer layer is
 * added through AssignarTarget when its parent EsserViuController is not marked myself, is alive
 * and is unlisted. It must also lie within half of fov.viewAngle and have no fov.obstacleMask hit
 * in between. Leaving the trigger removes it. NextTarget advances through the list and moves both
 * the spawned marker and the camera target group to the current entry.
 */
using UnityEngine;

public class TargetEnemies : MonoBehaviour
{
    private MedielerList<EsserViuController> EnemiesTarget;
    private EsserViuController myself;

    public GameObject targetInstance;
    protected FollowTargetEnemic targetObject;

    public FieldOfView fov;

    public LayerMask targetLayer;
    void Awake()
    {
        myself = GetComponentInParent<EsserViuController>();
        EnemiesTarget = new MedielerList<EsserViuController>();

        // The marker is a fresh instance of targetInstance, hidden until the first target is
        // added.
        targetObject = Instantiate(targetInstance).GetComponentInChildren<FollowTargetEnemic>();
        targetObject.gameObject.SetActive(false);
    }

    public void NetejarTargetLlista(EsserViuController evc)
    {
        if (EnemiesTarget.Count > 0)
        {
            if (EnemiesTarget.Contains(evc))
            {
                EnemiesTarget.Remove(evc);
                // The index is recomputed after every removal here, even when the list becomes
                // empty; EliminarTarget skips this on an empty list.
                EnemiesTarget.CalculaIndex();
            }
        }
    }

    public void NextTarget()
    {
        // Returning on an empty list means Current is never read here without an entry.
        if (EnemiesTarget.Count == 0)
        {
            return;
        }
        EnemiesTarget.MoveNext();
        // Moves the marker and the camera target group onto whichever enemy is current after
        // advancing.
        targetObject.InitializeTarget(EnemiesTarget.Current());
        myself.GetCineController().AssignarTargetGroup(EnemiesTarget.Current().gameObject.transform);
    }

    public void ClearTargets()
    {
        EnemiesTarget.Clear();
    }

    public EsserViuController CurrentTarget()
    {
        return EnemiesTarget.Current();
    }

    public int NumberOfTargets()
    {
        return EnemiesTarget.Count;
    }

    public void AssignarTarget(EsserViuController med)
    {
        if (!med.GetRagdollController().IsDead)
        {
            if ((!EnemiesTarget.Contains(med)) && (med != myself))
            {
                EnemiesTarget.Add(med);
                EnemiesTarget.MoveNext();

                // Only the first target turns on and places the marker; later additions leave it
                // where it is.
                if (EnemiesTarget.Count == 1)
                {
                    targetObject.gameObject.SetActive(true);
                    targetObject.InitializeTarget(EnemiesTarget.Current());
                }
            }
        }
    }

    public void EliminarTarget(EsserViuController med)
    {
        if (EnemiesTarget.Contains(med))
        {
            EnemiesTarget.Remove(med);
            if (EnemiesTarget.Count > 0)
            {
                EnemiesTarget.CalculaIndex();
            }
        }
    }

    void OnTriggerEnter(Collider col)
    {
        // << binds tighter than &, so this tests the bit for the collider's layer: layer 9 checks
        // 512 in the mask.
        if ((targetLayer.value & 1 << col.gameObject.layer) > 0)
        {
            EsserViuController EnemyTarget = col.gameObject.GetComponentInParent<EsserViuController>();
            if (EnemyTarget == null)
            {
                return;
            }
            if (EnemyTarget.tMonstre != TipusMonstre.myself)
            {
                if (!EnemyTarget.GetRagdollController().IsDead)
                {
                    if (!EnemiesTarget.Contains(EnemyTarget))
                    {
                        Transform target = EnemyTarget.gameObject.transform;
                        Vector3 dirToTarget = (target.position - transform.position).normalized;
                        // A viewAngle of 90 accepts enemies within 45 degrees of this object's
                        // forward.
                        if (Vector3.Angle(transform.forward, dirToTarget) < fov.viewAngle / 2)
                        {
                            float dstToTarget = Vector3.Distance(transform.position, target.position);

                            // Any obstacle between here and the enemy's root position blocks the
                            // lock-on.
                            if (!Physics.Raycast(transform.position, dirToTarget, dstToTarget, fov.obstacleMask))
                            {
                                AssignarTarget(EnemyTarget);
                            }
                        }
                    }
                }
            }
        }
    }

    void OnTriggerExit(Collider col)
    {
        if ((targetLayer.value & 1 << col.gameObject.layer) > 0)
        {
            EsserViuController EnemyTarget = col.gameObject.GetComponentInParent<EsserViuController>();
            if (EnemiesTarget.Count > 0)
            {
                if (EnemiesTarget.Contains(EnemyTarget))
                {
                    EliminarTarget(EnemyTarget);
                }
            }
        }
    }
}
