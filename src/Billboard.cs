/*
 * Turns this object to face the same way as the main camera after each frame's updates.
 */
using UnityEngine;

public class Billboard : MonoBehaviour
{
    private Camera _mainCamera;

    private void Awake()
    {
        // Camera.main is cached once; if no camera qualifies at Awake, LateUpdate does nothing.
        _mainCamera = Camera.main;
    }

    /// <summary>
    /// LateUpdate runs after Update, so the camera has already moved this frame when its forward
    /// vector is copied.
    /// </summary>
    private void LateUpdate()
    {
        if (_mainCamera != null)
        {
            transform.forward = _mainCamera.transform.forward;
        }
    }
}
