/*
 * Collects a name for a new game and starts it. The Play button becomes interactable once
 * SetGameName is called, and PlayNewGame hands the stored name to GameController.NewGame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Dalvavex {
    public class NewGameController : MonoBehaviour {
        private Button playButton;
        private string gameName;

        private void Awake () {
            playButton = transform.Find("Play%").gameObject.GetComponent<Button>();
        }


        public void SetGameName (string givenName) {
            // Normalize converts the name to Unicode form C, so names that look the same share one
            // encoding. A null name throws.
            gameName = givenName.Normalize();
            EnableButton();
        }
        public void PlayNewGame () {
            GameController.NewGame(gameName);
        }

        private void EnableButton () {
            playButton.interactable = true;
        }

        
    }
}
