/*
 * Builds the objects PiperMain expects before its Awake runs, then drives its lifecycle through
 * SendMessage and keeps the results in static fields the tests read. Frame and FixedUpdates take
 * the place of the engine loop, and Log captures console output. Point and Body create world nodes
 * and their bodies, and they go through main.game, so Start must run first.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UIElements;
using Xunit;

// The tests share the engine's static state (PiperMain.p, Camera.main, Input), so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Builds the scene PiperMain needs and runs its lifecycle the way the example does.</summary>
static unsafe class Scene
{
    public static PiperMain main;
    public static PlayerObject player;
    public static GameHud hud;
    public static Behaviour effect;

    public static PiperMain Start()
    {
        // The player, camera, HUD and screen effect must exist before Awake. CutsceneTests show
        // that Awake picks up this player and that cutscenes toggle this HUD root and this effect.
        player = new GameObject("player").AddComponent<PlayerObject>();
        player.characterCamera = Camera.main = new GameObject("camera").AddComponent<Camera>();
        hud = new GameObject("hud").AddComponent<GameHud>();
        hud.hudRoot = new GameObject("hud root");
        var effects = new GameObject("effects").AddComponent<ScreenEffectsController>();
        effects.effects = new[] { effect = effects.gameObject.AddComponent<Behaviour>() };
        main = new GameObject("main").AddComponent<PiperMain>();
        main.gameObject.SendMessage("Awake");
        return main;
    }

    public static void Frame(params KeyCode[] keys)
    {
        // Keys count as pressed only for this one Update and are cleared afterwards, so each frame
        // starts with nothing held.
        Input.keysDown.UnionWith(keys);
        main.gameObject.SendMessage("Update");
        Input.keysDown.Clear();
    }

    public static void FixedUpdates(int count)
    {
        for (int i = 0; i < count; i++) { main.gameObject.SendMessage("FixedUpdate"); }
    }

    public static string Log(Action action)
    {
        var output = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        // Console output is restored even when the action throws, so a failing assert does not
        // leave later output captured.
        try { action(); } finally { Console.SetOut(output); }
        return log.ToString();
    }

    public static void Near(Vector3 expected, Vector3 actual, float tolerance = 1e-3f)
    {
        // The tolerance is the Euclidean distance between the two vectors, 0.001 unless another
        // value is given.
        Assert.True(Vector3.Distance(expected, actual) < tolerance, $"expected {expected}, got {actual}");
    }

    /// <summary>
    /// Takes only direct Label children, in their order.
    /// </summary>
    public static string[] Texts(VisualElement element) => element.Children().OfType<Label>().Select(l => l.text).ToArray();

    /// <summary>Point 0 of a new node of the given prop (none for a joint).</summary>
    public static ConnectionPointHandle Point(Vector3 position, ConnectionPointType type, Prop* prop = null, int points = 1)
    {
        var node = main.game.world.createNode(prop, position, points);
        for (int i = 0; i < points; i++)
        {
            // Every point of the node gets the same type and Medium pipe type. Tests change single
            // points afterwards.
            node.p->points[i].connectionType = type;
            node.p->points[i].pipeType = PipeType.Medium;
        }
        return node.p->getConnectionPoint(0);
    }

    /// <summary>A NodeBody with one ConnectionPointBody, set up on the point's node.</summary>
    public static ConnectionPointBody Body(ConnectionPointHandle point)
    {
        var nodeBody = new GameObject("node").AddComponent<NodeBody>();
        var body = new GameObject("point").AddComponent<ConnectionPointBody>();
        body.hologramArrow = new GameObject("arrow").transform;
        body.fluidRenderer = body.gameObject.AddComponent<MeshRenderer>();
        // Slot 1 is where the fluid test sets and reads the property block.
        body.fluidMatIndex = 1;
        body.inputParticles = new GameObject("in").AddComponent<ParticleSystem>();
        body.outputParticles = new GameObject("out").AddComponent<ParticleSystem>();
        nodeBody.connectionPoints = new[] { body };
        nodeBody.setup(point.p->owner);
        return body;
    }
}
