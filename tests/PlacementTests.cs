/*
 * Checks CanPlacePipe.Check, which is called either with two positions and a pipe type or with
 * connection points. Every call puts the player at the origin and passes the same two trailing
 * limits. The tests cover range and length errors, the bend a joint accepts, and which colliders
 * on the path block it.
 */
using System;
using UnityEngine;
using Xunit;

public unsafe class PlacementTests
{
    static readonly Vector3 player = new Vector3();

    static string Check(Vector3 from, Vector3 to) => CanPlacePipe.Check(from, PipeType.Medium, to, player, 10, 5).errorMessage;

    [Fact]
    public void AFreePathIsPlaceableAndRangeAndLengthAreChecked()
    {
        Scene.Start();
        Assert.True(CanPlacePipe.Check(new Vector3(0, 0, 1), PipeType.Medium, new Vector3(0, 0, 3), player, 10, 5).canPlace);
        Assert.Equal("Point out of range", Check(new Vector3(0, 0, 5), new Vector3(0, 0, 10)));
        // Segment lengths: 2 can be placed, 0.5 is too short and 5 is too long.
        Assert.Equal("Pipe segment too short", Check(new Vector3(0, 0, 1), new Vector3(0, 0, 1.5f)));
        Assert.Equal("Pipe segment too long", Check(new Vector3(0, 0, 0), new Vector3(0, 0, 5)));
    }

    [Fact]
    public void AJointRefusesABendSharperThan120DegreesAtEitherEnd()
    {
        Scene.Start();
        var joint = Scene.Point(new Vector3(), ConnectionPointType.IntermediateConnection, null, 2);
        var far = Scene.Point(new Vector3(0, 0, -2), ConnectionPointType.Output);
        Scene.main.game.inputActionManager.connect(joint.p, far.p);
        // open is the joint's second point. The first point already has a pipe heading toward -z.
        var open = joint.p + 1;
        var back = new Vector3(0.5f, 0, -2);
        var result = CanPlacePipe.Check(open, back, player, 10, 5);
        // back lies about 14 degrees off that pipe's direction, so the new pipe would double back.
        // It is refused from either end, with allowAltPath set. (2,0,0), at 90 degrees, passes, as
        // does any direction from a joint that has no pipe yet.
        Assert.Equal(("Pipe path blocked", true), (result.errorMessage, result.allowAltPath));
        Assert.True(CanPlacePipe.Check(open, new Vector3(2, 0, 0), player, 10, 5).canPlace);
        Assert.Equal("Pipe path blocked", CanPlacePipe.Check(back, PipeType.Medium, open, player, 10, 5).errorMessage);
        Assert.True(CanPlacePipe.Check(new Vector3(2, 0, 0), PipeType.Medium, open, player, 10, 5).canPlace);
        var unconnected = Scene.Point(new Vector3(), ConnectionPointType.IntermediateConnection, null, 2);
        Assert.True(CanPlacePipe.Check(unconnected.p + 1, back, player, 10, 5).canPlace);
    }

    [Fact]
    public void CollidersOnThePathBlockUnlessTheyBelongToAnEnd()
    {
        Scene.Start();
        var from = Scene.Point(new Vector3(), ConnectionPointType.Output);
        var to = Scene.Point(new Vector3(0, 0, 4), ConnectionPointType.Input);
        var other = Scene.Point(new Vector3(9, 0, 9), ConnectionPointType.Input);
        string blocker<T>(int layer, Action<T> join) where T : Component, new()
        {
            var go = new GameObject("blocker") { layer = layer };
            // The blocker is 0.3 from the path's line, less than the collider's default 0.5
            // radius, so only its layer and component decide the result. Deactivating it
            // afterwards keeps it out of later casts.
            go.transform.position = new Vector3(0.3f, 0, 2);
            go.AddComponent<SphereCollider>();
            join(go.AddComponent<T>());
            var message = CanPlacePipe.Check(from.p, to.p, player, 10, 5).errorMessage;
            go.SetActive(false);
            return message;
        }
        // Layer 0 is ignored. On layer 1 the blocker is excused only when it belongs to an end: a
        // pipe touching from, from's node sphere, or to's interaction collider.
        Assert.Null(blocker<Light>(0, _ => { }));
        Assert.Equal("Pipe path blocked", blocker<Light>(1, _ => { }));
        Assert.Null(blocker<PipeBody>(1, pipe => pipe.connection = new Connection { a = other, b = from }));
        Assert.Equal("Pipe path blocked", blocker<PipeBody>(1, pipe => pipe.connection = new Connection { a = other, b = other }));
        Assert.Null(blocker<IntermediatePipeSphereBehaviour>(1, sphere => sphere.node = from.p->owner));
        Assert.Null(blocker<ConnectionInteractionCollider>(1, collider => collider.body = Scene.Body(to)));
        Assert.Equal("Pipe path blocked", blocker<ConnectionInteractionCollider>(1, collider => collider.body = Scene.Body(other)));
    }

    [Fact]
    public void AConnectionColliderWithoutABodyAsserts()
    {
        var collider = new GameObject("collider").AddComponent<ConnectionInteractionCollider>();
        // Awake without a body is expected to log an assert message rather than throw.
        Assert.Contains("needs a ConnectionPointBody", Scene.Log(() => collider.gameObject.SendMessage("Awake")));
    }
}
