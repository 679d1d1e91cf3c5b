using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Draws the player's line while the press lasts and, on release, gives it a collider and a
/// dynamic body. Input is polled in Update, so nothing is drawn while this object is off.
/// </summary>
public class DrawingManager : MonoBehaviour
{
    InputHelper inputHelper = new InputHelper();

    public ColliderTypeChoices colliderType;
    public float minDistance = 0.1f;
    public float lineWidth = 0.1f;
    public Material lineMaterial;

    /// <summary>
    /// World points of the line being drawn. Kept after release until the next press.
    /// </summary>
    public List<Vector3> newVerticies = new List<Vector3>();

    private LineRenderer currentLine;

    void Awake()
    {
        inputHelper.onTouchDown = onTouchDown;
        inputHelper.onTouchMove = onTouchMove;
        inputHelper.onTouchUp = onTouchUp;
    }

    void Update()
    {
        inputHelper.mouseInput();
        inputHelper.touchInput();
    }

    void onTouchDown(Vector3 position)
    {
        newVerticies.Clear();
        currentLine = new GameObject("Line").AddComponent<LineRenderer>();
        // Local positions, so the drawn line follows its body once it falls.
        currentLine.useWorldSpace = false;
        currentLine.startWidth = lineWidth;
        currentLine.endWidth = lineWidth;
        currentLine.material = lineMaterial;
        currentLine.positionCount = 0;
        // The press point is the line's first vertex.
        onTouchMove(position);
    }

    void onTouchMove(Vector3 position)
    {
        Vector3 point = Camera.main.ScreenToWorldPoint(position);
        point.z = 0;
        // Points closer than minDistance to the last one are skipped.
        if (newVerticies.Count > 0 && Vector3.Distance(point, newVerticies[newVerticies.Count - 1]) < minDistance)
        {
            return;
        }

        newVerticies.Add(point);
        currentLine.positionCount = newVerticies.Count;
        currentLine.SetPositions(newVerticies.ToArray());
    }

    void onTouchUp(Vector3 position)
    {
        GameObject line = currentLine.gameObject;
        // A line needs two points; a shorter one is thrown away.
        if (newVerticies.Count < 2)
        {
            Destroy(line);
            return;
        }

        Vector2[] points = new Vector2[newVerticies.Count];
        for (int i = 0; i < points.Length; i++)
        {
            points[i] = line.transform.InverseTransformPoint(newVerticies[i]);
        }

        if (colliderType == ColliderTypeChoices.Polygon_Collider)
        {
            line.AddComponent<PolygonCollider2D>().points = points;
        }
        else
        {
            line.AddComponent<EdgeCollider2D>().points = points;
        }

        line.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
    }
}
