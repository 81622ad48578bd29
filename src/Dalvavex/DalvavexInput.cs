/*
 * Keeps key bindings in a static array of KeyController objects and saves them to keys.dat. Awake
 * copies definedKeys into that array, awakens each controller, loads saved codes, copies them onto
 * the controllers and rebuilds the name-to-code dictionaries. Update raises anyButtonUp and
 * updates every controller each frame. The dictionaries are rebuilt from the controllers whenever
 * they are read, so the controllers hold the real bindings. After a binding changes, ButtonSet
 * captures the controllers' codes and writes the file.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using System.IO;

namespace Dalvavex 
{
    public class DalvavexInput : MonoBehaviour 
    {

        /// <summary>
        /// Keyed by KeyController.KeyMap. Every read rebuilds them from keys, so they mirror the
        /// controllers rather than holding separate state.
        /// </summary>
        static Dictionary<string, KeyCode> primaryKeys;
        static Dictionary<string, KeyCode> secondaryKeys;

        /// <summary>
        /// Overwritten by every instance's Awake. All static members read it, so Awake must have
        /// run before any of them is used.
        /// </summary>
        static KeyController[] keys;

        public KeyController[] definedKeys;
        public UnityEvent anyButtonUp;

        public static Dictionary<string, KeyCode> PrimaryKeys
        {
            get
            {
                // A fresh dictionary is built on each read, so a reference kept from an earlier
                // read does not follow later changes.
                RefreshDictionaries();
                return primaryKeys;
            }

            set
            {
                primaryKeys = value;
                // Entries whose name matches a controller's KeyMap are copied onto that
                // controller. Other entries are dropped at the next read, because the getter
                // rebuilds the dictionary.
                OverrideKeyControllers();
            }
        }
        
        public static Dictionary<string, KeyCode> SecondaryKeys
        {
            get
            {
                RefreshDictionaries();
                return secondaryKeys;
            }

            set
            {
                secondaryKeys = value;
                OverrideKeyControllers();
            }
        }

        // Use this for initialization
        void Awake ()
        {            

            keys = definedKeys;

            // Order matters. Controllers are awakened first. LoadKeys then replaces the
            // dictionaries with the saved codes, and OverrideKeyControllers copies those codes
            // onto the controllers. RefreshDictionaries finally rebuilds the dictionaries from the
            // controllers, which drops saved names that no controller defines.
            AwakeKeys();
            LoadKeys();
            OverrideKeyControllers();
            RefreshDictionaries();   
        }

        // Update is called once per frame
        void Update ()
        {
            
            AnyKey();
            UpdateKeys();
        }

        public void AnyKey()
        {
            // Input.anyKey is true on every frame a key or mouse button is held, so a held key
            // raises the event on each frame.
            if (Input.anyKey) {
                anyButtonUp.Invoke();
            }
        }

        void UpdateKeys()
        {
            foreach (KeyController key in keys) {
                key.Update();
            }
        }

        void AwakeKeys()
        {
            foreach (KeyController key in keys) {
                key.Awake();
            }
        }

        public static KeyController[] GiveButtons()
        {
            return keys;
        }


        /// <summary>
        /// Add throws ArgumentException if two controllers share a KeyMap, so every KeyMap must be
        /// unique.
        /// </summary>
        static void RefreshDictionaries()
        {
            primaryKeys = new Dictionary<string, KeyCode>();
            secondaryKeys = new Dictionary<string, KeyCode>();

            foreach (KeyController key in keys) {
                primaryKeys.Add(key.KeyMap, key.PrimaryCode);
                secondaryKeys.Add(key.KeyMap, key.SecondaryCode);
            }
        }

        /// <summary>
        /// Call this after a binding changes, so the file stores the controllers' current codes.
        /// </summary>
        public static void ButtonSet()
        {
            RefreshDictionaries();
            SaveKeys();
        }


        static void SaveKeys()
        {
            // File.Create truncates an existing keys.dat. The file holds the primary table and
            // then the secondary table, each an Int32 count followed by pairs of a length-prefixed
            // name string and an Int32 key code.
            FileStream file = File.Create(Application.persistentDataPath + "/keys.dat");
            BinaryWriter writer = new BinaryWriter(file);

            KeyBinds keysData = new KeyBinds();         
            keysData.primary_Keys = primaryKeys;              
            keysData.secondary_Keys = secondaryKeys;              

            WriteKeyCodes(writer, keysData.primary_Keys);
            WriteKeyCodes(writer, keysData.secondary_Keys);
            writer.Flush();
            file.Close();
        }

        static void LoadKeys()
        {
            // If no file exists, the codes defined on the controllers stay in effect.
            if (File.Exists(Application.persistentDataPath + "/keys.dat")) 
            {
                FileStream file = File.Open(Application.persistentDataPath + "/keys.dat", FileMode.Open);

                try
                {
                    BinaryReader reader = new BinaryReader(file);
                    KeyBinds keysData = new KeyBinds();
                    keysData.primary_Keys = ReadKeyCodes(reader);
                    keysData.secondary_Keys = ReadKeyCodes(reader);

                    // The statics are assigned only after both tables have been read, so a failed
                    // read never leaves one table loaded and the other not.
                    primaryKeys = keysData.primary_Keys;
                    secondaryKeys = keysData.secondary_Keys;
                }
                catch (System.Exception)
                {
                    // Any read error, such as a truncated file, falls back to the controllers'
                    // current codes.
                    RefreshDictionaries();
                }
                finally
                {
                    // Runs on both the success and failure paths, so the file handle is released
                    // either way.
                    file.Close();
                }
            }
            else
            {
                RefreshDictionaries();
            }

        }

        static void WriteKeyCodes(BinaryWriter writer, Dictionary<string, KeyCode> keyCodes)
        {
            writer.Write(keyCodes.Count);
            foreach (KeyValuePair<string, KeyCode> pair in keyCodes) {
                writer.Write(pair.Key);
                writer.Write((int)pair.Value);
            }
        }

        static Dictionary<string, KeyCode> ReadKeyCodes(BinaryReader reader)
        {
            Dictionary<string, KeyCode> keyCodes = new Dictionary<string, KeyCode>();
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++) {
                string keyName = reader.ReadString();
                // Assigning by indexer means a repeated name overwrites the earlier entry instead
                // of throwing. Codes round-trip by their numeric enum value.
                keyCodes[keyName] = (KeyCode)reader.ReadInt32();
            }
            return keyCodes;
        }

        /// <summary>
        /// Every entry whose name equals a controller's KeyMap is applied to that controller. For
        /// example, a saved Fire entry mapped to Space sets the Fire controller's PrimaryCode to
        /// Space, while a controller absent from the tables keeps its code.
        /// </summary>
        public static void OverrideKeyControllers()
        {
            foreach (KeyController key in keys) {
                foreach (KeyValuePair<string, KeyCode> pair in primaryKeys) {
                    if (pair.Key == key.KeyMap) {
                        key.PrimaryCode = pair.Value;
                    }
                }

                foreach (KeyValuePair<string, KeyCode> pair in secondaryKeys) {
                    if (pair.Key == key.KeyMap) {
                        key.SecondaryCode = pair.Value;
                    }
                }
            }

        }

    }

    /// <summary>
    /// Holds both tables during save and load. The tables are written field by field, not by
    /// serializing this class.
    /// </summary>
    [System.Serializable]
    class KeyBinds
    {
        public Dictionary<string, KeyCode> primary_Keys;
        public Dictionary<string, KeyCode> secondary_Keys;
    }
}
