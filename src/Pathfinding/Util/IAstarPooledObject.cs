/*
 * Marks a pooled object with a single OnEnterPool callback.
 */
namespace Pathfinding.Util {
	public interface IAstarPooledObject {
		void OnEnterPool();
	}
}
