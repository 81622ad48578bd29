using UnityEngine;

namespace Dalvavex {
    public class ActiveOnGameOnController : MonoBehaviour {

	// Update is called once per frame
	void Update ()
    {
            if (GameplayController.GameOn)
            {
                if (!gameObject.activeSelf)
                {
                    gameObject.SetActive(true);
                }
            }
            else
            {
                if (gameObject.activeSelf)
                {
                    gameObject.SetActive(false);
                }
            }
    }
}
}
