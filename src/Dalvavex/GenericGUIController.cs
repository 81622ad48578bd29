/*
 * Shows and hides a menu. It goes through a RennerexSlider on the same object when one is present
 * and otherwise toggles the object's active state. SwitchGUI flips between the two states, and
 * OnMenu and OffMenu are virtual so subclasses can extend them.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dalvavex {
    public class GenericGUIController : MonoBehaviour {
        private RectTransform guiRect;
        private RennerexSlider rennerexSlider;

        public void Awake () {
            guiRect = GetComponent<RectTransform>();
            // When no slider is present, SetRect throws. The empty catch absorbs that and leaves
            // rennerexSlider null.
            try {
                rennerexSlider = GetComponent<RennerexSlider>();
                rennerexSlider.SetRect(guiRect);
            } catch {

            }
            // Without a slider the menu starts hidden, and from then on only SetActive shows it.
            if (rennerexSlider == null) {
                gameObject.SetActive(false);
            }
        }

        public void ShowMenu(bool onOff) {
            if (rennerexSlider != null) {
                rennerexSlider.ShowHide(onOff);
            } else {
                gameObject.SetActive(onOff);
            }
        }

        public bool GiveState() {
            if (rennerexSlider != null) {
                return rennerexSlider.GiveState();
            } else {
                return gameObject.activeSelf;
            }
        }

        public virtual void SwitchGUI () {
            if (GiveState()) {
                OffMenu(true);
            } else {
                OnMenu(true);
            }
        }

        public virtual void OnMenu(bool sound) {
            ShowMenu(true);
        }

        public virtual void OffMenu(bool sound) {
            ShowMenu(false);
        }
    }
}
