/*
 * Keeps a static reference to itself so other code can set the super HP slider through the static
 * Update without holding a reference.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dalvavex
{
    public class SuperHPGUIController : MonoBehaviour
    {
        #region private
        private Slider hpSlider;
        #endregion

        #region public
        public static SuperHPGUIController instance;
        #endregion

        #region necessary methods
        private void Awake()
        {
            // The slider must be a direct child with exactly this name; otherwise Find returns
            // null and reading gameObject throws.
            hpSlider = transform.Find("SuperHPSlider%").gameObject.GetComponent<Slider>();
            instance = this;
        }
        #endregion

        #region public methods
        /// <summary>
        /// Requires Awake to have run first, because instance is used without a check. div is
        /// written straight into the slider value.
        /// </summary>
        public static void Update(float div)
        {
            if (instance.hpSlider != null)
            {
                instance.hpSlider.value = div;
            }
            else
            {
                Debug.LogError("hpSlider == null");
            }
        }
        #endregion
    }
}
