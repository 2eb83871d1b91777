/*
 * Plays scripted camera flights by moving the player along a linear spline through stored poses.
 * requestStart teleports the player to the first pose and arms a delay. fixedUpdate counts fixed
 * steps and then calls start, which builds the spline through play. After that, update advances a
 * normalized position t each frame and interpolates position and rotation until t reaches 1 or U
 * is pressed. stop then restores the HUD, mouselook and interaction distance. While a cutscene
 * with a rebuild config plays, fixedUpdate also steps a CutsceneBuilder.
 */
using System;
using UnityEngine;
using UnityEngine.Splines;

[Serializable]
public class Cutscene
{
    public string name;
    // save data name for loading content, just this one save data name for all cutscenes
    public string saveName;
    public RebuildConfig rebuildConfig;
    public CutScenePosition[] positions;
    public float speedMPerSec; // meters per second
    /// <summary>
    /// Degrees per second added to the camera roll each frame; it builds up from the player's
    /// current roll angle.
    /// </summary>
    public float rollCameraSpeed = 0;
}

[Serializable]
public class RebuildConfig
{
    /// <summary>
    /// Passed to the CutsceneBuilder only when a cutscene has a RebuildConfig; a null config means
    /// no builder runs.
    /// </summary>
    public int stepsToSkipAtStart = 0;
    public float stepSeconds = 0.15f;
}

[Serializable]
public class CameraPanCutscene
{
    /// <summary>
    /// The start fires on the 601st fixed step after the request, because the test is greater-than,
    /// which is about 12 seconds at a 0.02 s fixed step.
    /// </summary>
    const int START_DELAY_FIXED_UPDATES = 600;

    public Cutscene[] cutscenes = {
        new Cutscene {
            name = "substrate room circle",
            saveName = "cutscenesave-02.bin",
            speedMPerSec = 7,
            positions = new [] {  
                new CutScenePosition{ pos = new Vector3(-87.19012f, 3.70313f, 89.97437f), rot = new Vector3(11.23415f, 300.4186f, 0.0f) },
                new CutScenePosition{ pos = new Vector3(-92.91892f, 2.020526f, 95.47055f), rot = new Vector3(5.403419f, 280.1098f, -2.143961E-07f) },
                new CutScenePosition{ pos = new Vector3(-98.6602f, 1.578554f, 98.31075f), rot = new Vector3(1.783509f, 264.2755f, 1.067734E-07f) },
                new CutScenePosition{ pos = new Vector3(-110.0885f, 1.061888f, 96.39123f), rot = new Vector3(2.868149f, 234.1555f, 2.137111E-07f) },
                new CutScenePosition{ pos = new Vector3(-116.2638f, 0.6598988f, 90.74925f), rot = new Vector3(0.8055422f, 215.729f, 2.668306E-08f) },
            }
        },
        new Cutscene() {
            name = "intense corridor",
            saveName = "cutscenesave-02.bin",
            speedMPerSec = 7,
            rollCameraSpeed = 15f,
            positions = new [] {
                new CutScenePosition{ pos = new Vector3(-147.1685f, 15.45877f, 57.99646f), rot = new Vector3(0, 90, 0) },
                new CutScenePosition{ pos = new Vector3(-75.00f, 15.45877f, 57.99646f), rot = new Vector3(0, 90, 0) },
            }
        },
        new Cutscene() {
            name = "near cold room",
            saveName = "cutscenesave-02.bin",
            rebuildConfig = new RebuildConfig {
                stepSeconds = 0.15f,
                stepsToSkipAtStart = 40,
            },
            speedMPerSec = 0.4f,
            positions = new [] {
                new CutScenePosition{ pos = new Vector3(-9.612724f, 2.910837f, 23.20535f), rot = new Vector3(22.49803f, 22.99312f, 0) },
                new CutScenePosition{ pos = new Vector3(-11.27852f, 4.677071f, 19.27965f), rot = new Vector3(22.49803f, 22.99312f, 0) },
            }
        }
    };

    /// <summary>
    /// -1 means no start is pending; fixedUpdate resets it to -1 before starting so the start runs
    /// once.
    /// </summary>
    int requestedCutsceneIndex = -1;
    
    Cutscene cutscene;
    CutsceneBuilder builder;

    /// <summary>
    /// The spline is the playing flag: play sets it and stop clears it.
    /// </summary>
    public bool isPlaying => spline != null;

    /// <summary>
    /// Normalized progress along the whole spline, from 0 at the first pose to 1 at the last.
    /// </summary>
    float t = 0;
    Spline spline;
    public Action onComplete;
    int fixedUpdatesSinceRequested;

    public void requestStart(int cutsceneIndexToUse) {
        requestedCutsceneIndex = cutsceneIndexToUse;
        fixedUpdatesSinceRequested = 0;
        // Only the first pose is read here; the remaining poses are used when play builds the
        // spline.
        CutScenePosition startPosition = cutscenes[cutsceneIndexToUse].positions[0];
        PiperMain.p.game.playerObject.noclip = true;
        PiperMain.p.game.playerObject.teleport(startPosition.pos, startPosition.rot);
        // Indexes the first ScreenEffectsController found, so one must exist in the scene.
        var screenEffectsController = MonoBehaviour.FindObjectsByType<ScreenEffectsController>(FindObjectsSortMode.None)[0];
        screenEffectsController.TurnOffAllEffects();
    }

    void start(int cutsceneIndexToUse) {
        play(cutsceneIndexToUse);
        // Runs after play, replacing any callback set earlier with a no-op, so stop calls nothing
        // for delayed starts.
        onComplete = () => { return; }; // remove my callback
    }

    void play(int sceneIndex = -1) {
        // A negative index keeps the previously chosen cutscene, which lets the U key in update
        // replay it.
        if (sceneIndex >= 0) {
            cutscene = cutscenes[sceneIndex];
        }
        if (cutscene.rebuildConfig != null) {
            builder = new CutsceneBuilder(
                cutscene.rebuildConfig.stepSeconds,
                cutscene.rebuildConfig.stepsToSkipAtStart);
        }
        InteractionMode.interactDistanceGlobalOverride = 0;
        MonoBehaviour.FindObjectOfType<GameHud>().setHudVisible(false);
        PiperMain.p.game.playerObject.mouselookActive = false;
        PiperMain.p.game.playerObject.noclip = true;
        Unity.Mathematics.float3[] points = new Unity.Mathematics.float3[cutscene.positions.Length];
        for(int i = 0; i < cutscene.positions.Length; i++) {
            points[i] = cutscene.positions[i].pos;
        }
        // Linear tangents make each curve a straight segment between consecutive poses; an open
        // spline of n points has n - 1 curves, which matches the rotation lookup of index and
        // index + 1 in update.
        spline = new Spline(points, TangentMode.Linear, false); // not closed
        t = 0;
    }

    public void stop() {
        // Only used for the log line, reporting which segment t had reached.
        int index = SplineUtility.SplineToCurveT( spline, t, out float scaledt);
        Debug.Log($"cutscene stopped at segment {index}");
        // Clearing the spline makes isPlaying false, which also stops fixedUpdate from stepping
        // the builder.
        spline = null;
        PiperMain.p.game.playerObject.mouselookActive = true;
        PiperMain.p.game.playerObject.currentRollAngle = 0;
        MonoBehaviour.FindObjectOfType<GameHud>().setHudVisible(true);
        // Sets the global interact distance override back to NaN; play sets it to 0.
        InteractionMode.interactDistanceGlobalOverride = float.NaN;
        builder = null;
        if (onComplete != null) { onComplete(); }
    }

    public void update() {
        // Formats a vector as C# source so the O key output can be pasted into the positions
        // arrays.
        string strV3(Vector3 v) {
            return $"new Vector3({v.x}f, {v.y}f, {v.z}f)";
        }
        // dev tool to get the current position
        if (Input.GetKeyDown(KeyCode.O)) {
            Vector3 position = PiperMain.p.game.playerObject.transform.position;
            Vector3 rotation = PiperMain.p.game.playerObject.characterCamera.transform.rotation.eulerAngles;
            Debug.Log($"new CutScenePosition{{ pos = {strV3(position)}, rot = {strV3(rotation)} }},");
        }

        if (spline != null) {
            // The t == 1 test only holds after the clamp below on a previous frame, so the final
            // pose is shown for one frame before stopping.
            if (t == 1 || Input.GetKeyDown(KeyCode.U)) { stop(); return; }
            // Dividing meters travelled by the spline length keeps the speed constant in meters
            // per second; the intense corridor runs about 72.17 m at 7 m/s, so t rises about
            // 0.0019 per 0.02 s frame and the pass takes about 10.3 s.
            t += (Time.deltaTime * cutscene.speedMPerSec) / spline.GetLength();
            // Clamp so the evaluation below stays within the spline and shows the last position;
            // the stop happens on the next update.
            if (t > 1) {
                t = 1;
            }
            // Converts global t into a curve index and a local 0 to 1 parameter on that curve.
            int index = SplineUtility.SplineToCurveT( spline, t, out float scaledt);
            var pos = (Vector3)CurveUtility.EvaluatePosition(spline.GetCurve(index), scaledt);
            // Rotation is blended per segment between the two poses that bound the current curve,
            // using the same local parameter as the position.
            Quaternion a = Quaternion.Euler(cutscene.positions[index].rot);
            Quaternion b = Quaternion.Euler(cutscene.positions[index + 1].rot);
            Vector3 rot = Quaternion.Lerp(a,b,scaledt).eulerAngles;

            // Roll replaces the interpolated z angle, so stored pose roll is ignored; stop resets
            // it to 0.
            float roll = PiperMain.p.game.playerObject.currentRollAngle + (Time.deltaTime * cutscene.rollCameraSpeed);
            rot.z = roll;
            PiperMain.p.game.playerObject.teleport(pos, rot);
        } else if (Input.GetKeyDown(KeyCode.U)) {
            play();
        }
    }

    public void fixedUpdate() {
        if (requestedCutsceneIndex > -1) {
            fixedUpdatesSinceRequested++;
            // negligable significance, only used to delay the start so moving the mouse doesn't mess everything up.
            if(fixedUpdatesSinceRequested > START_DELAY_FIXED_UPDATES) {
                int cutsceneIndexToUse = requestedCutsceneIndex;
                requestedCutsceneIndex = -1;
                start(cutsceneIndexToUse);
            }
        }
        // The builder is stepped on fixed updates, not frame updates, and only while the spline
        // exists.
        if (isPlaying && builder != null) {
            builder.doUpdate(PiperMain.p.game.world, PiperMain.p.game.inputActionManager);
        }
    }
}
