/*
 * A single shared table of fluid prototypes, looked up by FluidPrototypeId.
 */
using Unity.Mathematics;

public class FluidPrototypes
{
    public static readonly FluidPrototypes instance = new FluidPrototypes();

    /// <summary>
    /// Rows must follow FluidPrototypeId's declaration order, because the indexer casts the id to
    /// int. An enum member without a row throws IndexOutOfRangeException.
    /// </summary>
    readonly FluidPrototype[] prototypes = {
        new FluidPrototype { color = new float3(0.5f, 0.5f, 0.5f) }, // None
        new FluidPrototype { color = new float3(0.1f, 0.3f, 0.9f) }, // Water
        new FluidPrototype { color = new float3(0.8f, 0.9f, 1.0f) }, // Oxygen
        new FluidPrototype { color = new float3(0.2f, 0.9f, 0.7f) }, // Coolant
        new FluidPrototype { color = new float3(0.9f, 0.5f, 0.1f) }, // Fuel
    };

    public FluidPrototype this[FluidPrototypeId id] => prototypes[(int)id];
}
