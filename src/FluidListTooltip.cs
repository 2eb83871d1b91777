using UnityEngine.UIElements;

/// <summary>
/// Lists the fluids a prop takes and marks the one its point carries now; shared by the props'
/// BuildFluidListTooltip and UpdateFluidListTooltip.
/// </summary>
public class FluidListTooltip : TooltipElement
{
    FluidPrototypeId[] fluids;
    Label[] lines;

    public static TooltipElement Build(FluidPrototypeId[] fluids)
    {
        var tooltip = new FluidListTooltip { fluids = fluids, lines = new Label[fluids.Length] };
        tooltip.Add(new Label("Accepts:"));
        for (int i = 0; i < fluids.Length; i++)
        {
            tooltip.lines[i] = new Label("  " + fluids[i]);
            tooltip.Add(tooltip.lines[i]);
        }
        return tooltip;
    }

    public static unsafe void Update(TooltipElement element, ConnectionPoint* cp)
    {
        var tooltip = (FluidListTooltip)element;
        for (int i = 0; i < tooltip.fluids.Length; i++)
        {
            tooltip.lines[i].text = (tooltip.fluids[i] == cp->currentItemType ? "> " : "  ") + tooltip.fluids[i];
        }
    }
}
