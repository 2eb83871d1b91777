/// <summary>
/// Wraps a raw pointer to a ConnectionPoint. Handles are equal when they hold the same address, and
/// tryGetPointer returns that address as is, so a default handle gives null.
/// </summary>
public unsafe struct ConnectionPointHandle
{
    public ConnectionPoint* p;

    public ConnectionPoint* tryGetPointer() => p;

    public static implicit operator ConnectionPointHandle(ConnectionPoint* pointer) => new ConnectionPointHandle { p = pointer };
    public static bool operator ==(ConnectionPointHandle a, ConnectionPointHandle b) => a.p == b.p;
    public static bool operator !=(ConnectionPointHandle a, ConnectionPointHandle b) => a.p != b.p;
}
