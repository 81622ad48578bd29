/*
 * Declares the contracts and small types shared by the A* pathfinding code: path modifiers,
 * traversal rules, raycastable and transformed graphs, internal graph lifecycle hooks, callback
 * delegates, and enums for settings and path state. Only declarations are here; implementing types
 * supply the behaviour.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Pathfinding;
using Pathfinding.Serialization;

namespace Pathfinding
{
	public interface IPathModifier {
		/// <summary>
		/// Exposes a number used to rank modifiers against one another.
		/// </summary>
		int Order { get; }
		/// <summary>Called before <see cref="Apply"/> is called</summary>
		void PreProcess(Path path);
		/// <summary>Modifies the path</summary>
		void Apply(Path path);
	}

	public interface ITraversalProvider {
		/// <summary>
		/// Decides for each node whether the given path may enter it; together with
		/// GetTraversalCost it lets a path set both reachability and extra cost.
		/// </summary>
		bool CanTraverse(Path path, GraphNode node);

		/// <summary>
		/// Returns an extra traversal cost for the node.
		/// </summary>
		uint GetTraversalCost(Path path, GraphNode node);
	}

	public interface IRaycastableGraph {
		/// <summary>
		/// The later overloads add a starting node hint, hit details and a list that collects the
		/// traversed nodes.
		/// </summary>
		bool Linecast(Vector3 start, Vector3 end);
		bool Linecast(Vector3 start, Vector3 end, GraphNode hint);
		bool Linecast(Vector3 start, Vector3 end, GraphNode hint, out GraphHitInfo hit);
		bool Linecast(Vector3 start, Vector3 end, GraphNode hint, out GraphHitInfo hit, List<GraphNode> trace);
	}

	public interface IGraphInternals {
		void OnDestroy();
		void DestroyAllNodes();
		IEnumerable<Progress> ScanInternal();
		void SerializeExtraInfo(GraphSerializationContext ctx);
		void DeserializeExtraInfo(GraphSerializationContext ctx);
		void PostDeserialization(GraphSerializationContext ctx);
		void DeserializeSettingsCompatibility(GraphSerializationContext ctx);
	}

	public interface ITransformedGraph {
		Pathfinding.Util.GraphTransform transform { get; }
	}

	public delegate void OnGraphDelegate(NavGraph graph);
	public delegate void OnPathDelegate(Path p);
	public delegate void OnScanDelegate(AstarPath script);
	public delegate void OnScanStatus(Progress progress);

	public enum CloseToDestinationMode {
		Stop = 0,
		ContinueToExactDestination = 1
	}

	public enum ColliderType {
		Sphere = 0,
		Capsule = 1,
		Ray = 2
	}

	public enum GraphDebugMode {
		Areas = 0,
		G = 1,
		H = 2,
		F = 3,
		Penalty = 4,
		Connections = 5,
		Tags = 6
	}

	/// <summary>
	/// Values combine like bit flags: SeparateAndUnityInit (3) is SeparateThread (1) plus UnityInit
	/// (2), and UnityPost uses the separate bit 4.
	/// </summary>
	public enum GraphUpdateThreading {
		UnityThread = 0,
		SeparateThread = 1,
		UnityInit = 2,
		UnityPost = 4,
		SeparateAndUnityInit = 3
	}

	public enum Heuristic {
		Manhattan = 0,
		DiagonalManhattan = 1,
		Euclidean = 2,
		None = 3
	}

	public enum HeuristicOptimizationMode {
		None = 0,
		Random = 1,
		RandomSpreadOut = 2,
		Custom = 3
	}

	public enum InspectorGridMode {
		Grid = 0,
		IsometricGrid = 1,
		Hexagonal = 2,
		Advanced = 3
	}

	/// <summary>
	/// The numbers are ids, not neighbour counts: Four is 0 and Six is 2.
	/// </summary>
	public enum NumNeighbours {
		Four = 0,
		Eight = 1,
		Six = 2
	}

	public enum PathCompleteState {
		NotCalculated = 0,
		Error = 1,
		Complete = 2,
		Partial = 3
	}

	public enum PathLog {
		None = 0,
		Normal = 1,
		Heavy = 2,
		InGame = 3,
		OnlyErrors = 4
	}

	public enum PathState {
		Created = 0,
		PathQueue = 1,
		Processing = 2,
		ReturnQueue = 3,
		Returned = 4
	}

	public enum RayDirection {
		Up = 0,
		Down = 1,
		Both = 2
	}

	/// <summary>
	/// Backed by byte, so each stored value takes one byte.
	/// </summary>
	public enum Side : byte {
		Colinear = 0,
		Left = 1,
		Right = 2
	}
}
