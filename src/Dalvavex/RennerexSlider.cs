/*
 * Slides a RectTransform on and off screen from one edge. SetRect must be called first: it stores
 * the rect and parks it one full size outside the chosen edge, optionally stretching it to the
 * screen. ShowHide sets the target state. Update then moves anchoredPosition toward 0 when shown,
 * or toward plus or minus the rect's size when hidden, at animSpeed units per second, clamped so
 * it stops exactly at either end.
 */
using UnityEngine;

namespace Dalvavex 
{
    public class RennerexSlider : MonoBehaviour
    {

        public enum RennerexSliderAlign
        {
            Up,
            Down,
            Right,
            Left
        }

        public RennerexSliderAlign sliderAlign;
        /// <summary>
        /// Measured in anchoredPosition units per second; for example, 1000 moves a 500-tall panel
        /// fully in 0.5 s.
        /// </summary>
        public float animSpeed = 1000;
        public bool isFullScreen;

        /// <summary>
        /// False by default, so the panel stays parked until ShowHide(true) is called.
        /// </summary>
        bool setOn;
        RectTransform objectRect;

        public void SetRect(RectTransform givenRect)
        {
            objectRect = givenRect;
            SetInitialPosition();
        }

        public void ShowHide(bool value)
        {
            setOn = value;
        }

        public bool GiveState()
        {
            return setOn;
        }

        void SetInitialPosition()
        {

            
            // Up parks at plus the height and Down at minus the height; Right parks at plus the
            // width and Left at minus the width. The other axis is set to 0.
            switch (sliderAlign) {  
                case RennerexSliderAlign.Up:
                    objectRect.anchoredPosition = new Vector2 (0.0f, objectRect.sizeDelta.y);
                    FullHeight();
                break;

                case RennerexSliderAlign.Down:
                    objectRect.anchoredPosition = new Vector2 (0.0f, -objectRect.sizeDelta.y);
                    FullHeight();
                break;

                case RennerexSliderAlign.Right:
                    objectRect.anchoredPosition = new Vector2 (objectRect.sizeDelta.x, 0.0f);
                    FullWidth();
                break;

                case RennerexSliderAlign.Left:
                    objectRect.anchoredPosition = new Vector2 (-objectRect.sizeDelta.x, 0.0f);
                    FullWidth();
                break;

                default:
                    // Reachable only if sliderAlign holds a value outside the four named members,
                    // for example one cast from an int.
                    Debug.LogError("RennerexSlider align not found!");
                break;
            }
        }

        void FullHeight()
        {
            if (isFullScreen) {
                // Up and Down stretch the height to Screen.height, and Right and Left stretch the
                // width to Screen.width, both in pixels.
                objectRect.sizeDelta = new Vector2(objectRect.sizeDelta.x, Screen.height);
            } 
        }

        void FullWidth()
        {
            if (isFullScreen) {
                objectRect.sizeDelta = new Vector2(Screen.width, objectRect.sizeDelta.y);
            } 
        }


        void Update()
        {

            // SetRect must come before the first Update, because the Do methods read objectRect
            // without a null check.
            switch (sliderAlign) {  
                case RennerexSliderAlign.Up:
                    DoUp();
                    break;

                case RennerexSliderAlign.Down:
                    DoDown();
                break;

                case RennerexSliderAlign.Right:
                    DoRight();
                break;

                case RennerexSliderAlign.Left:
                    DoLeft();
                break;

                default:
                    Debug.LogError("RennerexSlider align not found!");
                break;
            }
        }

        void DoUp()
        {
            if (setOn) {
                // Shown means y is 0, and the rect moves down from positive y. For example, y 500
                // at speed 1000 over 0.016 s becomes 484.
                if (objectRect.anchoredPosition.y >  0) {                
                    objectRect.anchoredPosition = new Vector2(0, Mathf.Clamp( objectRect.anchoredPosition.y - animSpeed*Time.deltaTime, 0, objectRect.sizeDelta.y));
                }
            } else if (!setOn) {
                // Hiding only moves the rect while y is between 0 and the height; a rect below 0
                // is left where it is.
                if (objectRect.anchoredPosition.y >=  0 && objectRect.anchoredPosition.y < objectRect.sizeDelta.y) {                
                    objectRect.anchoredPosition = new Vector2(0, Mathf.Clamp( objectRect.anchoredPosition.y + animSpeed*Time.deltaTime, 0, objectRect.sizeDelta.y));
                }
            }
            
        }

        void DoDown()
        {
            if (setOn) {
                // Mirror of DoUp: shown is y 0, and hidden is minus the height.
                if (objectRect.anchoredPosition.y <  0) {                
                    objectRect.anchoredPosition = new Vector2(0, Mathf.Clamp( objectRect.anchoredPosition.y + animSpeed*Time.deltaTime, -objectRect.sizeDelta.y, 0));
                }
            } else if (!setOn) {
                if (objectRect.anchoredPosition.y <=  0 && objectRect.anchoredPosition.y > -objectRect.sizeDelta.y) {                
                    objectRect.anchoredPosition = new Vector2(0, Mathf.Clamp( objectRect.anchoredPosition.y - animSpeed*Time.deltaTime, -objectRect.sizeDelta.y, 0));
                }
            }
            
        }

        void DoRight()
        {
            if (setOn) {
                // Same pattern on x: shown is 0, and hidden is plus the width.
                if (objectRect.anchoredPosition.x >  0) {                
                    objectRect.anchoredPosition = new Vector2(Mathf.Clamp( objectRect.anchoredPosition.x - animSpeed*Time.deltaTime, 0, objectRect.sizeDelta.x), 0);
                }
            } else if (!setOn) {
                if (objectRect.anchoredPosition.x >=  0 && objectRect.anchoredPosition.x < objectRect.sizeDelta.x) {                
                    objectRect.anchoredPosition = new Vector2(Mathf.Clamp( objectRect.anchoredPosition.x + animSpeed*Time.deltaTime, 0, objectRect.sizeDelta.x), 0);
                }
            }
        }

        void DoLeft()
        {
            if (setOn) {
                if (objectRect.anchoredPosition.x <  0) {                
                    // Mirror of DoRight: hidden is minus the width.
                    objectRect.anchoredPosition = new Vector2(Mathf.Clamp( objectRect.anchoredPosition.x + animSpeed*Time.deltaTime, -objectRect.sizeDelta.x, 0), 0);
                }
            } else if (!setOn) {
                if (objectRect.anchoredPosition.x <=  0 && objectRect.anchoredPosition.x > -objectRect.sizeDelta.x) {                
                    objectRect.anchoredPosition = new Vector2(Mathf.Clamp( objectRect.anchoredPosition.x - animSpeed*Time.deltaTime, -objectRect.sizeDelta.x, 0), 0);
                }
            }
        }
    }
}
