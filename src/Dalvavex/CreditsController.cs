/*
 * Shows a scrolling credits panel on demand: Awake hides the child ScrollRect and Image,
 * StartCredits shows them and starts a coroutine that puts the scroll at the top and then moves it
 * a small step every hundredth of a second, and QuitCredits stops that coroutine and hides both
 * again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Dalvavex {
    public class CreditsController : MonoBehaviour {
        private ScrollRect creditsScrollRect;
        private Image creditsImage;
        private static CreditsController instance;
        public float scrolingSpeed;

        private void Awake () {
            instance = this; 
            creditsScrollRect = GetComponentInChildren<ScrollRect>();
            creditsImage = GetComponentInChildren<Image>();
            creditsScrollRect.gameObject.SetActive(false);
            creditsImage.gameObject.SetActive(false);
        }


        IEnumerator ScrollThis () {
            creditsScrollRect.verticalNormalizedPosition = 1;
            while (true) {        
            // Each tick adds scrolingSpeed * 0.01 to the position, so a speed of -5 moves it by
            // 0.05. Since 1 is the top, the sign of scrolingSpeed sets the direction.
            creditsScrollRect.verticalNormalizedPosition += scrolingSpeed * 0.01f;
            yield return new WaitForSeconds(0.01f);
            }
        }
        public void StartCredits() {
            creditsScrollRect.gameObject.SetActive(true);
            creditsImage.gameObject.SetActive(true);
            if (creditsScrollRect != null) {
                StartCoroutine(ScrollThis());
            }
        }
        public void QuitCredits() {
            // The loop in ScrollThis never ends on its own, so stopping the coroutines is its only
            // exit.
            StopAllCoroutines();
            creditsScrollRect.gameObject.SetActive(false);
            creditsImage.gameObject.SetActive(false);
        }
    }
}
