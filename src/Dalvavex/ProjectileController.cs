/*
 * Moves a projectile along its local up axis each frame. It ends the projectile once it has
 * covered its assigned range or left the bounds given by BordersController. Hover projectiles
 * spawn their explosion prefab when they end; Direct ones are only destroyed here.
 */
using UnityEngine;

namespace Dalvavex
{
    public enum ProjectileType
    {
        Direct = 0,
        Hover = 1
    }

    public class ProjectileController : MonoBehaviour
    {
        #region settables
        public AnimationCurve velocityCurve;

        public float velocity;
        public float damage;

        public ProjectileType projectileType;

        public GameObject explosion;
        #endregion

        #region variables
        /// <summary>
        /// Set only through Range by the firing weapon. The default 0 means no range limit, so only
        /// the border check ends the flight.
        /// </summary>
        private float range;
        private float distanceTraveled;
        #endregion

        #region getters and setters
        public float Range
        {
            set
            {
                range = value;
            }
        }
        #endregion

        #region monobehaviour
        private void Update()
        {
            // The range check runs before moving, so reaching the range ends the projectile on the
            // following frame. For example, velocity 10 and range 1 with 0.02 s frames end after
            // about 6 updates.
            if (range > 0)
            {
                CheckRange();
            }

            Go();
            CheckBorders();
        }
        #endregion

        #region methods
        private void CheckRange()
        {
            if (distanceTraveled >= range)
            {
                Hit();
            }
        }

        private void Go()
        {
            // Translate works in local space by default, so the projectile follows its own up
            // direction, which comes from the rotation it was spawned with.
            transform.Translate(new Vector3(0, velocity * Time.deltaTime, 0));
            distanceTraveled += velocity * Time.deltaTime;
        }

        private void CheckBorders()
        {
            // The bounds are symmetric about the origin; MaxProjectilePosition gives the half
            // extent on each axis.
            if (transform.position.x > BordersController.MaxProjectilePosition.x ||
                transform.position.x < -BordersController.MaxProjectilePosition.x ||
                transform.position.y > BordersController.MaxProjectilePosition.y ||
                transform.position.y < -BordersController.MaxProjectilePosition.y)
            {
                Hit();
            }
        }

        private void Hit()
        {
            if (projectileType == ProjectileType.Hover)
            {
                Explode();
            }

            Destroy(gameObject);
        }

        private void Explode()
        {
            if (explosion != null)
            {
                Instantiate(explosion, transform.position, transform.rotation);
            }
        }
        #endregion
    }
}
