using UnityEngine;

/// <summary>
/// Also runs in edit mode, so Start builds the mesh in the editor as well as in play.
/// </summary>
[ExecuteInEditMode]
[RequireComponent(typeof(PolygonCollider2D))]
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class ColliderToMesh : MonoBehaviour
{

    #region Variables

    public Color color;
    public Material meshRendererMaterial;
    public PolygonCollider2D polygonCollider2D;
    #endregion

    #region UnityCalls

    // Use this for initialization
    void Start()
    {
        // Get the collider
        polygonCollider2D = gameObject.GetComponent<PolygonCollider2D>();
        draw();
    }

    #endregion

    #region Methods

    /// <summary>
    /// Vertices are in collider-local space, so the mesh overlays the collider. UVs equal the raw
    /// positions, so a texture repeats once per local unit. Color shows only if the material's
    /// shader reads vertex colors.
    /// </summary>
    public void draw()
    {
        // Get the current points in the collider
        Vector2[] dataPoints = polygonCollider2D.points;
        int totalPointCount = dataPoints.Length;

        // Create space for vertices and triangles
        Vector3[] vertices = new Vector3[totalPointCount];
        Vector2[] uv = new Vector2[totalPointCount];
        Color[] colors = new Color[totalPointCount];

        // Set the data for the vertices
        for (int i = 0; i < totalPointCount; i++)
        {
            Vector2 point = dataPoints[i];
            vertices[i] = new Vector3(point.x, point.y, 0);
            uv[i] = point;
            colors[i] = color;
        }

        // Use the triangulator to get indices for creating triangles
        Triangulator triangulator = new Triangulator(dataPoints);
        int[] indices = triangulator.Triangulate();

        // Create the mesh
        Mesh msh = new Mesh();
        msh.vertices = vertices;
        msh.triangles = indices;
        msh.uv = uv;
        msh.colors = colors;
        GetComponent<MeshFilter>().mesh = msh;
        GetComponent<MeshRenderer>().material = meshRendererMaterial;
    }

    #endregion
    
}
