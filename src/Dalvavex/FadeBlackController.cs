/*
 * Fades a RawImage on this object to opaque, runs a callback while the screen is dark, waits
 * fadeStopTime, and then fades back to clear. GameplayController.HoldOn stays true for the whole
 * sequence. FadeBlack is the static entry point and runs the coroutine on the instance stored in
 * Awake, so that Awake must have run before FadeBlack is called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Dalvavex {
    public class FadeBlackController : MonoBehaviour {
        private float fadeInTime = 0.5f;
        private float fadeOutTime = 0.5f;
        private float fadeStopTime = 0.5f;

        private RawImage dark;
        private static FadeBlackController instance;

        public void Awake () {
            instance = this;
            dark = gameObject.GetComponent<RawImage>();
        }

        public static void FadeBlack(DelegateType delegateFunction) {
            instance.StartCoroutine(instance.FadeBlackCoroutine(delegateFunction));
        }

        public IEnumerator FadeBlackCoroutine (DelegateType delegateFunction) {
            GameplayController.HoldOn = true;
            while (dark.color.a < 1) {
                // Alpha rises by deltaTime/fadeInTime each frame, so with 0.5 it reaches 1 after
                // about half a second. The last step can overshoot past 1.
                dark.color = new Color(dark.color.r, dark.color.g, dark.color.b, dark.color.a + Time.deltaTime/fadeInTime);
                yield return null;
            }
            // The callback runs only after the loop sees full opacity, so anything it changes
            // happens behind the black image.
            delegateFunction();
            yield return new WaitForSeconds(fadeStopTime);
            while (dark.color.a > 0) {
                dark.color = new Color(dark.color.r, dark.color.g, dark.color.b, dark.color.a - Time.deltaTime/fadeOutTime);
                yield return null;
            }
            GameplayController.HoldOn = false;
        }

    }
}
