/*
 * A 2D line as a point and direction, plus a movement plane choice.
 */
using UnityEngine;

namespace Pathfinding.RVO {
	public struct Line {
		public Vector2 point;
		public Vector2 dir;
	}

	public enum MovementPlane {
		XZ = 0,
		XY = 1
	}
}
