using UnityEngine;

/// <summary>
/// The program's start: creates the game on Awake, then drives the cutscene each frame and the
/// world tick each fixed update.
/// </summary>
public class PiperMain : MonoBehaviour
{
    public static PiperMain p;

    public Game game;
    public CameraPanCutscene cameraPanCutscene = new();

    void Awake()
    {
        p = this;
        game = new Game
        {
            world = new World(),
            playerObject = FindObjectOfType<PlayerObject>(),
            inputActionManager = new InputActionManager(),
            freeListObject = new GameObject("free list"),
        };
    }

    void Update()
    {
        cameraPanCutscene.update();
    }

    void FixedUpdate()
    {
        game.world.data.currentTick++;
        cameraPanCutscene.fixedUpdate();
    }
}
