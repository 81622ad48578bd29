using UnityEngine;

namespace Dalvavex
{
    /// <summary>
    /// Names the object of a spawned unit that others target.
    /// </summary>
    public class GetExactObject : MonoBehaviour
    {
        public GameObject exactObject;
    }
}
