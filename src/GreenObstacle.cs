/*
 * Obstacle subtype that just runs the base Start and Update, including in edit mode.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class GreenObstacle : Obstacle
{
    public void Start()
    {
        base.Start();
    }

    void Update()
    {
        base.Update();
    }
}
