/*
 * Gives static access to a single loading overlay. The overlay hides itself in Awake, is shown or
 * hidden through Activation, and shows load progress on its child Slider.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dalvavex {
    public class LoadingScreenController : MonoBehaviour {
        private Slider loadingSlider;
        static private LoadingScreenController instance;

        private void Awake () {
            instance = this;
            loadingSlider = GetComponentInChildren<Slider>();
            Activation(false);
        }

        public static void Activation (bool value) {
            instance.gameObject.SetActive(value);
        }
        public static void SetSliderValue (float givenValue) {
            // Adds 0.1 so that 0.9, where Unity's async loads stop before scene activation, shows
            // as 1.
            instance.loadingSlider.value = givenValue + 0.1f;
        }
    }
}
