public class InteractionMode
{
    /// <summary>NaN when no override is set.</summary>
    public static float interactDistanceGlobalOverride = float.NaN;
}
