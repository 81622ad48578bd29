/*
 * One entry in the save list. AttachLoadPath reads a GameStatus from a save file with
 * BinaryFormatter and shows its name and the file's last write time. Clicked passes that status to
 * the MissionLoadController found among the parents.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

namespace Dalvavex {
    public class MissionButtonController : MonoBehaviour {
        private MissionLoadController missionLoadController;
        private GameStatus loadedStatus;
        private Text gameName;
        private Text gameDate;

        private void Awake () {
            // The child names must match exactly, including the %, or Find returns null and Awake
            // throws.
            gameName = transform.Find("MissionName%").gameObject.GetComponent<Text>();
            gameDate = transform.Find("MissionDate%").gameObject.GetComponent<Text>(); 
        }

        private void Start () {
            missionLoadController = GetComponentInParent<MissionLoadController>();
            if (missionLoadController == null) {
                Debug.LogError("missionLoadController == null");
            }
        }

        public void Clicked () {
            if (missionLoadController != null) {
                missionLoadController.Select(loadedStatus);
            }
        }

        public void AttachLoadPath (string pathToAttach) {
            // A missing file leaves loadedStatus null and the texts unchanged, and Select then
            // ignores the click.
            if (File.Exists(pathToAttach)) {
                BinaryFormatter formatter = new BinaryFormatter();
                using (FileStream saveFile = File.Open(pathToAttach, FileMode.Open)) {
                    loadedStatus = (GameStatus) formatter.Deserialize(saveFile);
                }

                gameName.text = loadedStatus.game_Name;
                // Shows the file's write time, not game_Date from the save, as year-month-day
                // hours:minutes on a 24-hour clock.
                gameDate.text = File.GetLastWriteTime(pathToAttach).ToString("yyyy-MM-dd HH:mm");
            }
        }
    }
}
