/*
 * A MonoBehaviour whose OnEnable and OnDisable hooks do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dalvavex 
{
    public class RennerexFade : MonoBehaviour {

        void OnEnable ()
        {
        }

        void OnDisable()
        {
        }

    }
}
