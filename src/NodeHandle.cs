/// <summary>
/// Wraps a raw Node pointer. Handles are equal when they hold the same address, and a default
/// handle holds null.
/// </summary>
public unsafe struct NodeHandle
{
    public Node* p;

    public Node* tryGetPointer() => p;

    public static implicit operator NodeHandle(Node* pointer) => new NodeHandle { p = pointer };
    public static bool operator ==(NodeHandle a, NodeHandle b) => a.p == b.p;
    public static bool operator !=(NodeHandle a, NodeHandle b) => a.p != b.p;
}
