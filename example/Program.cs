// The example plays the engine's part: it builds the scene in code, runs the scripts' lifecycle
// and reads one frame of pressed keys per input line (a line with only a number N runs N frames).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

var scene = new List<GameObject>();
GameObject add(string name, Transform parent = null)
{
    var go = new GameObject(name);
    go.transform.SetParent(parent);
    scene.Add(go);
    return go;
}

var player = add("player").AddComponent<PlayerObject>();
player.characterCamera = Camera.main = add("camera", player.transform).AddComponent<Camera>();
var hud = add("hud").AddComponent<GameHud>();
hud.hudRoot = add("hud root", hud.transform);
var effects = add("screen effects").AddComponent<ScreenEffectsController>();
effects.effects = new[] { effects.gameObject.AddComponent<Behaviour>() };
var animated = add("animated");
var animator = animated.AddComponent<Animator>();
animated.AddComponent<AnimationTestController>();
var lightHelper = add("lights").AddComponent<LightTestHelper>();
var lights = new[] { add("light 1", lightHelper.transform).AddComponent<Light>(), add("light 2", lightHelper.transform).AddComponent<Light>() };
add("billboard").AddComponent<Billboard>();
add("main").AddComponent<PiperMain>();

// Like the engine, an exception from a script is logged and the frame goes on.
void send(string message)
{
    foreach (var go in scene.Where(go => go.activeInHierarchy))
    {
        try { go.SendMessage(message); }
        catch (TargetInvocationException e) { Console.WriteLine(e.InnerException); }
    }
}

send("Awake");
send("Start");
if (args.Length > 0)
{
    try { PiperMain.p.cameraPanCutscene.requestStart(int.Parse(args[0])); }
    catch (Exception e) { Console.WriteLine(e); }
}

// Update and LateUpdate run 60 times a second of game time, FixedUpdate 50 times.
int frames = 0, fixedUpdates = 0;
void frame(IEnumerable<KeyCode> keys)
{
    Input.keysDown.Clear();
    Input.keysDown.UnionWith(keys);
    frames++;
    Time.deltaTime = Time.fixedDeltaTime;
    for (; fixedUpdates * 6 < frames * 5; fixedUpdates++) { send("FixedUpdate"); }
    Time.deltaTime = 1 / 60f;
    send("Update");
    send("LateUpdate");
}

string line;
while ((line = Console.ReadLine()) != null)
{
    if (int.TryParse(line.Trim(), out int count))
    {
        for (int i = 0; i < count; i++) { frame(new KeyCode[0]); }
    }
    else
    {
        frame(line.Select(c => Enum.TryParse(char.ToUpper(c).ToString(), out KeyCode key) ? key : (KeyCode?)null).OfType<KeyCode>());
    }
    Console.WriteLine($"player {player.transform.position} camera {player.characterCamera.transform.rotation.eulerAngles}"
        + $" hud {(hud.hudRoot.activeSelf ? "shown" : "hidden")} lights {(lights.All(l => l.enabled) ? "on" : "off")}"
        + $" constructed {animator.GetBool("constructed")} connected {animator.GetBool("connected")} satisfied {animator.GetBool("satisfied")}");
}
