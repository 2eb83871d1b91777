public struct CanPlacePipeResult
{
    public bool canPlace;
    /// <summary>Whether another path around the obstacle may be tried.</summary>
    public bool allowAltPath;
    public string errorMessage;
}
