/*
 * Links a collider object to its ConnectionPointBody so raycast hits can find the connection
 * point.
 */
using UnityEngine;

public class ConnectionInteractionCollider : MonoBehaviour
{
    public ConnectionPointBody body;

    private void Awake()
    {
        Debug.Assert(body != null, "ConnectionInteractionCollider on " + gameObject.name + " needs a ConnectionPointBody");
    }

    public ConnectionPointBody GetConnectionPoint() {
        return body;
    }
}
