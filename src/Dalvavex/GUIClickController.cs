/*
 * Sends a pointer click on this UI element to one of three UnityEvents, chosen by mouse button:
 * left, right or middle.
 */
using UnityEngine;
using UnityEngine.EventSystems;


namespace Dalvavex {
    public class GUIClickController : MonoBehaviour, IPointerClickHandler
    {
        /// <summary>
        /// These are public serialized fields, so their listeners are wired up in the inspector.
        /// </summary>
        public UnityEngine.Events.UnityEvent onLeft;
        public UnityEngine.Events.UnityEvent onRight;
        public UnityEngine.Events.UnityEvent onMiddle;
        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                onLeft.Invoke();
            }
            else if (eventData.button == PointerEventData.InputButton.Right)
            {
                onRight.Invoke(); 
            }
            else if (eventData.button == PointerEventData.InputButton.Middle)
            {
                onMiddle.Invoke();
            }
        }
    }
}
