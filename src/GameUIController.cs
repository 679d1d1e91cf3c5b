/*
 * Drives the in-game HUD for one level scene: the level label, the ink bar, hint and ad buttons,
 * win and fail dialogs, toasts and the rating prompt. Start wires the ink callback, sets the label
 * and hint icon and applies the notched-screen offset. Level progress comes from
 * GameController.instance and saved data from GameDataManager.instance, both read on demand.
 * Moving to the next level, going home or reloading for a hint all reload a scene, so each method
 * sets the saved prefs and GameController.tutorialShowLevelIndex before the new scene reads them.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using StartScene;
using System;

public class GameUIController : MonoBehaviour
{
    public InkController inkController;

    public Text levelLable;
    public Text inkNumber;
    public Slider inkBar;
    public WinDialog winDialog;
    public FailDialog failDialog;

    /// <summary>
    /// Set in Awake so that other scripts can reach the HUD of the current scene; each new scene's
    /// Awake overwrites it.
    /// </summary>
    public static GameUIController instance;
    public GameObject eitorEdges;

    public Toast toast;

    /// <summary>
    /// Buttons hidden together by dealAdsButtonWhenTutorialValid once a hint is shown.
    /// </summary>
    public GameObject[] adsButtons;

    public Image screenShotContainer;
    public GameObject screenShotTargetPosition;
    public Image HintIconInTopBar;
    public Sprite HintIconWithVideo;
    public Sprite HintIconWithoutVideo;

    public GameObject rateBg;
    public GameObject highLightHint;

    public RectTransform topMenu;
    public RectTransform inkContent;

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // Registered first so that ink used from the start of the level moves the bar.
        inkController.onInkUsing = onInkUsing;

        if (!dealDemo())
        {
            // Only used for normal play; dealDemo fills the label itself when a demo level name is
            // set.
            levelLable.text = "关卡 " + GameDataManager.instance.getLevelForGameScene();
        }

        inkNumber.text = "100%";
        inkBar.value = 1;

        initHintIconInTopBar();

        if (needHighLightHintInGame()) {
            highLightHint.SetActive(true);
        }

        if (GlobalConfig.IS_IPHONEX)
        {
            iphoneX();
        }
    }

    /// <summary>
    /// Moves the top menu and the ink panel down by 105 local units each, keeping their x and z.
    /// </summary>
    private void iphoneX() {
        Vector3 pos = topMenu.localPosition;
        pos.y -= 105;
        topMenu.localPosition = pos;

        pos = inkContent.localPosition;
        pos.y -= 105;
        inkContent.localPosition = pos;
    }

    private bool needHighLightHintInGame()
    {
        // The hint is highlighted on levels 7 and 15, and on any level once retryCount has reached
        // GameConfig.retry.
        return GameController.instance.currentLevelIndex == 7 || GameController.instance.currentLevelIndex == 15 || !(GameController.retryCount < GameConfig.retry);
    }

    /// <summary>
    /// Uses the same two conditions as dealRate to show the rating background ahead of the prompt:
    /// the first-rating level when no prompt has been shown yet, or a new day with enough 3-star
    /// wins since the last prompt.
    /// </summary>
    public void dealRateBg()
    {
        if (GameController.instance.currentLevelIndex == GameConfig.score_first && !GameDataManager.instance.hasShowRate())
        {
            rateBg.SetActive(true);
        }
        //若距上次评分应该大于1天，且大于最低scored 距离
        if (!GameDataManager.getDateString().Equals(GameDataManager.instance.getLastRateDate()) && GameDataManager.instance.get3StarCountSinceLastRate() >= GameConfig.score_interval)
        {
            rateBg.SetActive(true);
        }
    }

    public void dealRate()
    {
        rateBg.SetActive(false);
        // Once needRate is false, no counting and no prompt happen on any later win.
        if (!GameDataManager.instance.needRate())
        {
            return;
        }
        //若获得3星, 则增加3星次数
        if (InkHelper.usedInkToStars(GameController.instance.inkController.usedInk) == 3)
        {
            GameDataManager.instance.set3StarCountSinceLastRate(GameDataManager.instance.get3StarCountSinceLastRate() + 1);
        }
        //若第一次评分
        if (GameController.instance.currentLevelIndex == GameConfig.score_first && !GameDataManager.instance.hasShowRate())
        {
            showRateDialog();
            GameDataManager.instance.setHasShowRate(true);
            return;
        }
        //若距上次评分应该大于1天，且大于最低scored 距离
        if (!GameDataManager.getDateString().Equals(GameDataManager.instance.getLastRateDate()) && GameDataManager.instance.get3StarCountSinceLastRate() >= GameConfig.score_interval)
        {
            showRateDialog();
            GameDataManager.instance.set3StarCountSinceLastRate(0);
            return;
        }
    }

    private void showRateDialog()
    {
        RatingPlugins.Instance.ShowRating();
        initRating();
        // Storing today's date makes the day check in dealRate and dealRateBg fail for the rest of
        // the day.
        GameDataManager.instance.setLastRateDate(GameDataManager.getDateString());
    }
    private void initRating()
    {
        RatingPanelManager.Instance.ratingBtnClick = onRate;
        RatingPanelManager.Instance.ratingClose = onRatingClose;
    }
    public void onRatingClose()
    {

    }

    /// <summary>
    /// 1 or 2 stars stop all later prompts; 3 or 4 leave needRate set so the prompt can come back;
    /// 5 opens the store page and also stops prompts.
    /// </summary>
    public void onRate(int starCount)
    {
        Log.i("onRate " + starCount);
        RatingPlugins.Instance.DisableRating();
        if (starCount <= 2)
        {
            GameDataManager.instance.setNeedRate(false);
            return;
        }
        if (starCount <= 4)
        {
            return;
        }
        if (starCount == 5)
        {
            Application.OpenURL(GameConfig.GAME_APPSTORE_URL);
            GameDataManager.instance.setNeedRate(false);
            return;
        }
    }

    public void initHintIconInTopBar() {
        // Levels above show_ad_min_level get the video icon; SetNativeSize then resizes the image
        // to the chosen sprite.
        if (GameController.instance.currentLevelIndex > GameConfig.show_ad_min_level) {
            HintIconInTopBar.sprite = HintIconWithVideo;
        }
        else
        {
            HintIconInTopBar.sprite = HintIconWithoutVideo;
        }
        HintIconInTopBar.SetNativeSize();
    }

    bool dealDemo()
    {
        // The name must contain an underscore, since the label joins the first two parts with a
        // space, e.g. "Level_12" becomes "Level 12"; a name with no underscore makes sps[1] throw.
        if (!string.IsNullOrEmpty(Demo.Level.targetLevelName))
        {
            string targetLevelName = string.IsNullOrEmpty(Demo.Level.targetLevelName) ? "Level_666" : Demo.Level.targetLevelName;
            string[] sps = targetLevelName.Split('_');
            levelLable.text = sps[0] + " " + sps[1];
            return true;
        }
        return false;
    }

    public void onInkUsing(int used)
    {
        // The fraction used is rounded to two places, so the bar moves in 1% steps. Example: used
        // 25 of limitInk 100 gives 0.25, newValue 0.75, bar 0.75 and "75%"; 120 of 100 gives -0.2,
        // which is clamped to 0.
        double percent = System.Math.Round(used * 1f / inkController.limitInk, 2);
        double newValue = 1 - percent;
        newValue = newValue <= 0 ? 0 : newValue;
        inkBar.value = (float)newValue;

        inkNumber.text = (int)(newValue * 100) + "%";
    }

    public void RestartInEditor()
    {
        SceneManager.LoadScene("game");
        StartScene.Singleton<AudioManager>.Instance.PlayAudioEffect("button");
        GameController.instance.addAdsCounterAndDealAds();
    }

    public void demoOnHomeClick() {
        SceneManager.LoadScene("Start");

        // The Start scene reads these prefs; mode 2 here, while finishing the last level in
        // nextLevel uses mode 1 with chapter 1.
        CustomPlayerPrefs.SetInt("CurrentChapterIndex", GameDataManager.instance.getChapterByLevelIndex(GameController.instance.currentLevelIndex));
        CustomPlayerPrefs.SetInt("LoadStartSceneMode", 2);
        Singleton<AudioManager>.Instance.PlayAudioEffect("button");
        GameController.tutorialShowLevelIndex = -1;
        AdManager.Instance.Pause_Ad();
    }

    public void showWinDialog()
    {
        winDialog.gameObject.SetActive(true);
        // The stars come from the used fraction rounded to two places, the same value shown on the
        // ink bar.
        float percent =  (float) System.Math.Round(inkController.usedInk * 1f / inkController.limitInk, 2);
        winDialog.show(GameController.instance.currentLevelIndex, InkHelper.usedInkToStars(percent));
    }

    public void showFailDialog()
    {
        failDialog.show();
    }

    public void nextLevel()
    {
        int currentLevelIndex = GameController.instance.currentLevelIndex;
        // Past the last level, play goes back to the Start scene at chapter 1 instead of loading a
        // level.
        if (currentLevelIndex + 1 <= GameDataManager.instance.getLevelCount())
        {
            if (!canPlayNextLevel())
            {
                return;
            }
            GameDataManager.instance.setLevelForGameScene(currentLevelIndex + 1);
            SceneManager.LoadScene("game");
            Singleton<AudioManager>.Instance.PlayAudioEffect("button");
            GameController.tutorialShowLevelIndex = -1;
            
        }
        else
        {
            CustomPlayerPrefs.SetInt("CurrentChapterIndex", 1);
            CustomPlayerPrefs.SetInt("LoadStartSceneMode", 1);
            SceneManager.LoadScene("Start");
        }



    }

    public void showToast(string info) {
        toast.infoText.text = info;
        toast.gameObject.SetActive(true);
    }

    private bool canPlayNextLevel() {
        // Only the step into the first level of the next chapter is gated. Stars are summed over
        // saved levels 1 to the current one and compared with the threshold of the next chapter;
        // e.g. leaving chapter 1 with 17 stars against 18 shows the toast and stays on this level.
        int chapter = GameDataManager.instance.getChapterByLevelIndex(GameController.instance.currentLevelIndex);
        if (GameController.instance.currentLevelIndex + 1 == GameDataManager.instance.getChapterFirstLevelIndex(chapter+1))
        {
            int totalStar = 0;
            for (int i = 1; i <= GameController.instance.currentLevelIndex; i++)
            {
                float usedInk = GameDataManager.instance.getLevelUsedInk(i);
                //用为0的认为 未开始
                if (usedInk > 0)
                {
                    totalStar += InkHelper.usedInkToStars(usedInk);
                }
            }
            int needed = getChapterNeededStar(chapter+1);
            if (totalStar < needed)
            {
                showToast("收集 " + needed + " 颗星星解锁");
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Any index outside 1 to 10 falls through with 0, so that chapter needs no stars.
    /// </summary>
    private int getChapterNeededStar(int index) {
        int need = 0;
        switch (index) {
            case 1: need = 0; break;
            case 2: need = 18; break;
            case 3: need = 38; break;
            case 4: need = 58; break;
            case 5: need = 78; break;
            case 6: need = 98; break;
            case 7: need = 128; break;
            case 8: need = 158; break;
            case 9: need = 188; break;
            case 10: need = 218; break;
        }
        return need;
    }

    public void Show_VideoAd(string num) {//调用播放激励视频广告
        AndroidCall.s_jo.CallStatic("ShowVideo", num);
        print("======Unity_ShowVideo");
    }

    public void Pause_Ad() {//调用关闭广告
        AndroidCall.s_jo.CallStatic("TableScreenAd", "0");
        print("======Pause_Ads");
    }

    public void getHintViaVideoAdsInGame() {
        // The highlight is turned off on any press; the hint itself is shown here only up to
        // show_ad_min_level.
        if (highLightHint.active)
        {
            highLightHint.SetActive(false);
        }
        if (GameController.instance.currentLevelIndex <= GameConfig.show_ad_min_level) {
            showHint();
        }
    }

    public void getHintViaVideoAdsInFailDialog() {
        if (GameController.instance.currentLevelIndex <= GameConfig.show_ad_min_level)
        {
            // Stores the level in tutorialShowLevelIndex before reloading "game", so the reloaded
            // scene starts with it set; nextLevel and demoOnHomeClick reset it to -1.
            setHintAndReload();
        }
    }

    public void getHintViaVideoAdsInWinDialog() {
        getHintViaVideoAdsInFailDialog();
    }

    private void setHintAndReload() {
        GameController.tutorialShowLevelIndex = GameController.instance.currentLevelIndex;
        SceneManager.LoadScene("game");
    }

    public void showHint()
    {
        GameController.instance.showTutorial();
        GameController.tutorialShowLevelIndex = GameController.instance.currentLevelIndex;
        // Hides every ads button once the tutorial is on screen.
        dealAdsButtonWhenTutorialValid();
    }

    public void dealAdsButtonWhenTutorialValid()
    {
        foreach (GameObject btn in adsButtons)
        {
            btn.SetActive(false);
        }
    }

    public void screenShotAni() {
        //截屏
        RenderTexture renderTexture = new RenderTexture(Screen.width, Screen.height, 24);
        Camera.main.targetTexture = renderTexture;
        Texture2D texture2D = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        Camera.main.Render();
        // The camera is drawn once into the new texture, which is made active so ReadPixels copies
        // the full screen into texture2D.
        RenderTexture.active = renderTexture;
        texture2D.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        texture2D.Apply();
        // The camera target and the active texture are set back to null before the render texture
        // is destroyed, so later frames draw to the screen again.
        Camera.main.targetTexture = null;
        RenderTexture.active = null;
        Destroy(renderTexture);

        // texture2D is handed on to zipAndSave and is not destroyed here.
        GameController.instance.screenShotCapture.zipAndSave(GameController.instance.currentLevelIndex, texture2D);
    }
}
