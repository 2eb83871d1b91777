/*
 * W toggles every Light on this object and its children, starting with all enabled.
 */
using UnityEngine;

public class LightTestHelper : MonoBehaviour
{
    bool state = true;
    void Start()
    {
        SetLights(state);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.W))
        {
            state = !state;
            SetLights(state);
        }
    }

    void SetLights(bool newState)
    {
        // The child list is fetched again on each toggle, so lights added later are included.
        foreach (Light light in GetComponentsInChildren<Light>())
        {
            light.enabled = newState;
        }
    }
}
