using UnityEngine.UIElements;

public class ConnectionPointTooltip : TooltipElement
{
    Label status;

    /// <summary>
    /// The heading says which kind of point this is; the status line is filled in by Update.
    /// </summary>
    public static ConnectionPointTooltip Create(ConnectionPointHandle handle, bool baseCP, bool baseCPTooltip, bool decrypter)
    {
        var tooltip = new ConnectionPointTooltip { status = new Label("") };
        tooltip.Add(new Label(decrypter ? "Decrypter input" : baseCPTooltip ? "Goal input" : baseCP ? "Main connection" : "Connection point"));
        tooltip.Add(tooltip.status);
        tooltip.Update(handle);
        return tooltip;
    }

    public unsafe void Update(ConnectionPointHandle handle)
    {
        var cp = handle.p;
        status.text = (cp->connectedTo != null ? "Connected" : "Not connected") + (cp->satisfied ? ", satisfied" : ", not satisfied");
    }
}
