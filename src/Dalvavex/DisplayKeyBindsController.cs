/*
 * Builds the key-binding screen. Awake finds the child named Content%, and Start lays out one
 * keyControllButton per bind from DalvavexInput inside it through GUIController.Distribute.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Dalvavex
{
    public class DisplayKeyBindsController : MonoBehaviour
    {
        public GameObject keyControllButton;
        public float buttonMargin;
        GameObject container;
        void Awake()
        {
            container = transform.Find("Content%").gameObject;
        }

   
        void Start()
        {
            GUIController.Distribute<KeyController>(DalvavexInput.GiveButtons(), keyControllButton, container, -1, 0, buttonMargin, buttonMargin, buttonMargin, 0);
        }
       


    }
}
