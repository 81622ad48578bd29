using UnityEngine;

namespace Pathfinding
{
	/// <summary>
	/// unityThread tells whether the call is on Unity's main thread.
	/// </summary>
	public interface IVersionedMonoBehaviourInternal
	{
		/// <summary>
		/// Upgrade from cached version.
		/// Different scripts in a hierarchy may have different versions.
		/// </summary>
		int OnUpgradeSerializedData(int version, bool unityThread);
	}
}
