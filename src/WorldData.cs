/// <summary>
/// Per-world state. PiperMain adds one to currentTick on each fixed update.
/// </summary>
public class WorldData
{
    public ulong currentTick;
}
