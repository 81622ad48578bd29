/*
 * Enables the attached Button at startup only when DalvavexSaveGame.CanLoad returns true.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Dalvavex
{
    public class InteractableOnCanLoadController : MonoBehaviour
    {
        Button button;
        public InteractableOnCanLoadController()
        {

        }

        void Awake()
        {
            // Awake runs before Start, so the Button is cached before Start uses it.
            button = GetComponent<Button>();
        }
        void Start()
        {
            // Checked only once; later save changes leave the button unchanged.
            if (DalvavexSaveGame.CanLoad())
            {
                button.interactable = true;
            }
            else
            {
                button.interactable = false;
            }

        }
    }
}
