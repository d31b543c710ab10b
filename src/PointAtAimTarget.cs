/*
 * Each frame turns the object to face AimTarget, and does nothing while no target is set.
 */
using UnityEngine;

public class PointAtAimTarget : MonoBehaviour
{
    [Tooltip("This object represents the aim target.  We always point toeards this")]
    public Transform AimTarget;

    void Update()
    {
        if (AimTarget == null) return;

        Vector3 dir = AimTarget.position - transform.position;
        // Only turns when the target is more than 0.1 units away, so a near-zero direction never
        // reaches LookRotation.
        if (dir.sqrMagnitude > 0.01f)   // any direction?
            transform.rotation = Quaternion.LookRotation(dir);
    }
}
