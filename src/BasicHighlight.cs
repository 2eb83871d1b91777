/*
 * Shows or hides a separate highlight object for the highlight interface and reports its own
 * GameObject.
 */
using UnityEngine;

public class BasicHighlight : MonoBehaviour, IGetHighlighted
{
    public GameObject highlightObject;

    public void HighlightOn()
    {
        highlightObject.SetActive(true);
    }

    public void HighlightOff()
    {
        highlightObject.SetActive(false);
    }

    public GameObject GetGameObject()
    {
        return gameObject;
    }
}
