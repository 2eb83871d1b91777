/// <summary>A pipe's two ends.</summary>
public struct Connection
{
    public ConnectionPointHandle a;
    public ConnectionPointHandle b;
}
