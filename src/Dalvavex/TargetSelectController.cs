/*
 * Chooses a destination for the parent AIDestinationSetter according to targetType: the player,
 * the nearest entry in ObstaclesController.TargetList, or the nearest registered enemy in
 * SpawnerController.EnemyList. The chosen transform is also passed to a child RangeController, if
 * one exists, so it can track range. SetTarget runs once in Awake and again whenever other scripts
 * call it.
 */
using UnityEngine;

namespace Dalvavex
{
    public enum TargetType
    {
        Player = 0,
        Obstacle = 1,
        Enemy = 2
    }

    public class TargetSelectController : MonoBehaviour
    {
        #region settables
        public TargetType targetType;
        #endregion

        #region varibales
        private Pathfinding.AIDestinationSetter destinationSetter;
        private RangeController rangeController;
        #endregion

        #region monobehaviour
        private void Awake()
        {
            destinationSetter = GetComponentInParent<Pathfinding.AIDestinationSetter>();
            rangeController = GetComponentInChildren<RangeController>();
            // Because this runs in Awake, a Player type needs MissionController.PlayerController
            // to exist already, and the obstacle and enemy lists hold only what has been spawned
            // so far.
            SetTarget();
        }
        #endregion

        #region methods
        public void SetTarget()
        {
            // The three checks are separate ifs, but an enum value matches at most one. Obstacle
            // and Enemy assign null when their search finds nothing.
            if (targetType == TargetType.Player)
            {
                destinationSetter.target = MissionController.PlayerController.transform;
            }

            if (targetType == TargetType.Obstacle)
            {
                destinationSetter.target = GiveNearestObstacle();
            }

            if (targetType == TargetType.Enemy)
            {
                destinationSetter.target = GiveNearestEnemy();
            }

            // A null result leaves the RangeController's previous TempTarget in place.
            if (rangeController != null && destinationSetter.target != null)
            {
                rangeController.TempTarget = destinationSetter.target;
            }
        }

        private Transform GiveNearestObstacle()
        {
            GameObject nearestObstacle = null;
            float distance = Mathf.Infinity;
            float tempDist = 0f;
            foreach (GameObject go in ObstaclesController.TargetList)
            {
                // Unity's equality treats destroyed objects as null, so destroyed obstacles are
                // skipped too.
                if (go != null)
                {
                    tempDist = (go.transform.position - transform.position).magnitude;
                    // Strict less-than keeps the first of equally distant entries; for example,
                    // distances 5, 3, 3 select the second entry.
                    if (tempDist < distance)
                    {
                        nearestObstacle = go;
                        distance = tempDist;
                    }
                }
            }
            if (nearestObstacle != null)
            {
                return nearestObstacle.transform;
            }
            else
            {
                return null;
            }
        }

        private Transform GiveNearestEnemy()
        {
            float distance = Mathf.Infinity;
            float tempDist = 0f;
            GameObject nearestEnemy = null;
            // The same linear nearest search over the enemy list; an empty list returns null.
            foreach (GameObject go in SpawnerController.EnemyList)
            {
                tempDist = (go.transform.position - transform.position).magnitude;
                if (tempDist < distance)
                {
                    nearestEnemy = go;
                    distance = tempDist;
                }
            }
            if (nearestEnemy != null)
            {
                return nearestEnemy.transform;
            }
            else
            {
                return null;
            }
        }
        #endregion
    }
}
