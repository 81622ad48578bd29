using UnityEngine;

namespace Pathfinding.Util {
	/// <summary>
	/// Defines a conversion to the current movement plane.
	/// </summary>
	public interface IMovementPlane {
		Vector2 ToPlane(Vector3 p);
		/// <summary>
		/// elevation receives the coordinate off the plane. ToWorld with the default 0 puts the
		/// point on the plane.
		/// </summary>
		Vector2 ToPlane(Vector3 p, out float elevation);
		Vector3 ToWorld(Vector2 p, float elevation = 0f);
	}
}
