/*
 * A caller polls mouseInput or touchInput once per frame. Both turn that frame's input into
 * touchDown, touchMove and touchUp, which share isPressed, so moves and a release only reach the
 * callbacks after an accepted press.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Turns mouse button 0 or the first touch into down, move and up callbacks with screen positions.
/// A press that lands on UI starts nothing, and its moves and release are ignored too.
/// </summary>
public class InputHelper
{
    public Delegates.CallBackWith1Params<Vector3> onTouchDown;
    public Delegates.CallBackWith1Params<Vector3> onTouchMove;
    public Delegates.CallBackWith1Params<Vector3> onTouchUp;

    /// <summary>
    /// Set on each press to whether that press may start a gesture, and cleared on release.
    /// </summary>
    private bool isPressed = false;

    public void mouseInput()
    {
        // The else-if keeps the press frame from also sending a move. Release is checked
        // separately, so a press and a release in the same frame send both.
        if (Input.GetMouseButtonDown(0))
        {
            touchDown(Input.mousePosition);
        }
        else if (Input.GetMouseButton(0))
        {
            touchMove(Input.mousePosition);
        }

        if (Input.GetMouseButtonUp(0))
        {
            touchUp(Input.mousePosition);
        }
    }

    public void touchInput()
    {
        if (Input.touchCount <= 0)
        {
            return;
        }

        Touch touch = Input.GetTouch(0);
        // Only the first touch is followed. Stationary and Canceled send nothing, so a canceled
        // touch never reaches touchUp, and isPressed stays set until the next press.
        switch (touch.phase)
        {
            case TouchPhase.Began:
                touchDown(touch.position);
                break;
            case TouchPhase.Moved:
                touchMove(touch.position);
                break;
            case TouchPhase.Ended:
                touchUp(touch.position);
                break;
        }
    }

    private void touchDown(Vector3 position)
    {
        // With no EventSystem in the scene, every press is accepted.
        isPressed = EventSystem.current == null || !EventSystem.current.IsPointerOverGameObject();
        if (isPressed && onTouchDown != null)
        {
            onTouchDown(position);
        }
    }

    private void touchMove(Vector3 position)
    {
        if (isPressed && onTouchMove != null)
        {
            onTouchMove(position);
        }
    }

    private void touchUp(Vector3 position)
    {
        if (!isPressed)
        {
            return;
        }

        isPressed = false;
        if (onTouchUp != null)
        {
            onTouchUp(position);
        }
    }
}
