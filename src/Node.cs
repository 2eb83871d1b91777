/*
 * A node in unmanaged memory: a position and a block of pointCount connection points. The index
 * given to getConnectionPoint must lie in [0, pointCount). getHandleToSelf is meaningful only when
 * called on the node in place through its pointer, not on a copy.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public unsafe struct Node
{
    /// <summary>None for an intermediate joint between pipes.</summary>
    public PropHandle owner;
    public Vector3 position;
    public ConnectionPoint* points;
    public int pointCount;

    public ConnectionPointHandle getConnectionPoint(int index) => points + index;

    public NodeHandle getHandleToSelf() => (Node*)Unsafe.AsPointer(ref this);
}
