/*
 * Asset naming the main menu scene and listing the missions a game is made of.
 */
using UnityEngine;

namespace Dalvavex
{
    [CreateAssetMenu]
    public class GameScheme : ScriptableObject {

        public string mainMenuScene;
        public MissionScheme[] missions;
        
        
    }
}
