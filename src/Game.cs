using UnityEngine;

public class Game
{
    public World world;
    public PlayerObject playerObject;
    public InputActionManager inputActionManager;
    /// <summary>Parent of the objects that GameObjectPool keeps for reuse.</summary>
    public GameObject freeListObject;
}
