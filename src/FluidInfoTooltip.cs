/*
 * Builds a one-line tooltip that names a fluid by its enum name, such as "Fluid: Water".
 */
using UnityEngine.UIElements;

public class FluidInfoTooltip : TooltipElement
{
    public static FluidInfoTooltip Create(FluidPrototypeId fluid)
    {
        var tooltip = new FluidInfoTooltip();
        tooltip.Add(new Label("Fluid: " + fluid));
        return tooltip;
    }
}
