/// <summary>
/// Wraps a raw Prop pointer. Handles are equal when they hold the same address, and a default
/// handle holds null.
/// </summary>
public unsafe struct PropHandle
{
    public Prop* p;

    public Prop* tryGetPointer() => p;

    public static implicit operator PropHandle(Prop* pointer) => new PropHandle { p = pointer };
    public static bool operator ==(PropHandle a, PropHandle b) => a.p == b.p;
    public static bool operator !=(PropHandle a, PropHandle b) => a.p != b.p;
}
