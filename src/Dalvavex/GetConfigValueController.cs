/*
 * Copies a ConfigEntity's stored value into a Slider or Toggle on this object at Start. Float
 * entries go to the slider and bool entries to the toggle, and a missing component of the needed
 * kind is logged as an error.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dalvavex {
    public class GetConfigValueController : MonoBehaviour {

        public ConfigEntity configEntity;
        private Slider slider;
        private Toggle toggle;

        private void Awake () {
            slider = GetComponent<Slider>();
            toggle = GetComponent<Toggle>();
        }

        /// <summary>
        /// Start runs after every Awake in the scene, so the value is read after those have set
        /// things up.
        /// </summary>
        private void Start () {
            if (configEntity.configEntityType == ConfigEntityType.Float) {
                if (slider != null) {
                    slider.value = configEntity.EntityFloat;
                }
                else {
                    Debug.LogError("Slider component not found!");
                }
            }

            if (configEntity.configEntityType == ConfigEntityType.Bool) {
                if (toggle != null) {
                    toggle.isOn = configEntity.EntityBool;
                }
                else {
                    Debug.LogError("Toggle component not found!");
                }
            }
        }
    }
}
