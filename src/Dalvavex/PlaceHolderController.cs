/*
 * When enabled, spawns objectToInstantiate under this object's parent at this object's position,
 * then destroys itself.
 */
using UnityEngine;

namespace Dalvavex
{
	public class PlaceHolderController : MonoBehaviour 
	{

		public GameObject objectToInstantiate;
		
		
		void OnEnable () 
		{
			
			GameObject go = Instantiate(objectToInstantiate, gameObject.transform.parent);

			go.transform.position = gameObject.transform.position;

			Destroy(gameObject);

			
		}
		
		
	}
}
