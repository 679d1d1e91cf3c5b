using UnityEngine;
using UnityEngine.UI;

public class WinDialog : MonoBehaviour
{
    public Text levelText;
    public GameObject[] stars;

    /// <summary>
    /// The dialog is made active by the caller. The first starCount stars are shown, the rest
    /// hidden.
    /// </summary>
    public void show(int levelIndex, int starCount)
    {
        levelText.text = "关卡 " + levelIndex;
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].SetActive(i < starCount);
        }
    }
}
