/*
 * Keeps a static handle to this component. Awake finds the AmmoSlider% child below it, and the
 * static Update then sets the slider's value.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dalvavex
{
    public class AmmoGUIController : MonoBehaviour
    {
        #region private
        private Slider ammoSlider;
        #endregion

        #region public
        public static AmmoGUIController instance;
        #endregion

        #region necessary methods
        private void Awake()
        {
            // The slider must be a child of this object called AmmoSlider%.
            ammoSlider = transform.Find("AmmoSlider%").gameObject.GetComponent<Slider>();
            instance = this;
        }
        #endregion

        #region public methods
        public static void Update(float div)
        {
            if (instance.ammoSlider != null)
            {
                instance.ammoSlider.value = div;
            }
            else
            {
                Debug.LogError("ammoSlider == null");
            }
        }
        #endregion
    }
}
