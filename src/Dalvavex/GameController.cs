/*
 * Drives the game flow through static calls that reach a single scene instance. NewGame raises a
 * counter kept on disk to give the new game an id and then loads the first mission of the scheme.
 * QuitMission and MissionFinished load the main menu scene. Every load shows the loading screen
 * and feeds it the progress of the async load. GameplayController holds the shared static flags
 * that these steps set and other controllers read, and setting PauseOn also changes
 * Time.timeScale.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;
using System;

namespace Dalvavex
{
    public class GameController : MonoBehaviour
    {
        /// <summary>
        /// Set in the inspector. Its missions list and mainMenuScene decide which scenes get
        /// loaded.
        /// </summary>
        public GameScheme gameScheme;

        /// <summary>
        /// Assigned in Awake. Every static member that touches instance needs that Awake to have
        /// run first.
        /// </summary>
        private static GameController instance;
        static private string gameName;
        static private int gameId;
        static private int gameInstanceCounter;
        public static string GameName {
            get {return gameName;} 
            set {gameName = value;}
        }
        public static int GameId {
            get {return gameId;} 
            set {gameId = value;}
        }
        public static GameScheme GameScheme {
            get {return instance.gameScheme;} 
            set {instance.gameScheme = value;}
        }

        private void Awake () {
            instance = this;
            // The flags are static and outlive scene loads, so each new controller resets them to
            // the menu state.
            GameplayController.GameOn = false;
            GameplayController.PauseOn = false;
        }
        public static void  NewGame (string givenName) {
            gameName = givenName;
            // Increment reloads the counter from disk before adding to it, so ids keep rising
            // across runs. With 4 stored, this game gets id 5 and 5 is written back.
            Increment();
            gameId = gameInstanceCounter;

            StartNewGame();
        }
        public static void StartNewGame () {
            if (instance.gameScheme != null) {
                GameplayController.LoadingOn = false;
                // Always starts from the first mission, so the scheme needs at least one.
                LoadScene(instance.gameScheme.missions[0].buildName);
            } else {
                Debug.LogError("gameSchemeStatic == null");
            }
        }
        public static void LoadScene (string sceneToLoad) {
            LoadingStart();
            // Static methods cannot start coroutines, so the coroutine runs on the stored
            // instance.
            instance.StartCoroutine(instance.LoadSceneCo(sceneToLoad));
        }
        public static void LoadingStart () {
            AudioController.StopMusic();
            LoadingScreenController.Activation(true);
        }
        public IEnumerator LoadSceneCo (string sceneToLoad) {
            // Waiting one frame lets the loading screen shown in LoadingStart appear before the
            // load begins.
            yield return null;
            var asyncLoad = SceneManager.LoadSceneAsync(sceneToLoad);
            while (!asyncLoad.isDone) {
                LoadingScreenController.SetSliderValue(asyncLoad.progress);
                yield return null;
            }
        }
        /// <summary>
        /// Turns the game on only while LoadingOn is false, which is the value both load paths here
        /// set.
        /// </summary>
        public static void MissionLoadingFinished () {
            if (!GameplayController.LoadingOn) {
                GameplayController.GameOn = true;
                GameplayController.HoldOn = false;
                GameplayController.PauseOn = false;
            }
        }
        public static void QuitMission () {
            if (instance.gameScheme != null) {
                GameplayController.LoadingOn = false;
                LoadScene(instance.gameScheme.mainMenuScene);
            } else {
                Debug.LogError("gameSchemeStatic == null");
            }
        }
        public static void MissionFinished (MissionController givenMissionController) {
            // Saves first and then loads the main menu scene. The mission argument is not read
            // here.
            DalvavexSaveGame.Save();
            QuitMission();
        }

        private static void SaveProgress () {
            // The file holds a single Int32 written by BinaryWriter, which matches the single
            // ReadInt32 in LoadProgress.
            using (BinaryWriter writer = new BinaryWriter(File.Create(Application.persistentDataPath + "/prog.dat"))) {
                DalvavexProgress progress = new DalvavexProgress();
                progress.gameInstanceProgress = gameInstanceCounter;

                writer.Write(progress.gameInstanceProgress);
            }
        }

        private static void LoadProgress () {
            if (File.Exists(Application.persistentDataPath + "/prog.dat")) {
                DalvavexProgress progress = new DalvavexProgress();
                using (BinaryReader reader = new BinaryReader(File.Open(Application.persistentDataPath + "/prog.dat", FileMode.Open))) {
                    progress.gameInstanceProgress = reader.ReadInt32();
                }

                gameInstanceCounter = progress.gameInstanceProgress;
            } else {
                // With no file the counter starts at 0, so the first game gets id 1.
                gameInstanceCounter = 0;
            }
        }

        private static void Increment () {
            LoadProgress();
            gameInstanceCounter ++;
            SaveProgress();
        }
    }

    [Serializable]
    class DalvavexProgress {
        public int gameInstanceProgress;
    }



    /// <summary>
    /// Shared static state that holds its values across scene loads. The flags have no logic except
    /// PauseOn.
    /// </summary>
    public static class GameplayController {
        private static bool gameOn = false;
        public static bool GameOn {
            get {return gameOn;}
            set {gameOn = value;}
        }
        private static bool holdOn = false;
        public static bool HoldOn {
            get {return holdOn;}
            set {holdOn = value;}
        }
        private static bool pauseOn = false;
        public static bool PauseOn {
            get {return pauseOn;}
            set {
                pauseOn = value;
                if (pauseOn) {
                    // With timeScale 0, Time.deltaTime is 0, so anything driven by it (such as the
                    // black fade) stops until PauseOn is set to false.
                    Time.timeScale = 0;
                } else {
                    Time.timeScale = 1;
                }
            }
        }
        private static bool loadingOn = false;
        public static bool LoadingOn {
            get {return loadingOn;}
            set {loadingOn = value;}
        }
        
        private static bool programOn = false;
        public static bool ProgramOn {
            get {return programOn;}
            set {programOn = value;}
        }

        private static MissionController currentMissionController;
        public static MissionController CurrentMissionController {
            get {return currentMissionController;}
            set {currentMissionController = value;}
        }
    }
}
