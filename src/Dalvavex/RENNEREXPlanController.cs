/*
 * Shifts this object along x by the camera's x times ratio from its starting x, giving a parallax
 * layer. With ratio 0.5 it moves half as far as the camera.
 */
using UnityEngine;

namespace Dalvavex 
{
    public class RENNEREXPlanController : MonoBehaviour {

        public float ratio;

        float startXposition;

        private void Awake() {
            startXposition = transform.position.x;
            
        }

        // Update is called once per frame
        void Update () 
        {
            transform.position = new Vector3(startXposition + CameraController.CameraPosition.x*ratio, transform.position.y, transform.position.z);
        }
    }
}
