/*
 * Fills the load-game panel each time it is enabled. It clears the list, adds one
 * MissionButtonController for each save path from DalvavexSaveGame, stacked downward, and shows a
 * placeholder when there are none. A button click calls Select, which stores the chosen GameStatus
 * and writes its name, date and score beside the first mission's image from the current
 * GameScheme.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Runtime.Serialization.Formatters.Binary;

namespace Dalvavex {
    public class MissionLoadController : MonoBehaviour {
        public GameObject missionButtonPrefab;
        public float buttonMargin = 15;

        private Image missionGraphic;
        private Text missionDetails;
        private GameObject missionSelectPanelContent;
        private GameObject nothingToDisplay;
        private GameStatus selectedGame;

        private void Awake () {
            // These paths must match the child hierarchy exactly, or Awake throws.
            missionGraphic = transform.Find("MissionDetails%/Image%").gameObject.GetComponent<Image>();
            missionDetails = transform.Find("MissionDetails%/Details%").gameObject.GetComponent<Text>();
            missionSelectPanelContent = transform.Find("MissionSelectPanel%/RectedPanel%/Content%").gameObject;
            nothingToDisplay = transform.Find("MissionSelectPanel%/Nothing%").gameObject;
        }

        /// <summary>
        /// Runs on every enable, so saves written since the last visit show up.
        /// </summary>
        private void OnEnable () {
            LoadSaves();
        }

        public void LoadSaves () {
            // Destroy current buttons
            foreach(Transform child in missionSelectPanelContent.transform) {
                // Destroy is deferred to the end of the frame, so the old buttons still exist
                // while the new ones are added below.
                Destroy(child.gameObject);
            }

            int counter = 0;
            RectTransform missionButtonRectTransform = missionButtonPrefab.GetComponent<RectTransform>();
            foreach(string p in DalvavexSaveGame.GiveLoadPaths()) {
                GameObject btn = Instantiate(missionButtonPrefab, Vector3.zero, Quaternion.identity);
                btn.transform.SetParent(missionSelectPanelContent.transform, false);
                // Each button sits one height plus one margin below the last. With a margin of 15
                // and a height of 60, the y values are -15, -90 and -165.
                btn.transform.localPosition = new Vector3(0, - buttonMargin - counter * (missionButtonRectTransform.sizeDelta.y + buttonMargin), 0);
                btn.GetComponent<MissionButtonController>().AttachLoadPath(p);
                counter ++;
            }

            // counter counts the buttons made, so zero save paths shows the placeholder.
            if (counter == 0) {
                nothingToDisplay.SetActive(true);
            } else {
                nothingToDisplay.SetActive(false);
            }
        }

        public void Select (GameStatus givenGameStatus) {
            // A null status comes from a button whose file was missing, and it is ignored.
            if (givenGameStatus != null) {
                selectedGame = givenGameStatus;
                DrawDetails();
            }
        }

        private void DrawDetails () {
            if (GameController.GameScheme != null) {
                // The image is always the first mission's image, whatever save is selected.
                missionGraphic.sprite = GameController.GameScheme.missions[0].missionImage;
                // Uses game_Date from the save itself, while the list button shows the file's
                // write time.
                missionDetails.text = selectedGame.game_Name + "\n" + selectedGame.game_Date.ToString("yyyy-MM-dd HH:mm") + "\n" + selectedGame.game_Score;
            }
        }
    }
}
