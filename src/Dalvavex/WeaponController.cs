/*
 * Fires projectile prefabs from this object along its local up axis when Fire is called, either by
 * other code or every frame when shootConstantly is set. A shot must pass, in order, an optional
 * clear-line raycast, a range check against the pathfinding target, the cooldown and, for player
 * weapons, the ammo count in MissionController. Each shot plays a random sound, triggers the Fire
 * animation and restarts the cooldown.
 */
using UnityEngine;

namespace Dalvavex
{
    public class WeaponController : MonoBehaviour
    {
        #region settables
        public bool isPlayerWeapon = false;

        public float coolDown = 0.5f;

        public GameObject projectile;
        public AutoSourceController audioSource;
        public Vector3 offset;

        public bool shootConstantly;
        public bool clearShot = false;
        #endregion

        #region variables
        private Animator animator;
        private RangeController rangeController;
        private Pathfinding.AIDestinationSetter destinationSetter;
        private float currentCoolDown = 0;
        #endregion

        #region monobehaviour
        private void Awake()
        {
            animator = GetComponent<Animator>();
            rangeController = GetComponent<RangeController>();
            destinationSetter = GetComponentInParent<Pathfinding.AIDestinationSetter>();
        }
        #endregion

        #region methods
        public void Fire()
        {
            // With clearShot, the weapon fires only when the ray from the muzzle first hits a
            // collider tagged Player.
            if (clearShot)
            {
                if (!ClearLine())
                    return;
            }

            // The range check applies only when this object has a RangeController and a parent
            // AIDestinationSetter exists; with no target it does not fire. When that
            // RangeController has taken over the destination, the target is this object at
            // distance 0, so the check passes.
            if (rangeController != null)
            {
                if (destinationSetter != null)
                {
                    if (destinationSetter.target == null)
                    {
                        return;
                    }
                    if ((destinationSetter.target.position - transform.position).magnitude > rangeController.range)
                    {
                        return;
                    }
                }
            }

            if (currentCoolDown <= 0f)
            {
                if (isPlayerWeapon && MissionController.Ammo <= 0)
                {
                    return;
                }

                // offset is in local space; rotating it by the weapon's rotation keeps the muzzle
                // where the weapon faces. For example, offset (0,1,0) is one unit along its up
                // axis.
                GameObject newProjectile = Instantiate(projectile, transform.position + transform.rotation * offset, transform.rotation);

                if (isPlayerWeapon && newProjectile != null)
                {
                    MissionController.AddAmmo(-1);
                }

                if (rangeController != null)
                {
                    // Passing the range makes the projectile end after travelling as far as this
                    // weapon's range.
                    newProjectile.GetComponent<ProjectileController>().Range = rangeController.range;
                }

                audioSource.PlayFromSourceRandom();
                animator.SetTrigger("Fire");
                // For example, a coolDown of 0.5 blocks firing until Update has subtracted about
                // 0.5 s of frame time.
                currentCoolDown = coolDown;
            }
        }

        private void Update()
        {
            // Fire runs before the countdown in the same frame.
            if (shootConstantly)
            {
                Fire();
            }

            if (currentCoolDown > 0f)
            {
                currentCoolDown -= Time.deltaTime;
            }
        }

        private bool ClearLine()
        {
            bool ret = false;

            RaycastHit2D hit;
            // Casts from the muzzle along the weapon's up axis with no distance limit; only the
            // first collider hit counts.
            hit = Physics2D.Raycast(transform.position + transform.rotation * offset, transform.rotation * new Vector2(0, 1));
            if (hit.collider != null)
            {
                if (hit.collider.gameObject.tag == "Player")
                {
                    ret = true;
                }
            }

            return ret;
        }
        #endregion
    }
}
