/*
 * A UI row for rebinding one KeyController. Attach shows the controller's name and both codes.
 * Clicking either button asks the controller to wait for a new key and marks that button's text
 * red and pulsing. ReloadMe shows the current codes again, restores the original color and stops
 * both pulses.
 */
using UnityEngine.UI;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

namespace Dalvavex 
{
    public class KeyControllerButton : MonoBehaviour, IAttachable<KeyController>
    {
        // Variables

        // -------------------------
        // Private 

        KeyController keyController;
        /// <summary>
        /// Read from the primary text only, then used to restore both texts, so both are assumed to
        /// start with the same color.
        /// </summary>
        Color buttonTextColor;



        // -------------------------
        // Public

        public Text labelText;
        public Text primaryButtonText;
        public Text secondaryButtonText;

        // -------------------------




        // Methods

        // -------------------------
        // Private
        RennerexPulse primaryButtonPulse;
        RennerexPulse secondaryButtonPulse;


        void Awake()
        {
            buttonTextColor = primaryButtonText.color;
            // Both button texts need a RennerexPulse component, because the click and reload
            // handlers call it without a null check.
            primaryButtonPulse = primaryButtonText.gameObject.GetComponent<RennerexPulse>();
            secondaryButtonPulse = secondaryButtonText.gameObject.GetComponent<RennerexPulse>();
        }

        // -------------------------
        // Public
        public void Attach(KeyController givenKeyController)
        {
            // Attach must run after Awake, because ReloadMe uses the pulse references that Awake
            // fills.
            keyController = givenKeyController;
            labelText.text = keyController.KeyMap;
            ReloadMe();
        }



        public void PrimaryClicked() 
        {            
            keyController.WaitForPrimaryKey(this);
            // The placeholder stays until ReloadMe replaces it with the code name.
            primaryButtonText.text = "???";
            primaryButtonText.color = Color.red;
            primaryButtonPulse.StartPulse();
        }

        public void SecondaryClicked() 
        {
            keyController.WaitForSecondaryKey(this);
            secondaryButtonText.text = "???";
            secondaryButtonText.color = Color.red;
            secondaryButtonPulse.StartPulse();
        }


        public void ReloadMe()
        {
            // Shows KeyCode enum names such as Space or Mouse0.
            primaryButtonText.text = keyController.PrimaryCode.ToString();
            secondaryButtonText.text = keyController.SecondaryCode.ToString();

            primaryButtonText.color = buttonTextColor;
            secondaryButtonText.color = buttonTextColor;
            // StopPulse also resets alpha to the pulse's max, so both texts end fully visible,
            // including the one that was not being rebound.
            primaryButtonPulse.StopPulse();
            secondaryButtonPulse.StopPulse();
        }
    }

}
