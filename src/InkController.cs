/*
 * Turns drag input into ink usage. Update polls InputHelper each frame, and the callbacks wired in
 * Awake report a running ink total while a line is drawn, then store it in usedInk when the touch
 * lifts. Input is ignored while the drawing manager is inactive.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class InkController : MonoBehaviour
{
    InputHelper inputHelper = new InputHelper();
    public DrawingManager drawingManager;

    [HideInInspector]
    public int usedInk = 0;

    [HideInInspector]
    public int limitInk = 100;

    public Delegates.CallBackWith1Params<int> onInkUsing;

    private int lastonTouchMoveInkUsed = 0;

    void Awake()
    {
        initInput();
    }

    void Start()
    {

    }

    void Update()
    {
        inputHelper.mouseInput();
        inputHelper.touchInput();
    }

    public void initInput()
    {
        inputHelper.onTouchDown = onTouchDown;
        inputHelper.onTouchMove = onTouchMove;
        inputHelper.onTouchUp = onTouchUp;
    }

    void onTouchDown(Vector3 position)
    {

    }

    void onTouchUp(Vector3 position)
    {
        if (!drawingManager.isActiveAndEnabled)
            return;
        // Commits this stroke's running total, so the next stroke adds onto it.
        usedInk = lastonTouchMoveInkUsed;
    }

    void onTouchMove(Vector3 position)
    {
        if (!drawingManager.isActiveAndEnabled)
            return;


        if (limitInk > 0)
        {
            if (onInkUsing != null)
            {
                // Recomputed on each move rather than summed across events. For example, usedInk
                // 10 plus 6 new vertices gives 10 + 2*6 = 22.
                lastonTouchMoveInkUsed = usedInk + InkHelper.drawingManagerLineToInk(drawingManager.newVerticies.Count);
                onInkUsing(lastonTouchMoveInkUsed);
            }
        }
    }
}
