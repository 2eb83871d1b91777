using UnityEngine;

public class GameHud : MonoBehaviour
{
    /// <summary>A child object: the HUD's own object stays active so it can still be found.</summary>
    public GameObject hudRoot;

    public void setHudVisible(bool visible)
    {
        hudRoot.SetActive(visible);
    }
}
