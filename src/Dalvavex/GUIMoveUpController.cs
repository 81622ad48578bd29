/*
 * Shows this object and moves it to sibling index 100, so it draws above the siblings before it.
 */
using UnityEngine;

namespace Dalvavex {
    public class GUIMoveUpController : MonoBehaviour {
        public void MoveUp () {
            gameObject.SetActive(true);
            transform.SetSiblingIndex(100);
        }
    }
}
