/*
 * An object that can switch its highlight on and off and gives access to its GameObject.
 */
using UnityEngine;

public interface IGetHighlighted
{
    void HighlightOn();
    void HighlightOff();
    GameObject GetGameObject();
}
