/*
 * Tracks a temporary target supplied by TargetSelectController. While the target is within range,
 * it takes over the parent pathfinding destination and turns this object to face the target. Out
 * of range, it restores the local rotation saved in Awake.
 */
using UnityEngine;

namespace Dalvavex
{
    public class RangeController : MonoBehaviour
    {
        #region settable
        public float range = 3;
        #endregion

        #region variables
        private Pathfinding.AIDestinationSetter destinationSetter;
        private Transform tempTarget;
        private Quaternion baseRotation;
        #endregion

        #region getters and setters
        public Transform TempTarget
        {
            set
            {
                tempTarget = value;
            }
        }
        #endregion

        #region monobehaviour
        private void Awake()
        {
            // Saved before any aiming so the resting pose can be restored after the target leaves
            // range.
            baseRotation = transform.localRotation;

            destinationSetter = GetComponentInParent<Pathfinding.AIDestinationSetter>();
        }

        private void Update()
        {
            CheckRange();
        }
        #endregion

        #region methods
        private void CheckRange()
        {
            if (tempTarget == null)
            {
                return;
            }
            else if ((tempTarget.position - transform.position).magnitude < range)
            {
                // Pointing the destination at this object's own transform makes its own position
                // the goal instead of the target. WeaponController's range check then measures a
                // distance of 0.
                destinationSetter.target = transform;
                transform.up = tempTarget.position - transform.position;
            }
            else
            {
                // Leaving range only resets the rotation; the destination stays on this object
                // until SetTarget is called again.
                transform.localRotation = baseRotation;
            }
        }
        #endregion
    }
}
