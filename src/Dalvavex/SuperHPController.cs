/*
 * Acts as a trigger zone: each Direct projectile that enters it has its damage subtracted from
 * MissionController's super HP and is destroyed. Hover projectiles are ignored.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dalvavex
{
    public class SuperHPController : MonoBehaviour
    {
        private void OnTriggerEnter2D(Collider2D collision)
        {
            ProjectileController projectile = collision.gameObject.GetComponent<ProjectileController>();

            if (projectile != null)
            {
                if (projectile.projectileType == ProjectileType.Direct)
                {
                    MissionController.SubSuperHP(projectile.damage);
                    Destroy(projectile.gameObject);
                }
            }
        }
    }
}
