/*
 * Serializable description of a mission: name, id, image, build name, score and maximum score.
 * CloneMissionScheme makes a separate object with the same values.
 */
using UnityEngine;

namespace Dalvavex
{
    [System.Serializable]
    public class MissionScheme {
        
        // Variables
        public string missionName;
        public int missionId;
        public Sprite missionImage;
        public string buildName;

        // Score
        public int missionMaxScore;
        /// <summary>
        /// Private and not marked for serialization, so Unity does not save it with the asset; it
        /// starts at zero and is set only at run time.
        /// </summary>
        int missionScore;



        // Setters and Getters
        public int MissionScore
        {
            get
            {
                return missionScore;
            }
            set
            {
                missionScore = value;
            }
        }

        /// <summary>
        /// Wraps the public missionMaxScore field, so both names refer to the same value.
        /// </summary>
        public int MissionMaxScore
        {
            get
            {
                return missionMaxScore;
            }
            set
            {
                missionMaxScore = value;
            }
        }
        
        // Methods

        public static MissionScheme CloneMissionScheme(MissionScheme givenMissionScheme)
        {
            // Field-by-field copy. missionImage is a reference, so the original and the clone
            // share one Sprite.
            MissionScheme missionScheme = new MissionScheme();
            missionScheme.missionId = givenMissionScheme.missionId;
            missionScheme.missionName = givenMissionScheme.missionName;
            missionScheme.missionImage = givenMissionScheme.missionImage;
            missionScheme.buildName = givenMissionScheme.buildName;
            missionScheme.MissionScore = givenMissionScheme.MissionScore;
            missionScheme.MissionMaxScore = givenMissionScheme.MissionMaxScore;

            return missionScheme;

        }
    }
}
