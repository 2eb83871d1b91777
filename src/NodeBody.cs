using UnityEngine;

public class NodeBody : MonoBehaviour
{
    public NodeHandle node;
    /// <summary>Point i of the node is shown by connectionPoints[i].</summary>
    public ConnectionPointBody[] connectionPoints;

    public unsafe Node* getNode() => node.p;

    public void setup(NodeHandle node)
    {
        this.node = node;
        for (int i = 0; i < connectionPoints.Length; i++)
        {
            connectionPoints[i].setup(this, i);
        }
    }
}
