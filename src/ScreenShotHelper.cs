/*
 * Walks through every level up to lastLevel, saving a screenshot of each one, by reloading the
 * "game" scene once per level. The static level and isBegin values survive scene loads, so the
 * Start of each reloaded instance resumes the sequence. The first run only loads the current
 * level. Each later run waits, hides the dashed tutorial sprites and the listed UIs, captures the
 * screen, advances level and reloads the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScreenShotHelper : MonoBehaviour
{
    public static int level = 1;
    public const int lastLevel = 20;
    public static bool isBegin;

    public GameObject[] UIs;

    // Use this for initialization
    void Start()
    {
        go();
    }

    public void go()
    {
        //截图开始
        if (!isBegin)
        {
            GameDataManager.instance.setLevelForGameScene(level);
            SceneManager.LoadScene("game");
            isBegin = true;
            return;
        }

        // Example: at level 20, 20.png is taken and level becomes 21, so after the next reload
        // this check fails and the run ends.
        if (level <= lastLevel)
        {
            StartCoroutine(
                CoroutineHelper.StartCoroutineDelay(2, delegate
                    {
                        if (GameController.instance.currentLevel.tutorialSetting.tutorialType ==
                            TutorialType.BG_Tip)
                        {
                            foreach (
                                SpriteRenderer dashed in GameController.instance.currentLevel.tutorialSetting.allDashed)
                            {
                                dashed.gameObject.SetActive(false);
                            }
                        }

                        string fileLevelPath = getPath();
                        ScreenCapture.CaptureScreenshot(fileLevelPath + "/" + level + ".png");

                        hideUIs();
                        //进入下一关
                        GameDataManager.instance.setLevelForGameScene(++level);
                        SceneManager.LoadScene("game");
                    }));
        }
    }

    //获得存放图片路径
    public string getPath()
    {
        return Application.dataPath + "/Resources/LevelScreenShots";
    }

    /**
     * 截图前,隐藏所有UI
     */
    public void hideUIs()
    {
        foreach (var ui in UIs)
        {
            ui.SetActive(false);
        }
    }
}
