/*
 * A component holding the two connection points that a pipe joins.
 */
using UnityEngine;

public class PipeBody : MonoBehaviour
{
    public Connection connection;
}
