/*
 * Fills an integer grid with trench, allay and generic obstacle prefabs chosen by sampled Perlin
 * noise and parents them under this object. It then asks the active A* pathfinding instance to
 * rescan. Trench and allay instances are also collected in a static list that other scripts read
 * through TargetList when they pick targets. Generation runs once, in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dalvavex
{
    public class ObstaclesController : MonoBehaviour
    {
        #region Settables
        public GameObject allayPrefab;
        public GameObject trenchPrefab;
        public GameObject[] obstaclePrefabs;

        public Vector3 borderOutside;
        public Vector3 borderInside;

        public float trenchValue;
        public float allayValue;
        public float obstacleValue;
        public float scale;
        #endregion

        #region variables
        /// <summary>
        /// Static, so every ObstaclesController shares it and entries stay across instances; the
        /// shown code only adds to it.
        /// </summary>
        private static List<GameObject> targetList = new List<GameObject>();
        private float randomizer;
        #endregion

        #region monobehaviour
        private void Awake()
        {
            // A random offset into noise space, so each run samples a different part of the Perlin
            // field.
            randomizer = Random.Range(0f, scale);
            GenerateObstacles();
        }
        #endregion

        #region Perlin Noise
        private void GenerateObstacles()
        {
            float perlinValue = 0;
            // Bounds are cast to int and are inclusive, so borderOutside.x of 10 gives columns -10
            // through 10.
            for (int i = -(int)borderOutside.x; i <= (int)borderOutside.x; i++)
            {
                for (int j = -(int)borderOutside.y; j <= (int)borderOutside.y; j++)
                {
                    // Skips any cell whose column lies in the inner x band or whose row lies in
                    // the inner y band, so only cells outside both bands can receive objects.
                    if (i >= -borderInside.x && i <= borderInside.x || j >= -borderInside.y && j <= borderInside.y)
                        continue;

                    perlinValue = Mathf.PerlinNoise(i * scale + randomizer, j * scale + randomizer);

                    // Thresholds are tested highest first, so all three kinds appear only when
                    // trenchValue > allayValue > obstacleValue. For example, with 0.8/0.6/0.4,
                    // noise 0.7 gives an allay and anything below 0.4 leaves the cell empty.
                    if (perlinValue >= trenchValue)
                    {
                        SpawnTrench(i, j);
                    }
                    else if (perlinValue >= allayValue)
                    {
                        SpawnAllay(i, j);
                    }
                    else if (perlinValue >= obstacleValue)
                    {
                        SpawnObstacle(i, j);
                    }
                }
            }

            // Rescans after every spawn is done so the graphs reflect the new objects; skipped
            // when no AstarPath is active.
            if (AstarPath.active != null) AstarPath.active.Scan();
        }

        private void SpawnTrench(int x, int y)
        {
            GameObject newObstacle = Instantiate(trenchPrefab, new Vector3(x, y, 0), transform.rotation);
            newObstacle.transform.SetParent(transform);
            targetList.Add(newObstacle);
        }

        private void SpawnAllay(int x, int y)
        {
            GameObject newObstacle = Instantiate(allayPrefab, new Vector3(x, y, 0), transform.rotation);
            newObstacle.transform.SetParent(transform);
            targetList.Add(newObstacle);
        }

        private void SpawnObstacle(int x, int y)
        {
            // Random.Range with int bounds excludes the upper bound, so every prefab index is
            // reachable. These obstacles are not added to targetList, so target searches never
            // pick them.
            GameObject newObstacle = Instantiate(obstaclePrefabs[Random.Range(0, obstaclePrefabs.Length)], new Vector3(x, y, 0), transform.rotation);
            newObstacle.transform.SetParent(transform);
        }
        #endregion

        #region getters
        public static List<GameObject> TargetList
        {
            get
            {
                return targetList;
            }
        }
        #endregion
    }
}
