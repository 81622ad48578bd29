using UnityEngine;
using UnityEngine.Events;

namespace Dalvavex 
{
    public class DalvavexEventListener : MonoBehaviour {

        public DalvavexEvent dalvavexEvent;
        public UnityEvent Response;

        public void OnEventRised()
        {
            Response.Invoke();
        }
        /// <summary>
        /// Registration follows the enabled state, so disabled listeners get no Rise calls.
        /// dalvavexEvent must be assigned.
        /// </summary>
        void OnEnable()
        {
            dalvavexEvent.RegisterListener(this);
        }
        void OnDisable()
        {
            dalvavexEvent.UnregisterListener(this);
        }

    }
}
