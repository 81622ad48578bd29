namespace Pathfinding
{
	public interface IWorkItemContext
	{
		/// <summary>
		/// Only queues the fill. EnsureValidFloodFill makes areas correct when they are needed.
		/// </summary>
		void QueueFloodFill ();

		/// <summary>
		/// Ensures all nodes have a valid area. If any graph update objects have recently
		/// been applied or any nodes have been deleted this may trigger a flood fill to assign
		/// the right area to all nodes again.
		/// </summary>
		void EnsureValidFloodFill ();
	}
}
