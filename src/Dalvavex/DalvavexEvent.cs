/*
 * A ScriptableObject event: listeners register and unregister themselves, and Rise calls
 * OnEventRised on every listener registered at that moment.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dalvavex 
{
    [CreateAssetMenu]
    public class DalvavexEvent : ScriptableObject {

        private List<DalvavexEventListener> listeners = new List<DalvavexEventListener>();

        public void Rise()
        {
            // Walking backward means a listener that unregisters itself inside its response does
            // not cause the next listener to be skipped.
            for(int i = listeners.Count-1; i >= 0; i--)
                listeners[i].OnEventRised();
        }

        public void RegisterListener(DalvavexEventListener givenListener)
        {
            listeners.Add(givenListener);
        }
        public void UnregisterListener(DalvavexEventListener givenListener)
        {
            listeners.Remove(givenListener);
        }
    }
}
