/*
 * On Awake, gives the object one of four right-angle orientations in the XY plane, chosen at
 * random.
 */
using UnityEngine;

namespace Dalvavex
{
    public class RandomRotateController : MonoBehaviour
    {
        #region monobehaviour
        private void Awake()
        {
            RotateRandom();
        }
        #endregion

        #region methods
        private void RotateRandom()
        {
            float value = Random.Range(0f, 1f);

            // Each quarter of the 0 to 1 roll picks an up direction: up, down, right or left.
            // Rolls of exactly 0.25, 0.5 or 0.75 fall to the lower branch. LookRotation keeps
            // forward on +Z, so only the in-plane angle changes.
            if (value > 0.75f)
            {
                transform.rotation = Quaternion.LookRotation(Vector3.forward, Vector3.up);
            }
            else if (value > 0.5f)
            {
                transform.rotation = Quaternion.LookRotation(Vector3.forward, -Vector3.up);
            }
            else if (value > 0.25f)
            {
                transform.rotation = Quaternion.LookRotation(Vector3.forward, Vector3.right);
            }
            else
            {
                transform.rotation = Quaternion.LookRotation(Vector3.forward, -Vector3.right);
            }
        }
        #endregion
    }
}
