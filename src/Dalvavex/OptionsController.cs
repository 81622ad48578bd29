/*
 * Opens and closes an options panel. During a mission it pauses the game while the panel is open,
 * and in every case it freezes or resumes sound effects to match.
 */
using UnityEngine;

namespace Dalvavex {
    public class OptionsController : MonoBehaviour {
        private GameObject optionsPanel;

        private void Awake () {
            optionsPanel = transform.Find("OptionsPanel%").gameObject;
            optionsPanel.SetActive(false);
        }

        public void SwitchActive () {
            // Does nothing outside a mission. SwitchActiveAlways toggles the panel anywhere.
            if (GameplayController.GameOn) {
                SetActive(!optionsPanel.activeSelf);
            }
        }

        public void SwitchActiveAlways () {
            SetActive(!optionsPanel.activeSelf);
        }

        public void SetActive (bool value) {
            optionsPanel.SetActive(value);
            
            // Pause if on missionscene
            if (GameplayController.GameOn) {
                // Pause follows the panel only while GameOn is set, so closing the panel in a
                // mission also resumes time.
                GameplayController.PauseOn = value;
            }

            if (optionsPanel.activeSelf) {
                AudioController.FreezeFX();
            } else {
                AudioController.MeltFX();
            }

        }
    }
}
