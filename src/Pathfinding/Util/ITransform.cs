using UnityEngine;

namespace Pathfinding.Util {
	/// <summary>Transforms points and back between two spaces</summary>
	public interface ITransform {
		Vector3 Transform(Vector3 position);
		/// <summary>
		/// Expected to undo Transform, so a round trip returns the input.
		/// </summary>
		Vector3 InverseTransform(Vector3 position);
	}
}
