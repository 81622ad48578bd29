using UnityEngine;

namespace Dalvavex
{
    /// <summary>
    /// A dropped supply. Its parachute marks it landed.
    /// </summary>
    public class DropItemController : MonoBehaviour
    {
        public bool onGround;
    }
}
