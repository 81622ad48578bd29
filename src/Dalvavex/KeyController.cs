/*
 * Holds one input binding with a primary and a secondary key. It is a plain serializable class, so
 * an owner must call its Awake and Update. Update fires buttonUp when either key is released and
 * buttonHold on every frame either key is held. WaitForPrimaryKey or WaitForSecondaryKey arms a
 * rebind instead: the next key pressed is stored, the waiting KeyControllerButton is told to
 * ReloadMe, and DalvavexInput.ButtonSet is called.
 */
using UnityEngine;

namespace Dalvavex {
    [System.Serializable]
    public class KeyController {
        public string keyMap;
        public KeyCode primaryDefault;
        public KeyCode secondaryDefault;
        private KeyCode primaryCode;
        private KeyCode secondaryCode;
        private bool isWaitingPrimary;
        private bool isWaitingSecondary;
        public UnityEngine.Events.UnityEvent buttonUp;
        public UnityEngine.Events.UnityEvent buttonHold;
        private KeyControllerButton waitingButton;


        /// <summary>
        /// Only codes that are still None take their defaults, so codes set earlier through
        /// PrimaryCode or SecondaryCode are kept.
        /// </summary>
        public void Awake () {
            if (primaryCode == KeyCode.None) {
                primaryCode = primaryDefault;
            }
            if (secondaryCode == KeyCode.None) {
                secondaryCode = secondaryDefault;
            }
        }

        public void Update () {
            // While a rebind is pending, neither buttonUp nor buttonHold fires.
            if (isWaitingPrimary || isWaitingSecondary) {
                AssignButton();
            } else {
                if (GetKeyUp()) {
                    buttonUp.Invoke();
                }
                if (GetKeyHold()) {
                    buttonHold.Invoke();
                }
            }            
        }

        private bool GetKeyUp () {
            // Either key counts, so binding the same key twice behaves like a single binding.
            bool primary = Input.GetKeyUp(primaryCode);
            bool secondary = Input.GetKeyUp(secondaryCode);
            if (primary || secondary) {
                return true;
            } else {
                return false;
            }
        }

        private bool GetKeyHold () {
            bool primary = Input.GetKey(primaryCode);
            bool secondary = Input.GetKey(secondaryCode);
            if (primary || secondary) {
                return true;
            } else {
                return false;
            }
        }

        private void AssignButton () {
            if (isWaitingPrimary) {
                if (Input.anyKeyDown) {
                    // Every KeyCode is tested, including the mouse buttons. If several went down
                    // in the same frame, the one tested last wins.
                    foreach (KeyCode kcode in System.Enum.GetValues(typeof(KeyCode))) {
                      if (Input.GetKeyDown(kcode)) {
                        primaryCode = kcode;
                      }
                    }
                    waitingButton.ReloadMe();
                    isWaitingPrimary = false;
                    DalvavexInput.ButtonSet();
                }
            }

            // This block checks Input.anyKeyDown separately, so if both waits were armed, one
            // press would fill both slots in the same frame.
            if (isWaitingSecondary) {
                if (Input.anyKeyDown) {
                    foreach (KeyCode kcode in System.Enum.GetValues(typeof(KeyCode))) {
                      if (Input.GetKeyDown(kcode)) {
                        secondaryCode = kcode;
                      }
                    }
                    waitingButton.ReloadMe();
                    isWaitingSecondary = false;
                    DalvavexInput.ButtonSet();
                }
            }
        }

        /// <summary>
        /// A null button is only logged and no rebind is armed, because AssignButton later calls
        /// ReloadMe on the stored button.
        /// </summary>
        public void WaitForPrimaryKey (KeyControllerButton givenKeyButton) {
            if (givenKeyButton == null) {
                Debug.LogError("givenKeyButton== null");
            } else {
                waitingButton = givenKeyButton;
                isWaitingPrimary = true;
            }
        }

        public void WaitForSecondaryKey (KeyControllerButton givenKeyButton) {
            if (givenKeyButton == null) {
                Debug.LogError("givenKeyButton== null");
            } else {
                waitingButton = givenKeyButton;
                isWaitingSecondary = true;
            }
        }

        public string KeyMap {
            get {return keyMap;}
        }
        public KeyCode PrimaryCode {
            get {return primaryCode;}
            set {primaryCode = value;}
        }
        public KeyCode SecondaryCode {
            get {return secondaryCode;}
            set {secondaryCode = value;}
        }
    }
}
