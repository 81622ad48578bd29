/*
 * When the attack action runs, spawns a row of boom prefabs one at a time along direction from
 * this object, waiting timeDelay seconds after each spawn.
 */
using System.Collections;
using UnityEngine;

namespace Dalvavex
{
    public class NapalmController : AttackController
    {

        #region settables
        public int noOfBooms;
        public float distance;
        public Vector3 direction;
        public float timeDelay;

        public GameObject boom;
        #endregion

        #region monobehaviour
        public override void Action()
        {
            base.Action();
            StartCoroutine(Sequence());
        }
        #endregion

        #region Napalm Sequence
        public IEnumerator Sequence()
        {
            for (int i = noOfBooms; i > 0; i--)
            {
                if (boom != null)
                {
                    // The offset is distance/2 ahead minus i*distance/noOfBooms back, so the row
                    // runs from behind to ahead. For example, noOfBooms 4 and distance 8 give
                    // offsets -4, -2, 0 and +2 for i = 4, 3, 2, 1.
                    Instantiate(boom,
                        transform.position + direction.normalized * (distance / 2) + (-direction.normalized * (i * distance / noOfBooms)),
                        transform.rotation);
                }

                yield return new WaitForSeconds(timeDelay);
            }
        }
        #endregion
    }
}
