/*
 * Static tooltip helpers that list Water, Oxygen and Coolant as accepted fluids. Updating the
 * tooltip marks the one the given point currently carries.
 */
using UnityEngine;

public class EndGoalSinkBehaviour : MonoBehaviour
{
    static readonly FluidPrototypeId[] acceptedFluids = { FluidPrototypeId.Water, FluidPrototypeId.Oxygen, FluidPrototypeId.Coolant };

    public static TooltipElement BuildFluidListTooltip() => FluidListTooltip.Build(acceptedFluids);

    public static unsafe void UpdateFluidListTooltip(TooltipElement tooltip, ConnectionPoint* cp) => FluidListTooltip.Update(tooltip, cp);
}
