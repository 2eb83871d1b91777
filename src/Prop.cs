/// <summary>
/// A prop's kind and its nodes, kept in an unmanaged array. The index given to getNode must be
/// below nodeCount.
/// </summary>
public unsafe struct Prop
{
    public PropPrototypeId prototypeId;
    public NodeHandle* nodes;
    public int nodeCount;

    public NodeHandle getNode(int index) => nodes[index];
}
