using UnityEngine;

namespace Dalvavex
{
    /// <summary>
    /// Base of the special attacks; each one starts its own sequence in Action.
    /// </summary>
    public class AttackController : MonoBehaviour
    {
        public virtual void Action()
        {
        }
    }
}
