using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// Props, nodes and connection points live in unmanaged memory, so pointers and handles to them
/// stay valid for the world's whole life.
/// </summary>
public unsafe class World
{
    public WorldData data = new WorldData();
    public List<NodeHandle> nodes = new List<NodeHandle>();

    public PropHandle createProp(PropPrototypeId prototypeId, int nodeCapacity)
    {
        var prop = (Prop*)NativeMemory.AllocZeroed((nuint)sizeof(Prop));
        prop->prototypeId = prototypeId;
        prop->nodes = (NodeHandle*)NativeMemory.AllocZeroed((nuint)nodeCapacity, (nuint)sizeof(NodeHandle));
        return prop;
    }

    /// <summary>
    /// owner may be null for an intermediate joint. The caller fills in the points.
    /// </summary>
    public NodeHandle createNode(Prop* owner, Vector3 position, int pointCount)
    {
        var node = (Node*)NativeMemory.AllocZeroed((nuint)sizeof(Node));
        node->owner = owner;
        node->position = position;
        node->pointCount = pointCount;
        node->points = (ConnectionPoint*)NativeMemory.AllocZeroed((nuint)pointCount, (nuint)sizeof(ConnectionPoint));
        for (int i = 0; i < pointCount; i++)
        {
            node->points[i].owner = node;
        }
        if (owner != null)
        {
            owner->nodes[owner->nodeCount++] = node;
        }
        nodes.Add(node);
        return node;
    }
}
