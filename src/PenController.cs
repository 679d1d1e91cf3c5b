using UnityEngine;

public class PenController : MonoBehaviour
{
    public MoveToEnd moveToEnd;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void OnMoveToEnd()
    {
        Debug.Log("moveto finish from pen!");
        // The step index is advanced before the coroutine starts, so moveToEnd receives the next
        // step.
        StartCoroutine(moveToEnd(TutorialSetting.currentAniIndex += 1));
    }
}
