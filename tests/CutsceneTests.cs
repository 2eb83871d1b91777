/*
 * Drives PiperMain through the Scene helpers. The tests check that the world ticks once per
 * FixedUpdate and that a camera pan cutscene plays from its request through to its end. They also
 * cover the U and O keys and the way cutscene 2 rebuilds a chain of pipe connections. Frame sends
 * Update with keys held, while FixedUpdates advance the world, and the tests interleave the two in
 * the order the assertions need.
 */
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public unsafe class CutsceneTests
{
    static PlayerObject player => Scene.player;

    [Fact]
    public void AwakeCreatesTheGameAndEachFixedUpdateTicksTheWorld()
    {
        // Awake is expected to publish the instance as PiperMain.p and to pick up the player that
        // Scene.Start built. Each FixedUpdate adds one to currentTick.
        var main = Scene.Start();
        Assert.Same(main, PiperMain.p);
        Assert.Same(player, main.game.playerObject);
        Scene.FixedUpdates(3);
        Assert.Equal(3ul, main.game.world.data.currentTick);
    }

    [Fact]
    public void CutscenePlaysFromItsRequestToItsEnd()
    {
        var cutscene = Scene.Start().cameraPanCutscene;
        var positions = cutscene.cutscenes[0].positions;
        // requestStart moves the player to the first waypoint at once, turns on noclip and turns
        // off the screen effect. Playback itself is still off after 600 fixed updates and starts
        // on the 601st.
        cutscene.requestStart(0);
        Scene.Near(positions[0].pos, player.transform.position);
        Scene.Near(positions[0].rot, player.characterCamera.transform.rotation.eulerAngles);
        Assert.True(player.noclip);
        Assert.False(Scene.effect.enabled);

        Scene.FixedUpdates(600);
        Assert.False(cutscene.isPlaying);
        Scene.FixedUpdates(1);
        Assert.True(cutscene.isPlaying);
        Assert.False(Scene.hud.hudRoot.activeSelf);
        Assert.False(player.mouselookActive);
        // While the cutscene plays, the HUD and mouselook are off and the interaction distance
        // override is 0. After the end they come back and the override returns to NaN.
        Assert.Equal(0, InteractionMode.interactDistanceGlobalOverride);

        bool completed = false;
        cutscene.onComplete = () => completed = true;
        // The 2000-frame cap makes a cutscene that never ends fail the asserts instead of hanging
        // the run.
        string log = Scene.Log(() => { for (int i = 0; i < 2000 && cutscene.isPlaying; i++) { Scene.Frame(); } });
        Scene.Near(positions[^1].pos, player.transform.position);
        Assert.Contains("cutscene stopped at segment 3", log);
        Assert.True(Scene.hud.hudRoot.activeSelf);
        Assert.True(player.mouselookActive);
        Assert.Equal(0, player.currentRollAngle);
        Assert.True(float.IsNaN(InteractionMode.interactDistanceGlobalOverride));
        Assert.True(completed);
    }

    [Fact]
    public void PlaybackHitsEachWaypointWithItsRotationAndAccumulatesRoll()
    {
        var cutscene = Scene.Start().cameraPanCutscene;
        CutScenePosition at(float x, float pitch, float yaw) => new CutScenePosition { pos = new Vector3(x, 0, 0), rot = new Vector3(pitch, yaw, 0) };
        // 60 m/s over 2 m: each 1/60 s frame moves half the spline, onto the middle waypoint first.
        cutscene.cutscenes = new[] { new Cutscene { speedMPerSec = 60, rollCameraSpeed = 30, positions = new[] { at(0, 0, 0), at(1, 10, 90), at(2, 0, 180) } } };
        cutscene.requestStart(0);
        Scene.FixedUpdates(601);
        Scene.Frame();
        // The first frame lands on the middle waypoint with its pitch and yaw, and the roll is 30
        // degrees per second times 1/60 s, which is 0.5. The second frame reaches the end, and the
        // roll keeps adding up to 1 instead of taking the waypoint's 0.
        Scene.Near(new Vector3(1, 0, 0), player.transform.position);
        Scene.Near(new Vector3(10, 90, 0.5f), player.characterCamera.transform.rotation.eulerAngles);
        Scene.Frame();
        Scene.Near(new Vector3(0, 180, 1), player.characterCamera.transform.rotation.eulerAngles);
        Assert.Equal(1, player.currentRollAngle, 3);
    }

    [Fact]
    public void UStopsAndReplaysAndOLogsAPositionThatTeleportsBack()
    {
        var cutscene = Scene.Start().cameraPanCutscene;
        cutscene.requestStart(1);
        Scene.FixedUpdates(601);
        Scene.Frame();
        // U stops playback, and a second U restarts the same cutscene from its first waypoint,
        // within 0.2.
        Scene.Log(() => Scene.Frame(KeyCode.U));
        Assert.False(cutscene.isPlaying);
        Scene.Frame(KeyCode.U);
        Assert.True(cutscene.isPlaying);
        Scene.Frame();
        Scene.Near(cutscene.cutscenes[1].positions[0].pos, player.transform.position, 0.2f);
        Scene.Log(() => Scene.Frame(KeyCode.U));

        player.teleport(new Vector3(1.5f, -2, 3), new Vector3(150, 20, 0));
        var view = player.characterCamera.transform.rotation.eulerAngles;
        string line = Scene.Log(() => Scene.Frame(KeyCode.O));
        Assert.StartsWith("new CutScenePosition{ pos = new Vector3(", line);
        // O logs a CutScenePosition initializer. Its six float literals are parsed with the
        // invariant culture, position first and rotation second, and teleporting to them from the
        // origin must give back the same pose.
        var n = Regex.Matches(line, @"(-?[\d.E+-]+)f").Select(m => float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture)).ToArray();
        player.teleport(new Vector3(), new Vector3());
        player.teleport(new Vector3(n[0], n[1], n[2]), new Vector3(n[3], n[4], n[5]));
        Scene.Near(new Vector3(1.5f, -2, 3), player.transform.position);
        Scene.Near(view, player.characterCamera.transform.rotation.eulerAngles);
    }

    [Fact]
    public void RebuildTakesEveryConnectionDownThenPutsThemBackAtItsPace()
    {
        var game = Scene.Start().game;
        var joints = Enumerable.Range(0, 46).Select(i => Scene.Point(new Vector3(i, 0, 0), ConnectionPointType.IntermediateConnection, null, 2)).ToArray();
        for (int i = 0; i < 45; i++) { game.inputActionManager.connect(joints[i].p + 1, joints[i + 1].p); }
        // Counts links by their ends: each link sets connectedTo on two points, so the sum is
        // halved. p + 1 and p[1] address each joint's second point, the one that links forward.
        int connected() => joints.Sum(j => (j.p->connectedTo != null ? 1 : 0) + (j.p[1].connectedTo != null ? 1 : 0)) / 2;

        Scene.main.cameraPanCutscene.requestStart(2);
        // During cutscene 2 the count stays at 45 links through 600 updates, drops to 40 at 601
        // and is still 40 at 608. It reaches 41 at 609 and 45 again by 649.
        Scene.FixedUpdates(600);
        Assert.Equal(45, connected());
        Scene.FixedUpdates(1);
        Assert.Equal(40, connected());
        Scene.FixedUpdates(7);
        Assert.Equal(40, connected());
        Scene.FixedUpdates(1);
        Assert.Equal(41, connected());
        Scene.FixedUpdates(40);
        Assert.Equal(45, connected());

        // Once U has stopped the cutscene, a link removed by hand stays removed through 10
        // updates.
        Scene.Log(() => Scene.Frame(KeyCode.U));
        game.inputActionManager.disconnect(joints[0].p + 1);
        Scene.FixedUpdates(10);
        Assert.Equal(44, connected());
    }
}
