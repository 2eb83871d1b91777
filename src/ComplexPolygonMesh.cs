using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class ComplexPolygonMesh
{
    public List<Vector3> vertices = new List<Vector3>();       // list of all vertices
    public List<List<short>> faces = new List<List<short>>();            // list of faces, each face is a list of indices into the vertices list

    /// <summary>
    /// Reads only v and f lines split on single spaces. A line starting with v, such as vn or vt,
    /// is also parsed as a vertex; malformed numbers throw.
    /// </summary>
    public void loadFromObjString(string objString) {

        string[] lines = objString.Split('\n');
        string[] words;

        foreach (string line in lines) {

            if (line.StartsWith('v')) { // Vertex
                words = line.Split(' ');
                vertices.Add(new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture),
                                         float.Parse(words[2], CultureInfo.InvariantCulture),
                                         float.Parse(words[3], CultureInfo.InvariantCulture)));
            } else if (line.StartsWith('f')) { // Face
                List<short> face = new();
                faces.Add(face);
                words = line.Split(' ');
                // Face words must be plain integers; "1/2/3" forms fail to parse.
                for(int i = 1; i < words.Length; i++) {
                    // OBJ indices start at 1; this makes them 0-based. Stored as short, so indices
                    // above 32767 overflow. Negative relative indices are not handled.
                    face.Add((short)(int.Parse(words[i]) - 1));
                }
            }
        }

        // For some reason Unity uses a left-handed coordinate system, so we
        // need to flip the z-axis.
        for(int i = 0; i < vertices.Count; i++) {
            var v = vertices[i];
            v.z = -v.z;
            vertices[i] = v;
        }
    }

}
