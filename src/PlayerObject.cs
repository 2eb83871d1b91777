using UnityEngine;

public class PlayerObject : MonoBehaviour
{
    public Camera characterCamera;
    public bool noclip;
    public bool mouselookActive = true;
    public float currentRollAngle;

    /// <summary>
    /// The body turns only about y; the camera takes the whole rotation, so the camera's
    /// eulerAngles teleport back to the same view.
    /// </summary>
    public void teleport(Vector3 pos, Vector3 rot)
    {
        transform.position = pos;
        transform.rotation = Quaternion.Euler(0, rot.y, 0);
        characterCamera.transform.rotation = Quaternion.Euler(rot);
        currentRollAngle = rot.z;
    }
}
