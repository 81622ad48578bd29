using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityEngine;


namespace Dalvavex
{
    /// <summary>
    /// Writes score records into a Scores folder under persistentDataPath, one BinaryFormatter file
    /// per game name and id, and lists the files found there for loading.
    /// </summary>
    public static class DalvavexSaveGame
    {


        /// <summary>
        /// Computed once, when the static class is first used.
        /// </summary>
        static string directory = Application.persistentDataPath + "/Scores";

        
        public static bool CanLoad()
        {
            // Creating a missing folder first means that on a first run the method returns false
            // instead of throwing.
            if ( !Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            // Any file in the folder counts, whatever its name or content.
            if (Directory.GetFiles(directory).Length > 0)
                return true;
            else
                return false;
            
        }


        public static void Save()
        {
            BinaryFormatter bf = new BinaryFormatter();
            Directory.CreateDirectory(directory);
            // The file name is built from GameName and GameId, so saving again with the same pair
            // overwrites the earlier record.
            FileStream file = File.Create(directory + "/ save_" + GameController.GameName + "_" + GameController.GameId + ".dat");

            GameStatus gameStatus = new GameStatus();
            gameStatus.game_Name = GameController.GameName;
            gameStatus.game_Id = GameController.GameId;
            // The score is read from MissionController's static, so it reflects whichever mission
            // last changed it.
            gameStatus.game_Score = MissionController.MissionScore;
            // Stored in local time.
            gameStatus.game_Date = System.DateTime.Now;            

            bf.Serialize(file, gameStatus);
            file.Close();
        }
        


        public static List<string> GiveLoadPaths()
        {
            if ( !Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            List<string> list = new List<string>();

            // Paths are full paths, returned in the order Directory.GetFiles yields them, which is
            // not guaranteed to be sorted.
            foreach (string filePath in Directory.GetFiles(directory))
            {
                list.Add(filePath);
            }

            return list;
        }

    }

    /// <summary>
    /// Must keep [Serializable] for BinaryFormatter. Renaming or retyping its fields changes
    /// whether files saved earlier can be read.
    /// </summary>
    [System.Serializable]
    public class GameStatus
    {

        public string game_Name;
        public int game_Id;
        public int game_Score;
        public System.DateTime game_Date;        

    }
}
