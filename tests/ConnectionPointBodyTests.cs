/*
 * Exercises ConnectionPointBody in a live world built by Scene: its setup and connection rules,
 * the fluid colour and particles that Update sets, and the tooltips it builds for pipe
 * connections. Tick puts the world on the body's own tick before calling Update. PropBody places a
 * point on a prop node, so tooltips can be compared by prop, point type and node. Every test calls
 * Scene.Start first, because the world and the input action manager come from PiperMain.p.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public unsafe class ConnectionPointBodyTests
{
    /// <summary>
    /// Sets currentTick to a value congruent to the entity id modulo 6, which the fluid test shows
    /// is the tick Update acts on. For example, id 14 gives tick 8, and 8 % 6 == 14 % 6. The +6
    /// base lets that test use +5 for the tick just before without going below zero.
    /// </summary>
    static void Tick(ConnectionPointBody body)
    {
        PiperMain.p.game.world.data.currentTick = EntityId.ToULong(body.gameObject.GetEntityId()) % 6 + 6;
        body.Update();
    }

    [Fact]
    public void SetupScalesTheBodyHidesTheArrowAndOnlyFreePointsConnect()
    {
        Scene.Start();
        var point = Scene.Point(new Vector3(), ConnectionPointType.Output);
        point.p->pipeType = PipeType.Large;
        var body = Scene.Body(point);
        var other = Scene.Body(Scene.Point(new Vector3(), ConnectionPointType.Input));
        Scene.Near(new Vector3(2, 2, 2), body.transform.localScale);
        Assert.False(body.hologramArrow.gameObject.activeSelf);
        body.SetArrowVisability(true);
        Assert.True(body.hologramArrow.gameObject.activeSelf);
        // A body refuses itself, accepts a free input, and refuses that input once the input
        // action manager has connected the two.
        Assert.False(body.CanConnectTo(body));
        Assert.True(body.CanConnectTo(other));
        PiperMain.p.game.inputActionManager.connect(point.p, other.getConnectionPoint());
        Assert.False(body.CanConnectTo(other));
    }

    [Fact]
    public void UpdateShowsTheFluidOnItsOwnTickOnly()
    {
        var main = Scene.Start();
        var point = Scene.Point(new Vector3(), ConnectionPointType.Input);
        // The static type differs from the current type, so the checks below show which one drives
        // the display: all of them expect Water.
        point.p->staticItemType = FluidPrototypeId.Water;
        point.p->currentItemType = FluidPrototypeId.Fuel;
        var body = Scene.Body(point);
        var block = new MaterialPropertyBlock();
        // This property sits on slot 1, the slot Scene.Body sets as fluidMatIndex. It must still
        // read 3 after Update, so Update has to edit the existing block rather than replace it.
        block.SetFloat("_Other", 3);
        body.fluidRenderer.SetPropertyBlock(block, 1);

        // This is one tick before the body's own tick, so the particles must stay off. A single
        // FixedUpdate then advances the tick onto the body's own tick.
        main.game.world.data.currentTick = EntityId.ToULong(body.gameObject.GetEntityId()) % 6 + 5;
        body.Update();
        Assert.False(body.inputParticles.isPlaying);
        Scene.FixedUpdates(1);
        body.Update();
        body.fluidRenderer.GetPropertyBlock(block, 1);
        var water = (Vector3)FluidPrototypes.instance[FluidPrototypeId.Water].color;
        var emission = block.GetVector("_EmissionColor");
        // The emission RGB is expected to be the Water colour doubled, with w equal to 1, while
        // the particles start in the plain Water colour.
        Scene.Near(water * 2, new Vector3(emission.x, emission.y, emission.z));
        Assert.Equal((1f, 3f), (emission.w, block.GetFloat("_Other")));
        Assert.True(body.inputParticles.isPlaying);
        var color = body.inputParticles.main.startColor.color;
        Scene.Near(water, new Vector3(color.r, color.g, color.b));
    }

    [Fact]
    public void ParticlesFollowTheTypeTheConnectionAndTheOutputsState()
    {
        Scene.Start();
        var output = Scene.Body(Scene.Point(new Vector3(), ConnectionPointType.Output));
        output.getConnectionPoint()->satisfied = true;
        Tick(output);
        Assert.True(output.outputParticles.isPlaying);
        output.getConnectionPoint()->satisfied = false;
        Tick(output);
        Assert.False(output.outputParticles.isPlaying);

        var input = Scene.Body(Scene.Point(new Vector3(), ConnectionPointType.Input));
        Tick(input);
        // Once the input is connected, its particles are stopped and emptied. A joint shows no
        // particles on either system.
        PiperMain.p.game.inputActionManager.connect(input.getConnectionPoint(), output.getConnectionPoint());
        Tick(input);
        Assert.Equal((false, 0), (input.inputParticles.isPlaying, input.inputParticles.particleCount));

        var joint = Scene.Body(Scene.Point(new Vector3(), ConnectionPointType.IntermediateConnection));
        Tick(joint);
        Assert.Equal(0, joint.inputParticles.particleCount + joint.outputParticles.particleCount);
    }

    /// <summary>
    /// Each loop pass adds a point on a further node of the prop, so the returned point lies after
    /// `node` others. wanted becomes the returned point's static item type.
    /// </summary>
    static ConnectionPointBody PropBody(PropPrototypeId id, ConnectionPointType type, int node = 0, FluidPrototypeId wanted = FluidPrototypeId.None)
    {
        var prop = PiperMain.p.game.world.createProp(id, node + 1);
        for (int i = 0; i < node; i++) { Scene.Point(new Vector3(), type, prop.p); }
        var point = Scene.Point(new Vector3(), type, prop.p);
        point.p->staticItemType = wanted;
        return Scene.Body(point);
    }

    static string[] Kinds(ConnectionPointBody body) => body.createTooltips(TooltipRequestTags.PipeConnection).Select(t => t.GetType().Name).ToArray();

    [Fact]
    public void TooltipsShowTheStatusAndTheSinksFluids()
    {
        Scene.Start();
        var sink = PropBody(PropPrototypeId.EndGoalSink, ConnectionPointType.Input);
        Assert.Empty(sink.createTooltips(TooltipRequestTags.None));
        var tooltips = sink.createTooltips(TooltipRequestTags.PipeConnection);
        Assert.Equal(new[] { "Goal input", "Not connected, not satisfied" }, Scene.Texts(tooltips[0]));
        Assert.Contains("  Oxygen", Scene.Texts(tooltips[1]));

        var cp = sink.getConnectionPoint();
        PiperMain.p.game.inputActionManager.connect(cp, Scene.Point(new Vector3(), ConnectionPointType.Output).p);
        cp->currentItemType = FluidPrototypeId.Oxygen;
        sink.updateTooltips(TooltipRequestTags.PipeConnection);
        Assert.Equal("Connected, not satisfied", Scene.Texts(tooltips[0])[1]);
        Assert.Contains("> Oxygen", Scene.Texts(tooltips[1]));
    }

    [Fact]
    public void EachPropAddsItsOwnFluidTooltip()
    {
        Scene.Start();
        // A second tooltip appears only for an UnpackerBooster input, the first Decrypter node's
        // input and a Tank input that wants a fluid. A HabPanel3 input that wants the same fluid
        // gets none.
        Assert.Equal(new[] { "ConnectionPointTooltip", "FluidListTooltip" }, Kinds(PropBody(PropPrototypeId.UnpackerBooster, ConnectionPointType.Input)));
        Assert.Equal(new[] { "ConnectionPointTooltip" }, Kinds(PropBody(PropPrototypeId.UnpackerBooster, ConnectionPointType.Output)));
        Assert.Equal(new[] { "ConnectionPointTooltip", "FluidListTooltip" }, Kinds(PropBody(PropPrototypeId.Decrypter, ConnectionPointType.Input)));
        Assert.Equal(new[] { "ConnectionPointTooltip" }, Kinds(PropBody(PropPrototypeId.Decrypter, ConnectionPointType.Input, 1)));
        Assert.Equal(new[] { "ConnectionPointTooltip", "FluidInfoTooltip" }, Kinds(PropBody(PropPrototypeId.Tank, ConnectionPointType.Input, 0, FluidPrototypeId.Water)));
        Assert.Equal(new[] { "ConnectionPointTooltip" }, Kinds(PropBody(PropPrototypeId.HabPanel3, ConnectionPointType.Input, 0, FluidPrototypeId.Water)));
    }
}
