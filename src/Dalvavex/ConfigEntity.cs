/*
 * A named setting asset holding a bool and a float, each with an inspector default; every
 * assignment through EntityBool or EntityFloat immediately calls ConfigController.SaveConfig.
 */
using UnityEngine;

namespace Dalvavex {
	[CreateAssetMenu]
	public class ConfigEntity : ScriptableObject {

		public string entityName;
		public ConfigEntityType configEntityType;
		public bool entityBoolDefault;
		public float entityFloatDefault;

		bool entityBool;
		float entityFloat;


		// Properties
		public bool EntityBool
		{
			get
			{
				return entityBool;
			}
			set
			{
				entityBool = value;

				// Call save
				ConfigController.SaveConfig();
			}
		}

		public float EntityFloat
		{
			get
			{
				return entityFloat;
			}
			set
			{
				entityFloat = value;

				// Call save
				ConfigController.SaveConfig();
			}
		}

		// Methods

		public void SetDefault()
		{
			// Both values go through their setters, so one SetDefault call triggers two saves.
			EntityBool = entityBoolDefault;
			EntityFloat = entityFloatDefault;
		}


	}
}
