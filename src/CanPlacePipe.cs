/*
 * Decides whether a pipe segment between two points can be placed and returns a result holding the
 * reason when it cannot. Each public Check overload resolves any ConnectionPoint pointer to a
 * world position and funnels into CheckCore. CheckCore first runs the range and length tests, then
 * the bend-angle test at intermediate joints, then a sphere cast along the segment. Blocking
 * failures set allowAltPath; range and length failures do not.
 */
using Unity.Mathematics;
using UnityEngine;

public static class CanPlacePipe
{
    // Degrees. If the pipe reaches this angle between incoming/outgoing pipes then it can't be placed. Eg, 100° pipe path <- <* -> 100° is okay
    const float angleLimit = 120;

    /// <summary>
    /// All comparisons use squared lengths, which avoids square roots; each bound is squared to
    /// match.
    /// </summary>
    static CanPlacePipeResult CheckCommon(Vector3 from, Vector3 to, Vector3 playerPos, float interactDistance, float maxLength, float minLength)
    {
        // Only the target end is range-checked against the player, and a point exactly at
        // interactDistance is already out of range.
        if (Vector3.SqrMagnitude(playerPos - to) >= interactDistance * interactDistance)
        {
            return new CanPlacePipeResult
            {
                canPlace = false,
                errorMessage = "Point out of range"
            };
        }

        float sqrLength = (from - to).sqrMagnitude;
        if (sqrLength < minLength * minLength)
        {
            return new CanPlacePipeResult
            {
                canPlace = false,
                errorMessage = "Pipe segment too short"
            };
        }
        
        // Length equal to maxLength fails, so the usable range is minLength inclusive to maxLength
        // exclusive.
        if (sqrLength >= maxLength * maxLength)
        {
            return new CanPlacePipeResult
            {
                canPlace = false,
                errorMessage = "Pipe segment too long"
            };
        }
        
        return new CanPlacePipeResult
        {
            canPlace = true,
        };
    }

    /// <summary>
    /// A null to-pointer means the segment ends at a free position, so only the start joint gets a
    /// bend check and blocker exemptions.
    /// </summary>
    unsafe public static CanPlacePipeResult Check(ConnectionPoint* from, Vector3 to, Vector3 playerPos, float interactDistance, float maxLength)
    {
        var world = PiperMain.p.game.world;
        return CheckCore(from, from->getPosition(world), from->pipeType, null, to, playerPos, interactDistance, maxLength);
    }

    unsafe public static CanPlacePipeResult Check(ConnectionPoint* from, ConnectionPoint* to, Vector3 playerPos, float interactDistance, float maxLength)
    {
        var world = PiperMain.p.game.world;
        return CheckCore(from, from->getPosition(world), from->pipeType, to, to->getPosition(world), playerPos, interactDistance, maxLength);
    }

    /// <summary>
    /// A null from-pointer means the segment starts from a free position with an explicit pipe
    /// type.
    /// </summary>
    public static unsafe CanPlacePipeResult Check(Vector3 fromPos, PipeType pipeType, Vector3 to, Vector3 playerPos, float interactDistance, float maxLength)
    {
        return CheckCore(null, fromPos, pipeType, null, to, playerPos, interactDistance, maxLength);
    }

    public static unsafe CanPlacePipeResult Check(Vector3 fromPos, PipeType pipeType, ConnectionPoint* to, Vector3 playerPos, float interactDistance, float maxLength)
    {
        var world = PiperMain.p.game.world;
        return CheckCore(null, fromPos, pipeType, to, to->getPosition(world), playerPos, interactDistance, maxLength);
    }

    unsafe static CanPlacePipeResult CheckCore(ConnectionPoint* from, Vector3 fromPos, PipeType pipeType, ConnectionPoint* to, Vector3 toPos, Vector3 playerPos, float interactDistance, float maxLength)
    {
        var world = PiperMain.p.game.world;
        var radius = Constants.pipeTypeRadii[pipeType];
        // The minimum length is just over the pipe diameter; a radius of 0.25 gives 0.5025, so a
        // 0.5 m segment is too short.
        var minLength = radius * 2.01f;

        var common = CheckCommon(fromPos, toPos, playerPos, interactDistance, maxLength, minLength);
        if (!common.canPlace) { return common; }

        // Each end is checked as a joint, with the opposite end as the outgoing direction, so a
        // sharp bend at either end blocks placement.
        if (from != null && BendTooSharp(world, from, fromPos, toPos)) {
            return new CanPlacePipeResult { canPlace = false, allowAltPath = true, errorMessage = "Pipe path blocked" };
        }
        if (to != null && BendTooSharp(world, to, toPos, fromPos)) {
            return new CanPlacePipeResult { canPlace = false, allowAltPath = true, errorMessage = "Pipe path blocked" };
        }
        
        var distance = Vector3.Distance(fromPos, toPos);
        Vector3 direction = Vector3.Normalize(toPos - fromPos);

        // The cast uses half the pipe radius, so it tests a narrower tube than the pipe itself.
        var hits = Physics.SphereCastAll(fromPos, radius * 0.5f, direction, distance, -20482);

        foreach (var hit in hits) {
            if (IsBlocking(hit, from, to)) { // hit blocker, but not if it's the terminating connection or a node that owns it.
                return new CanPlacePipeResult { canPlace = false, allowAltPath = true, errorMessage = "Pipe path blocked" };
            }
        }

        return new CanPlacePipeResult {
            canPlace = true,
        };
    }

    /// <summary>
    /// Returns false, which allows the bend, unless the joint is an intermediate connection whose
    /// other side already leads somewhere.
    /// </summary>
    unsafe static bool BendTooSharp(World world, ConnectionPoint* joint, Vector3 jointPos, Vector3 otherEndPos)
    {
        if (joint->connectionType != ConnectionPointType.IntermediateConnection) { return false; }
        var thisSide = NodeLogic.intermediateGetOtherSide(world, joint);
        // The incoming direction comes from the point connected to the joint node's other side,
        // which is the far end of the existing pipe.
        var otherSide = thisSide->connectedTo.tryGetPointer();
        if (otherSide == null) { return false; }
        var ingoing = jointPos - otherSide->getPosition(world);
        var outgoing = otherEndPos - jointPos;
        // Vector3.Angle gives 0 for a straight run and 180 for a full reversal; incoming (1,0,0)
        // and outgoing (-1,1,0) give 135°, which exceeds the 120° limit and is rejected.
        var angle = Vector3.Angle(ingoing, outgoing);
        return angle > angleLimit;
    }

    /// <summary>
    /// A hit blocks unless it belongs to a pipe touching one of the segment's endpoints, or to a
    /// sphere or connection collider of a node that owns one of them.
    /// </summary>
    unsafe static bool IsBlocking(RaycastHit hit, ConnectionPoint* from, ConnectionPoint* to) {
        PipeBody pipeBody = hit.transform.GetComponentInParent<PipeBody>();
        if (pipeBody != null) {
            if (PipeBodyTouches(pipeBody, from) || PipeBodyTouches(pipeBody, to)) { return false; } // The connection you're trying to make can be the other end of an existing pipe.
        }

        // Components are searched upward from the hit, so colliders on child objects still map to
        // their owner.
        IntermediatePipeSphereBehaviour sphere = hit.transform.GetComponentInParent<IntermediatePipeSphereBehaviour>();
        if (sphere != null) {
            var node = sphere.getNode();
            if (OwnsNode(from, node) || OwnsNode(to, node)) { return false; }
        }

        ConnectionInteractionCollider connectionCollider = hit.transform.GetComponentInParent<ConnectionInteractionCollider>();
        if (connectionCollider != null) {
            var node = connectionCollider.GetConnectionPoint().owner.getNode();
            if (OwnsNode(from, node) || OwnsNode(to, node)) { return false; }
        }

        return true;
    }

    /// <summary>
    /// A null point touches nothing, which lets CheckCore pass null for free-position ends.
    /// </summary>
    unsafe static bool PipeBodyTouches(PipeBody pipeBody, ConnectionPoint* point) {
        if (point == null) { return false; }
        if (pipeBody.connection.a.p == point || pipeBody.connection.b.p == point) { return true; }
        // For an intermediate point, a pipe sharing either end's owner node counts, since such a
        // node's other side holds the existing pipe.
        if (point->connectionType == ConnectionPointType.IntermediateConnection) {
            if (pipeBody.connection.a.p->owner == point->owner || pipeBody.connection.b.p->owner == point->owner) { return true; }
        }
        // Otherwise only a pipe whose two ends both belong to the point's own node is excluded.
        return pipeBody.connection.a.p->owner == point->owner && pipeBody.connection.b.p->owner == point->owner;
    }

    /// <summary>
    /// Compares the point's owner handle against the node's own handle.
    /// </summary>
    unsafe static bool OwnsNode(ConnectionPoint* point, Node* node) {
        return point != null && point->owner == node->getHandleToSelf();
    }
}
