public static class NodeLogic
{
    /// <summary>The other point of an intermediate joint's node, which has two.</summary>
    public static unsafe ConnectionPoint* intermediateGetOtherSide(World world, ConnectionPoint* point)
    {
        var node = point->owner.p;
        return point == node->points ? node->points + 1 : node->points;
    }
}
