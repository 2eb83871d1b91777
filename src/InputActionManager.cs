/// <summary>The player's actions that change the world.</summary>
public unsafe class InputActionManager
{
    public void connect(ConnectionPoint* a, ConnectionPoint* b)
    {
        // Both directions are set so that each end can find the other. Neither end's previous
        // partner is touched.
        a->connectedTo = b;
        b->connectedTo = a;
    }

    public void disconnect(ConnectionPoint* point)
    {
        // The partner has to be read before the null assignment below, or it would be lost. A
        // point with no partner only clears itself.
        var other = point->connectedTo.tryGetPointer();
        point->connectedTo = null;
        if (other != null)
        {
            other->connectedTo = null;
        }
    }
}
