/*
 * In Awake, overwrites the first four UV coordinates of this object's mesh with the uvPos entries.
 */
using UnityEngine;

public class Shadow : MonoBehaviour {
    Mesh mesh;
    Vector2[] uvs;

    public Vector2[] uvPos;

    void Awake()
    {
        mesh = GetComponent<MeshFilter>().mesh;
        uvs = mesh.uv;

        uvs[0] = uvPos[0];
        uvs[1] = uvPos[1];
        uvs[2] = uvPos[2];
        uvs[3] = uvPos[3];

        mesh.uv = uvs;
    }
}
