using UnityEngine;

namespace Dalvavex
{
    /// <summary>
    /// Holds the scene's borders: the player and projectiles stay within plus or minus these on x and y.
    /// </summary>
    public class BordersController : MonoBehaviour
    {
        #region settables
        public Vector3 maxPlayerPosition;
        public Vector3 maxProjectilePosition;
        #endregion

        static BordersController instance;

        void Awake()
        {
            instance = this;
        }

        #region getters
        public static Vector3 MaxPlayerPosition
        {
            get
            {
                return instance.maxPlayerPosition;
            }
        }

        public static Vector3 MaxProjectilePosition
        {
            get
            {
                return instance.maxProjectilePosition;
            }
        }
        #endregion
    }
}
