/*
 * Shows a score in the Text under the ScoreText% child, through a static Update that reaches the
 * instance set in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dalvavex {
    public class ScoreController : MonoBehaviour {
        static public ScoreController instance;
        private GameObject scoreTextObject;
        private Text text;

        private void Awake () {
            scoreTextObject = transform.Find("ScoreText%").gameObject;
            text = scoreTextObject.GetComponentInChildren<Text>();
            instance = this;
        }

        /// <summary>
        /// Logs instead of throwing when the child or its Text is missing. The instance itself,
        /// however, must already have been set by Awake.
        /// </summary>
        public static void Update (int score) {
            if (instance.scoreTextObject != null) {
                if (instance.text != null) {
                    instance.text.text = score.ToString();
                } else {
                    Debug.LogWarning("scoreTextObject text == null");
                }
            } else {
                Debug.LogError("scoreTextObject == null");
            }
        }
    }
}
