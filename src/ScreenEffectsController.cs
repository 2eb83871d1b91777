/*
 * Disables every behaviour in effects at once. The array must be set before TurnOffAllEffects is
 * called.
 */
using UnityEngine;

public class ScreenEffectsController : MonoBehaviour
{
    public Behaviour[] effects;

    public void TurnOffAllEffects()
    {
        foreach (var effect in effects)
        {
            effect.enabled = false;
        }
    }
}
