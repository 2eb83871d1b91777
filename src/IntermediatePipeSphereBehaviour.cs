using UnityEngine;

/// <summary>The sphere drawn at an intermediate joint between two pipes.</summary>
public class IntermediatePipeSphereBehaviour : MonoBehaviour
{
    public NodeHandle node;

    public unsafe Node* getNode() => node.p;
}
