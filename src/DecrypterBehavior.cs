/*
 * Static tooltip helpers that list Coolant and Water as accepted fluids. The update marks
 * whichever of them the given point carries now.
 */
using UnityEngine;

public class DecrypterBehavior : MonoBehaviour
{
    static readonly FluidPrototypeId[] acceptedFluids = { FluidPrototypeId.Coolant, FluidPrototypeId.Water };

    public static TooltipElement BuildFluidListTooltip() => FluidListTooltip.Build(acceptedFluids);

    public static unsafe void UpdateFluidListTooltip(TooltipElement tooltip, ConnectionPoint* cp) => FluidListTooltip.Update(tooltip, cp);
}
