/*
 * Asks the parent's StartPageSetting to show its buttons, so the parent must carry that component.
 */
using UnityEngine;
using StartScene;
public class AnimationEndEvent : MonoBehaviour
{
    public void CloseBtnEnd()
    {
        transform.parent.GetComponent<StartPageSetting>().ShowBtn();
    }
}
