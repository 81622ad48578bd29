using UnityEngine;

namespace Dalvavex {
    public class ActiveOnGameOnController : MonoBehaviour {

	// Update is called once per frame. It switches the children, not this object, so that it keeps
	// running while the game is off and shows them again when the game turns back on.
	void Update ()
    {
        foreach (Transform child in transform)
        {
            if (GameplayController.GameOn)
            {
                // SetActive is only called when the state differs, so each child is toggled once
                // per change rather than every frame.
                if (!child.gameObject.activeSelf)
                {
                    child.gameObject.SetActive(true);
                }
            }
            else
            {
                if (child.gameObject.activeSelf)
                {
                    child.gameObject.SetActive(false);
                }
            }
        }
    }
}
}
