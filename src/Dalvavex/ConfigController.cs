/*
 * Persists named settings as JSON in config.dat under Application.persistentDataPath. On Start the
 * saved values are copied into the inspector's ConfigEntity objects. If there is no readable file,
 * defaults are set and a new file is written. Other code reads and writes values by entity name
 * through static methods. The setters change memory only, and SaveConfig must be called to store
 * them.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
namespace Dalvavex
{
    /// <summary>
    /// Plain serialisable shape of the file, needed for JsonUtility, which works on fields.
    /// </summary>
    [System.Serializable]
    class Config
    {
        public List<ConfigEntitySave> config_List;
    }
    [System.Serializable]
    class ConfigEntitySave
    {
        public string entity_Name;
        public bool entity_bool;
        public float entity_float;
    }


    public class ConfigController : MonoBehaviour
    {
        public bool testModeSet;
        public ConfigEntity[] configEntities;
        static ConfigEntity[] configStaticEntities;

        static bool testMode;

        void Awake()
        {
            // Copies the inspector values into statics, so the static accessors work once this
            // object has woken.
            TestMode = testModeSet;
            configStaticEntities = configEntities;
        }

        void Start()
        {
            LoadConfig();
        }
        public static bool TestMode
        {
            get
            {
                return testMode;
            }

            set
            {
                testMode = value;
            }
        }

        static   void LoadConfig()
        {
            Config savedConfig = ReadConfigFile();
            if (savedConfig != null)
            {
                // Entities are matched by name. Saved entries with unknown names are ignored, and
                // entities missing from the file keep their current values.
                foreach (ConfigEntity c in configStaticEntities)
                {
                    foreach (ConfigEntitySave e in savedConfig.config_List)
                    {
                        if (e.entity_Name == c.entityName)
                        {
                            c.entityName = e.entity_Name;
                            c.EntityBool = e.entity_bool;
                            c.EntityFloat = e.entity_float;
                            break;
                        }
                    }

                }
            }
            else
            {
                foreach (ConfigEntity c in configStaticEntities)
                {
                    c.SetDefault();
                }
                SaveConfig();
            }
        }
        /// <summary>
        /// Returns null when the file is missing, when JsonUtility throws ArgumentException on bad
        /// JSON, or when the parsed data has no list.
        /// </summary>
        static Config ReadConfigFile()
        {
            string path = Application.persistentDataPath + "/config.dat";
            if (!File.Exists(path))
            {
                return null;
            }
            try
            {
                Config config = JsonUtility.FromJson<Config>(File.ReadAllText(path));
                if (config != null && config.config_List != null)
                {
                    return config;
                }
            }
            catch (System.ArgumentException)
            {
            }
            return null;
        }
        public static void SaveConfig()
        {
            Config config = new Config();

            List<ConfigEntitySave> list = new List<ConfigEntitySave>();
            foreach (ConfigEntity c in configStaticEntities)
            {
                ConfigEntitySave entity = new ConfigEntitySave();
                entity.entity_Name = c.entityName;
                entity.entity_bool = c.EntityBool;
                entity.entity_float = c.EntityFloat;
                list.Add(entity);
            }
            config.config_List = list;

            // Overwrites the whole file with every entity's current values.
            File.WriteAllText(Application.persistentDataPath + "/config.dat", JsonUtility.ToJson(config));
        }
        public static bool GetConfigEntityBoolValue(string givenName)
        {
            bool check = false;
            bool returner = false;
            // There is no break, so if several entities share a name, the last Bool-typed match
            // wins.
            foreach (ConfigEntity c in configStaticEntities)
            {
                if (c.entityName == givenName)
                {
                    if (c.configEntityType == ConfigEntityType.Bool)
                    {
                        returner = c.EntityBool;
                        check = true;
                    }

                }
            }
            if (check)
            {

                return returner;
            }
            else
            {
                // Reached both when the name is absent and when it names a non-Bool entity. The
                // caller then gets false.
                Debug.LogError("ConfigEntity in givenName not found!");
                return returner;

            }
        }
        public static float GetConfigEntityFloatValue(string givenName)
        {
            bool check = false;
            // Returned with an error log when no Float-typed entity has this name.
            float returner = 666;
            foreach (ConfigEntity c in configStaticEntities)
            {
                if (c.entityName == givenName)
                {
                    if (c.configEntityType == ConfigEntityType.Float)
                    {
                        returner = c.EntityFloat;
                        check = true;
                    }

                }
            }
            if (check)
            {

                return returner;
            }
            else
            {
                Debug.LogError("ConfigEntity in givenName not found!");
                return returner;

            }

        }
        public static void SetConfigEntityFloatValue(string givenName, float givenValue)
        {
            foreach (ConfigEntity c in configStaticEntities)
            {
                if (c.entityName == givenName)
                {
                    if (c.configEntityType == ConfigEntityType.Float)
                    {
                        c.EntityFloat = givenValue;
                    }
                    // Stops at the first name match, even when its type is not Float, in which
                    // case nothing changes.
                    break;
                }
            }
        }
        public static void SetConfigEntityBoolValue(string givenName, bool givenValue)
        {
            foreach (ConfigEntity c in configStaticEntities)
            {
                if (c.entityName == givenName)
                {
                    if (c.configEntityType == ConfigEntityType.Bool)
                    {
                        c.EntityBool = givenValue;
                    }
                    break;
                }
            }
        }
    }

}
