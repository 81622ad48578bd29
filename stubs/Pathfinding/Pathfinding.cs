// Stand-in for the pathfinding library: the component and types that the game names, with no path search.
using UnityEngine;

namespace Pathfinding
{
    /// <summary>Holds the transform a unit should move to; nothing here moves it.</summary>
    public class AIDestinationSetter : MonoBehaviour
    {
        public Transform target;
    }

    public class GraphNode { }
    public class Path { }
    public class NavGraph { }
    public struct GraphHitInfo { }
    public struct Progress { }
}

namespace Pathfinding.Serialization
{
    public class GraphSerializationContext { }
}

namespace Pathfinding.Util
{
    public class GraphTransform { }
}

/// <summary>The scene's pathfinding object: active is set in Awake; Scan rebuilds no graph here.</summary>
public class AstarPath : MonoBehaviour
{
    public static AstarPath active;

    void Awake()
    {
        active = this;
    }

    public void Scan() { }
}
