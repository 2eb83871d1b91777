/*
 * Gives each pipe type a radius: Small 0.125, Medium 0.25 and Large 0.5, each double the one
 * before.
 */
using System.Collections.Generic;

public static class Constants
{
    public static readonly Dictionary<PipeType, float> pipeTypeRadii = new()
    {
        [PipeType.Small] = 0.125f,
        [PipeType.Medium] = 0.25f,
        [PipeType.Large] = 0.5f,
    };
}
