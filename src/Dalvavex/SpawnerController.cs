/*
 * Spawns a random prefab from enemies at this position on a random timer between minTime and
 * maxTime and parents each spawn under this spawner. Spawns not tagged Commando register their
 * exactObject in a static list. TargetSelectController searches that list for enemy targets, and
 * ResetTargets makes every registered enemy choose a target again.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dalvavex
{
    public class SpawnerController : MonoBehaviour
    {
        #region settables
        public GameObject[] enemies;

        public float minTime = 2;
        public float maxTime = 5;

        public bool spawnOnAwake = true;
        #endregion

        #region variables
        private float currentTime;

        /// <summary>
        /// Static, so all spawners share it; the shown code only adds to it.
        /// </summary>
        private static List<GameObject> enemyList = new List<GameObject>();
        #endregion

        #region getters
        public static List<GameObject> EnemyList
        {
            get
            {
                return enemyList;
            }
        }
        #endregion

        #region monobehaviour
        private void Start()
        {
            // The first timer is drawn before the optional immediate spawn, so a spawnOnAwake
            // spawner still waits a full random delay for its second enemy.
            RandTime();
            if (spawnOnAwake)
            {
                SpawnEnemy();
            }
        }

        private void Update()
        {
            // Counts down each frame; at zero it spawns once and draws a new delay, for example 2
            // to 5 seconds with the defaults.
            currentTime = currentTime - Time.deltaTime;
            if (currentTime <= 0)
            {
                SpawnEnemy();
                RandTime();
            }
        }
        #endregion

        #region methods
        private void RandTime()
        {
            currentTime = Random.Range(minTime, maxTime);
        }

        private void SpawnEnemy()
        {
            GameObject newEnemy = Instantiate(enemies[Random.Range(0, enemies.Length)], transform.position, transform.rotation);
            newEnemy.transform.SetParent(transform);

            // Commando-tagged spawns are not registered. All others need a GetExactObject
            // component, and its exactObject is stored rather than the spawned root.
            if (newEnemy.tag != "Commando")
            {
                enemyList.Add(newEnemy.GetComponent<GetExactObject>().exactObject);
            }
        }

        public static void ResetTargets()
        {
            foreach (GameObject go in enemyList)
            {
                // Finds the TargetSelectController on the stored object or one of its parents.
                go.GetComponentInParent<TargetSelectController>().SetTarget();
            }
        }
        #endregion
    }
}
