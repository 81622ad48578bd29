/*
 * Asset of tunable timings and a reduced music volume for muting music while something else plays,
 * and a separate muting time for the switch case.
 */
using UnityEngine;
using UnityEngine.Audio;

namespace Dalvavex {
	[CreateAssetMenu]
	public class AudioSettings : ScriptableObject {


		// Variables

		[Header("Typical mute (like VO)")]
		public float musicMutedVolume = 0.1f;
		public float mutingTime = 0.0f;
		public float unMutingTime = 0.5f;

		[Header("Switch mute (like for 2nd)")]
		public float mutingTimeSpec = 0.5f;


		


	}
}
