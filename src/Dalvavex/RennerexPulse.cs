/*
 * Blinks the alpha of a Text and/or Image on the same object between min and max, at speed units
 * per second, while onOff is true. Awake starts the alpha at max. StartPulse and StopPulse both
 * reset the alpha to max before turning blinking on or off.
 */
using UnityEngine.UI;
using UnityEngine;

namespace Dalvavex 
{
    public class RennerexPulse : MonoBehaviour {

        
        public float speed;
        public float min = 0;
        public float max = 1;
        public bool onOff = true;

        /// <summary>
        /// Direction flag shared by the Text and the Image. It starts false, so the first frames
        /// fade down from max.
        /// </summary>
        bool brightSide;


        Text mText;
        Image mImage;

        void Awake()
        {
            mText = GetComponent<Text>();
            mImage = GetComponent<Image>();

            if (mText != null) {  
                mText.color = new Color(mText.color.r, mText.color.g, mText.color.b, max);
            }
            if (mImage != null) {  
                mImage.color = new Color(mImage.color.r, mImage.color.g, mImage.color.b, max);
            }
        }

        // Update is called once per frame
        void Update () 
        {
            if (onOff) {
            
                if (mText != null) {
                    if (brightSide) {
                        mText.color = new Color(mText.color.r, mText.color.g, mText.color.b, Mathf.Clamp(mText.color.a + speed*Time.deltaTime, min, max));
                        // The exact comparison works because Clamp returns max itself once a step
                        // passes it.
                        if (mText.color.a == max) {
                            brightSide = false;
                        }
                    } else {
                        // With speed 2, min 0 and max 1, one fade takes 0.5 s, so a full blink
                        // cycle takes 1 s.
                        mText.color = new Color(mText.color.r, mText.color.g, mText.color.b, Mathf.Clamp(mText.color.a - speed*Time.deltaTime, min, max));
                        if (mText.color.a == min) {
                            brightSide = true;
                        }
                    }
                }
            
                // When both components exist, the Text block may already have flipped brightSide
                // this frame, so the Image turns at the Text's turning point.
                if (mImage != null) {
                    if (brightSide) {
                        mImage.color = new Color(mImage.color.r, mImage.color.g, mImage.color.b, Mathf.Clamp(mImage.color.a + speed*Time.deltaTime, min, max));
                        if (mImage.color.a == max) {
                            brightSide = false;
                        }
                    } else {
                        mImage.color = new Color(mImage.color.r, mImage.color.g, mImage.color.b, Mathf.Clamp(mImage.color.a - speed*Time.deltaTime, min, max));
                        if (mImage.color.a == min) {
                            brightSide = true;
                        }
                    }
                }
            }
        }

        public void StartPulse()
        {
            // Resetting to max first means every pulse starts from full visibility.
            MaxColor();
            onOff = true;
        }

        public void StopPulse()
        {
            MaxColor();
            onOff = false;
        }

        void MaxColor()
        {
            if (mText != null) {  
                mText.color = new Color(mText.color.r, mText.color.g, mText.color.b, max);
            }
            if (mImage != null) {  
                mImage.color = new Color(mImage.color.r, mImage.color.g, mImage.color.b, max);
            }
        }

    }
}
