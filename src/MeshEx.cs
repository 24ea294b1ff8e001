/*
 * Fills preallocated mesh arrays one quad at a time: four corner vertices and matching UVs from
 * slot v, and six triangle indices from slot t, so quad n fits at v = 4n and t = 6n.
 */
using UnityEngine;

/// <summary>
/// メッシュ拡張
/// </summary>
public static class MeshEx {
    /// <summary>
    /// Corners go (x0,y0), (x1,y0), (x1,y1), (x0,y1), the same order SetUVRect uses, so vertex i
    /// and UV i describe the same corner; z is 0 in this overload.
    /// </summary>
    public static void SetVertexRect(Vector3[] verts, int v, float x0, float y0, float x1, float y1) {
        verts[v] = new Vector3(x0, y0);
        verts[v + 1] = new Vector3(x1, y0);
        verts[v + 2] = new Vector3(x1, y1);
        verts[v + 3] = new Vector3(x0, y1);
    }

    public static void SetVertexRect(Vector3[] verts, int v, float x0, float y0, float x1, float y1, float z) {
        verts[v] = new Vector3(x0, y0, z);
        verts[v + 1] = new Vector3(x1, y0, z);
        verts[v + 2] = new Vector3(x1, y1, z);
        verts[v + 3] = new Vector3(x0, y1, z);
    }

    public static void SetUVRect(Vector2[] uvs, int v, float u0, float v0, float u1, float v1) {
        uvs[v] = new Vector2(u0, v0);
        uvs[v + 1] = new Vector2(u1, v0);
        uvs[v + 2] = new Vector2(u1, v1);
        uvs[v + 3] = new Vector2(u0, v1);
    }

    /// <summary>
    /// The two triangles v,v+2,v+1 and v,v+3,v+2 share the diagonal from v to v+2 and together
    /// cover the quad.
    /// </summary>
    public static void SetTriangleRect(int[] tris, int t, int v) {
        tris[t] = v;
        tris[t + 1] = v + 2;
        tris[t + 2] = v + 1;
        tris[t + 3] = v;
        tris[t + 4] = v + 3;
        tris[t + 5] = v + 2;
    }
}
