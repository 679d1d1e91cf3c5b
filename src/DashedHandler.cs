/*
 * Turns a sprite's shape into an ordered list of world points for a dashed path. A temporary
 * PolygonCollider2D traces the sprite, each outline path is reduced to the average of its points,
 * and the collider is removed. The points are then chained greedily: start at the first, take the
 * nearest as the second, then prefer the nearest point within 15 degrees of the current heading,
 * falling back to the nearest point overall.
 */
using System.Collections.Generic;
using UnityEngine;

public class DashedHandler : MonoBehaviour
{
   
    public static Vector2[] getDashedPositionFromSprite(SpriteRenderer sr)
    {
        // Added next to a SpriteRenderer, the collider builds its paths from the sprite, one per
        // separate outline.
        PolygonCollider2D polygonCollider = sr.gameObject.AddComponent<PolygonCollider2D>();
        Vector2[] branchPositions = new Vector2[polygonCollider.pathCount];
        for(int i = 0; i < polygonCollider.pathCount; i++)
        {
            Vector2 point = pathCenterPoint(polygonCollider.GetPath(i));
            // GetPath returns local points, so each center is moved to world space.
            point = polygonCollider.transform.TransformPoint(point);
            branchPositions[i] = point;
        }
        // DestroyImmediate removes the collider now rather than at frame end, so the sprite's
        // object is left without it.
        DestroyImmediate(polygonCollider);
        //筛选出最短路径并且构建Dash
        List<Vector2> branchPositionList = new List<Vector2>(branchPositions);
        List<Vector2> branchResult = new List<Vector2>();
        // Each pass moves exactly one point from the pool to the result, so the loop runs
        // pathCount times; zero paths returns an empty array.
        while (branchPositionList.Count!=0)
        {
            if(branchResult.Count == 0)
            {
                Vector2 point = branchPositionList[0];
                branchResult.Add(point);
                branchPositionList.Remove(point);
            }
            else if(branchResult.Count == 1)
            {
                // With one point placed there is no heading yet, so the plain nearest point is
                // taken.
                float dis = Dis(branchPositionList[0], branchResult[0]);
                int minIndex = 0;
                for(int i=1;i< branchPositionList.Count; i++)
                {
                    if (Dis(branchResult[0], branchPositionList[i]) < dis)
                    {
                        dis = Dis(branchResult[0], branchPositionList[i]);
                        minIndex = i;
                    }
                }
                Vector2 point = branchPositionList[minIndex];
                branchResult.Add(point);
                // Remove deletes the first equal Vector2, which is harmless for duplicate centers
                // because the copies are interchangeable.
                branchPositionList.Remove(point);
            }
            else
            {
                float dis = Dis(branchPositionList[0], branchResult[branchResult.Count - 1]);
                int minIndex = 0;
                List<Vector2> minsPoints = new List<Vector2>();
                Vector2 head = branchResult[branchResult.Count - 1];
                // The heading runs from the second-to-last point to the head. Example: (0,0) then
                // (1,0) gives 0 degrees; a candidate at (2,0.2) is about 11 degrees off and
                // qualifies, while (1,1) is 90 degrees off and does not.
                Vector2 dir1 = (head - branchResult[branchResult.Count - 2]).normalized;
                float degree = Mathf.Atan2(dir1.y, dir1.x) * Mathf.Rad2Deg;
                for (int i = 0; i < branchPositionList.Count; i++)
                {
                    Vector2 dir2 = (branchPositionList[i] - head).normalized;
                    float candidateDegree = Mathf.Atan2(dir2.y, dir2.x) * Mathf.Rad2Deg;
                    // The difference is wrapped, so a heading near ±180 also counts candidates
                    // across the seam. Example: 170 takes -175.
                    if (Mathf.Abs(fixDegree(candidateDegree - degree)) <= 15)
                    {
                        minsPoints.Add(branchPositionList[i]);
                    }
                    if (Dis(head, branchPositionList[i]) < dis)
                    {
                        minIndex = i;
                        dis = Dis(head, branchPositionList[i]);
                    }
                }
                // Inside the cone the nearest candidate wins, even if a closer point lies outside
                // it.
                if (minsPoints.Count > 0)
                {
                    float min_dis = Dis(head, minsPoints[0]);
                    int minAheadIndex = 0;
                    for(int j = 1; j < minsPoints.Count; j++)
                    {
                        if (Dis(head, minsPoints[j]) < min_dis)
                        {
                            minAheadIndex = j;
                            min_dis = Dis(head, minsPoints[j]);
                        }
                    }
                    branchResult.Add(minsPoints[minAheadIndex]);
                    branchPositionList.Remove(minsPoints[minAheadIndex]);
                }
                else
                {
                    // With no point inside the cone, the nearest point in any direction is used.
                    Vector2 branchTmp = branchPositionList[minIndex];
                    branchResult.Add(branchTmp);
                    branchPositionList.Remove(branchTmp);
                }
            }
        }
        return branchResult.ToArray();
    }

    /// <summary>
    /// Plain average of the path's vertices, not its area centroid; an empty array divides 0 by 0
    /// and gives NaN.
    /// </summary>
    public static Vector2 pathCenterPoint(Vector2[] pathPoints)
    {
        float resultX = 0;
        float resultY = 0;
        for(int j = 0; j < pathPoints.Length; j++)
        {
            Vector2 point = pathPoints[j];
            resultX += point.x;
            resultY += point.y;
        }
        Vector2 result = Vector2.zero;
        result.x = resultX / pathPoints.Length;
        result.y = resultY / pathPoints.Length;
        return result;
    }

    /// <summary>
    /// One 360-degree shift maps the difference of two Atan2 angles, which lies between -360 and
    /// 360, into (-180, 180]. Example: 350 becomes -10.
    /// </summary>
    public static float fixDegree(float degree)
    {
        if (degree > 180)
        {
            return degree - 360;
        } else if (degree <= -180)
        {
            return degree + 360;

        }
        return degree;

    }

    public static float Dis(Vector2 vector1,Vector2 vector2)
    {
        return Vector2.Distance(vector1, vector2);
    }
}
