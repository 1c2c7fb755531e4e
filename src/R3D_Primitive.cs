using UnityEngine;

/// <summary>
/// Shared meshes for drawing in the photo space; quad is a unit square centred on the origin in the
/// XY plane.
/// </summary>
public class R3D_Primitive : MonoBehaviour
{
    public static R3D_Primitive instance;

    [ReadOnly]
    public Mesh quad;

    private void Awake()
    {
        instance = this;
        quad = GetQuad();
    }

    private Mesh GetQuad()
    {
        Mesh mesh = new Mesh();
        mesh.vertices = new Vector3[] { new Vector3(-0.5f, -0.5f, 0), new Vector3(0.5f, -0.5f, 0), new Vector3(-0.5f, 0.5f, 0), new Vector3(0.5f, 0.5f, 0) };
        mesh.uv = new Vector2[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) };
        mesh.triangles = new int[] { 0, 2, 1, 3, 1, 2 };
        mesh.RecalculateBounds();

        return mesh;
    }
}
