/*
 * Static tooltip helpers that list Fuel and Coolant as accepted fluids. The update marks the one
 * the given point carries now.
 */
using UnityEngine;

public class UnpackerBoosterBehaviour : MonoBehaviour
{
    static readonly FluidPrototypeId[] acceptedFluids = { FluidPrototypeId.Fuel, FluidPrototypeId.Coolant };

    public static TooltipElement BuildFluidListTooltip() => FluidListTooltip.Build(acceptedFluids);

    public static unsafe void UpdateFluidListTooltip(TooltipElement tooltip, ConnectionPoint* cp) => FluidListTooltip.Update(tooltip, cp);
}
