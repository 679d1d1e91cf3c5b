// Small working replacement for the Triangulator polygon helper (not available from a package registry): only what ColliderToMesh calls.
using System.Collections.Generic;
using UnityEngine;

public class Triangulator
{
    private Vector2[] points;

    public Triangulator(Vector2[] points)
    {
        this.points = points;
    }

    /// <summary>
    /// Triangle indices into the points of the simple polygon they outline (either winding), by ear clipping.
    /// </summary>
    public int[] Triangulate()
    {
        List<int> result = new List<int>();
        int n = points.Length;
        if (n < 3)
        {
            return result.ToArray();
        }

        // Work on a counter-clockwise list of indices.
        float area = 0f;
        for (int i = 0; i < n; i++)
        {
            Vector2 a = points[i], b = points[(i + 1) % n];
            area += a.x * b.y - b.x * a.y;
        }
        List<int> v = new List<int>();
        for (int i = 0; i < n; i++)
        {
            v.Add(area >= 0f ? i : n - 1 - i);
        }

        int guard = 0;
        int k = 0;
        while (v.Count > 3)
        {
            int c = v.Count;
            int prev = v[(k + c - 1) % c], cur = v[k % c], next = v[(k + 1) % c];
            // With no ear found after a full pass (degenerate input), clip anyway so the loop ends.
            if (guard >= c || isEar(prev, cur, next, v))
            {
                // Clockwise order, the side Unity draws.
                result.Add(next);
                result.Add(cur);
                result.Add(prev);
                v.RemoveAt(k % c);
                guard = 0;
            }
            else
            {
                k++;
                guard++;
            }
            k %= v.Count;
        }
        result.Add(v[2]);
        result.Add(v[1]);
        result.Add(v[0]);
        return result.ToArray();
    }

    private bool isEar(int ia, int ib, int ic, List<int> v)
    {
        Vector2 a = points[ia], b = points[ib], c = points[ic];
        if (cross(a, b, c) <= 0f)
        {
            return false;
        }
        foreach (int i in v)
        {
            if (i == ia || i == ib || i == ic)
            {
                continue;
            }
            Vector2 p = points[i];
            if (cross(a, b, p) >= 0f && cross(b, c, p) >= 0f && cross(c, a, p) >= 0f)
            {
                return false;
            }
        }
        return true;
    }

    private static float cross(Vector2 a, Vector2 b, Vector2 p)
    {
        return (b.x - a.x) * (p.y - a.y) - (b.y - a.y) * (p.x - a.x);
    }
}
