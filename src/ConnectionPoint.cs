using System.Runtime.CompilerServices;
using UnityEngine;

public unsafe struct ConnectionPoint
{
    public NodeHandle owner;
    public ConnectionPointHandle connectedTo;
    public ConnectionPointType connectionType;
    public PipeType pipeType;
    /// <summary>The fluid an input wants.</summary>
    public FluidPrototypeId staticItemType;
    /// <summary>The fluid that flows now.</summary>
    public FluidPrototypeId currentItemType;
    public bool satisfied;
    /// <summary>Relative to the owning node's position.</summary>
    public Vector3 relativePosition;

    public Vector3 getPosition(World world) => owner.p->position + relativePosition;

    public ConnectionPointHandle getHandleToSelf() => (ConnectionPoint*)Unsafe.AsPointer(ref this);
}
