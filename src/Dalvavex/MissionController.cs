/*
 * Holds one mission's run-time state in statics: the player reference, score, super HP and ammo,
 * with limits taken from the last awakened instance. Start fills HP and ammo from the inspector
 * values, registers with GameplayController, refreshes the GUI and reports to GameController that
 * loading has finished. The HP and ammo setters push the current fraction to their GUI
 * controllers. Once HP drops to zero or below, Update saves, pauses and shows the end screen.
 */
using UnityEngine;
using Dalvavex;
using UnityEngine.Events;

namespace Dalvavex
{
    public class MissionController : MonoBehaviour 
    {

        static PlayerController playerController;
        /// <summary>
        /// Static and not reset in Start, so a new mission begins with whatever score is already
        /// stored.
        /// </summary>
        static int missionScore;

        public float startSuperHP;
        static float superHP;
        public int startAmmo;
        static int ammo;

        public UnityEvent loadingFinished;


        #region Methods


        // Get and Set

        static MissionController instance;


        public static PlayerController PlayerController 
        {
            get 
            {
                return playerController;
            }

            set 
            {
                playerController = value;
            }
        }


        public static float SuperHP
        {
            get
            {
                return superHP;
            }

            set 
            {
                superHP = value;

                // Reports HP as a fraction of startSuperHP; for example, 25 of 100 gives 0.25. The
                // value is not clamped, so amounts below zero or above the start pass straight
                // through. Needs instance to be set by Awake.
                SuperHPGUIController.Update(superHP/instance.startSuperHP);
            }
        }


        public static int Ammo 
        {
            get 
            {
                return ammo;
            }

            set
            {
                ammo = value;

                // Clamped to the range 0 to startAmmo before the GUI update. For example, with
                // startAmmo 30 and 28 held, AddAmmo(5) stores 30 and reports 1.0.
                if (ammo > instance.startAmmo) {
                    ammo = instance.startAmmo;
                } 

                if (ammo < 0) {
                    ammo = 0;
                }

               AmmoGUIController.Update((float) ammo/ instance.startAmmo);
            }
        }


        public static void AddAmmo (int value)
        {
            Ammo += value;
        }




        // General

        void Awake()
        {
            // Each MissionController that awakes overwrites this, so the HP and ammo limits follow
            // the newest instance.
            instance = this;
        }

        public void Start()
        {
            // Goes through the setters so the GUI shows the starting values.
            SuperHP = startSuperHP;
            Ammo = startAmmo;

            GameplayController.CurrentMissionController = this;
            GameplayController.ProgramOn = true;

            // Initialize GUI

            SuperHPGUIController.Update(SuperHP/ instance.startSuperHP);
            ScoreController.Update(MissionScore);

            // Called last, after the GUI and GameplayController have been set up.
            GameController.MissionLoadingFinished();
        }

        void Update()
        {
            // Runs every frame; the pause that GameOver sets keeps it from being called again while
            // the game stays paused.
            if (superHP <= 0 && !GameplayController.PauseOn) {
                GameOver();
            }
        }

        void GameOver()
        {
            

            // Save game
            DalvavexSaveGame.Save();
            // Saving happens before pausing, so the record holds the score at the moment HP ran
            // out.
            GameplayController.PauseOn = true;

            // Show end screen
            ShowEndScreen();
        }
        
        public void MissionFinished()
        {
            GameController.MissionFinished(this);
        }

        public static void AddScore (int scoreToAdd)
        {
            // MissionScore has no side effect, so the display is refreshed here.
            MissionScore += scoreToAdd;
            ScoreController.Update(MissionScore);
        }

        public static void SubSuperHP (float hpToSub)
        {
            // Going through the SuperHP setter updates the GUI. The game-over check happens in
            // Update, not here.
            SuperHP -= hpToSub;
        }


        #endregion

        #region Temporal methods

        public GameObject endScreen;

        public static int MissionScore { get => missionScore; set => missionScore = value; }

        void ShowEndScreen()
        {
            endScreen.SetActive(true);
        }

        #endregion

    }
}
