/*
 * Holds a fluid's display data, which is a color stored as a float3.
 */
using Unity.Mathematics;

public class FluidPrototype
{
    public float3 color;
}
