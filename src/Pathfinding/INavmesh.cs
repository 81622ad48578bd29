/*
 * Lets a navmesh graph pass each of its nodes to a callback.
 */
namespace Pathfinding {
	public interface INavmesh {
		void GetNodes(System.Action<GraphNode> del);
	}
}
