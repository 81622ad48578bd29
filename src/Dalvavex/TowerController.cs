/*
 * Re-selects a target every frame through the TargetSelectController on this object and rotates
 * the weapon so its up axis points at the current destination.
 */
using UnityEngine;

namespace Dalvavex
{
    public class TowerController : MonoBehaviour
    {
        #region settables
        public GameObject weapon;
        #endregion

        #region variables
        private TargetSelectController targetSelectController;
        private Pathfinding.AIDestinationSetter destinationSetter;
        #endregion

        #region monobehaviour
        private void Awake()
        {
            targetSelectController = GetComponent<TargetSelectController>();
            destinationSetter = GetComponentInParent<Pathfinding.AIDestinationSetter>();
        }

        private void Update()
        {
            // Called every frame, so Player, Obstacle and Enemy choices follow the nearest
            // candidate as positions change.
            targetSelectController.SetTarget();

            if (destinationSetter != null)
            {
                if (destinationSetter.target != null)
                {
                    // -(weapon - target) equals target - weapon, the vector from the weapon to the
                    // target.
                    weapon.transform.up = -(weapon.transform.position - destinationSetter.target.position);
                }
            }
        }
        #endregion
    }
}
