/*
 * A serializable pair of vectors: a position and a rotation.
 */
using System;
using UnityEngine;

[Serializable]
public class CutScenePosition
{
    public Vector3 pos;
    public Vector3 rot;
}
