/*
 * Holds a camera rig. Callers move the root object, while a temporary offset and roll can be
 * applied to the child camera through a static accessor.
 */
using UnityEngine;

namespace Dalvavex
{
    public class CameraController : MonoBehaviour
    {
        Camera mainCamera;
        static CameraController instance;
        void Awake()
        {
            instance = this;
           
            mainCamera = GetComponentInChildren<Camera>();
           
        }
        /// <summary>
        /// With alsoZ false, only x and y change and the rig keeps its current depth.
        /// </summary>
        public  void SetCameraPosition(Vector3 givenPosition,bool alsoZ)
        {
            if (alsoZ)
            {
                transform.position = givenPosition;
            }
            else
            {
                transform.position = new Vector3(givenPosition.x, givenPosition.y, transform.position.z);
            }
        }

        public static Vector3 CameraPosition
        {
            get
            {
                return instance.transform.position;
            }
        }

        /// <summary>
        /// The values are set outright, not added. Passing a zero vector and a zero angle puts the
        /// camera back on the rig, at zero world rotation.
        /// </summary>
        public static void SetTempCameraOffset(Vector3 transOffset, float angleOffset )
        {
            instance.mainCamera.gameObject.transform.localPosition = transOffset;
            instance.mainCamera.gameObject.transform.rotation = Quaternion.Euler(0, 0, angleOffset);   

        }

    }
}
