/*
 * Runs one level of a drawing-based physics game. Awake picks the level, using a demo name first
 * and otherwise the saved index, and instantiates its prefab from Resources. Start then prepares
 * the level, holding the character still and revealing the target after an effect. Touch input is
 * polled every frame, and the first release after something has been drawn switches the character
 * to dynamic physics and activates yellow obstacles. Trigger callbacks end the round through
 * onCharacterMeetTarget or onCharacterMeetEdges, which play effects and, on timers, show the
 * result dialog, store the best ink ratio and count results toward ads. Static fields keep the
 * retry count and ad counter across scene reloads.
 */
using System;
using System.Collections.Generic;
using StartScene;
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Polled every frame in Update; its onTouchUp callback is wired in initInput during Awake,
    /// before any polling happens.
    /// </summary>
    InputHelper inputHelper = new InputHelper();
    /// <summary>
    /// Set in Awake so trigger scripts such as GameEdges and the delayed ad callback can reach the
    /// active controller; each scene load overwrites it.
    /// </summary>
    public static GameController instance;

    public Level currentLevel;

    public DrawingManager drawingManager;
    public InkController inkController;

    public GameObject effectTargetShow;
    public GameObject effectTargetShow2;
    public GameObject effectTargetHide;
    public GameObject effectTargetBomb;
    public GameObject effectCharacterBomb;

    public int currentLevelIndex;//current level index

    /// <summary>
    /// Set on reaching the target and never cleared within the scene, so a later edge hit cannot
    /// also trigger a loss.
    /// </summary>
    [HideInInspector]
    public bool isWin = false;//current game finish mark

    /// <summary>
    /// Cleared on the first qualifying touch release, so physics is started at most once per scene.
    /// </summary>
    bool isFirstTouchUp = true;//input first touch up mark

    /// <summary>
    /// Static, so the count of results survives scene reloads; only addAdsCounterAndDealAds changes
    /// it.
    /// </summary>
    static int adsCounter = 0;
    /// <summary>
    /// Starts at -1 so the first loaded level always counts as new and resets retryCount.
    /// </summary>
    public static int preLevel = -1;

    /// <summary>
    /// When it equals the loaded level index, initGame shows the tutorial regardless of the global
    /// flag.
    /// </summary>
    public static int tutorialShowLevelIndex = -1;

    public ScreenShotCapture screenShotCapture;
    public Collider2D screenShotRegion;
    /// <summary>
    /// Number of consecutive reloads of the same level index; reset to 0 when a different index
    /// loads.
    /// </summary>
    public static int retryCount = 0;

    private void Awake()
    {
        instance = this;
        Application.targetFrameRate = 60;
        // A fixed step of one sixtieth of a second matches the 60 fps target.
        Time.fixedDeltaTime = 0.016666668f;
        initInput();
        initCallBacks();
        // A demo level name takes precedence over the saved level; either way the prefab is
        // instantiated here so Start can find currentLevel.
        if (!dealDemo())
        {
            setLevel();
        }
    }

    private void Start()
    {
        // Stays null when the prefab was not found or the saved index is not positive, and the
        // level is then left uninitialised.
        if (currentLevel != null)
        {
            initGame();
        }
    }

    private bool dealDemo()
    {
        if (!string.IsNullOrEmpty(Demo.Level.targetLevelName))
        {
            loadLevel(Demo.Level.targetLevelName);
            return true;
        }
        return false;
    }

    private void setLevel()
    {
        // Defaults to 1 when nothing is stored; zero or negative values load nothing.
        int levelIndex = GameDataManager.instance.getLevelForGameScene();
        if (levelIndex > 0)
        {
            loadLevel("Level_" + levelIndex);
        }
    }

    /// <summary>
    /// load level
    /// </summary>
    /// <param name="levelName"></param>
    public void loadLevel(string levelName)
    {
        // The prefab is looked up under Resources/levels; a missing prefab leaves currentLevel and
        // the counters unchanged.
        GameObject levelPrefab = Resources.Load("levels/" + levelName) as GameObject;
        if (levelPrefab != null)
        {
            GameObject levelObj = Instantiate(levelPrefab);
            currentLevel = levelObj.GetComponent<Level>();
            // The name must have the form prefix_number; "Level_7" gives index 7, and a name
            // without an underscore throws here.
            currentLevelIndex = int.Parse(levelName.Split('_')[1]);

            // Reloading the same index counts as a retry: loading 7, 7, 7 gives retryCount 0, 1,
            // 2, and then loading 8 resets it to 0.
            if (currentLevelIndex != preLevel)
            {
                preLevel = currentLevelIndex;
                retryCount = 0;
            }
            else
            {
                retryCount++;
            }
        }
    }

    void Update()
    {
        // Both input sources are polled each frame, and either may fire onTouchUp.
        inputHelper.mouseInput();
        inputHelper.touchInput();
    }

    /// <summary>
    /// init input
    /// </summary>
    public void initInput()
    {
        inputHelper.onTouchUp = onTouchUp;
    }

    /// <summary>
    /// init callbacks
    /// </summary>
    public void initCallBacks()
    {
    }

    /// <summary>
    /// callback for touch up
    /// </summary>
    /// <param name="position"></param>
    private void onTouchUp(Vector3 position)
    {
        // Requires a drawn stroke with at least one vertex, so a tap without drawing does not
        // release the character.
        if (isFirstTouchUp && currentLevel != null && drawingManager.newVerticies.Count > 0)
        {
            isFirstTouchUp = false;
            makeRigidbodyGo();
        }
    }

    /// <summary>
    /// on character meet target
    /// </summary>
    /// <param name="characterObj"></param>
    /// <param name="targetObj"></param>
    public void onCharacterMeetTarget(GameObject characterObj, GameObject targetObj)
    {
        // Marked first so onCharacterMeetEdges ignores any edge contact from here on.
        isWin = true;

        //effect
        GameObject effectObj = Instantiate(effectTargetHide);
        effectObj.transform.position = targetObj.transform.position;
        GameObject bombEffect = Instantiate(effectTargetBomb);
        Vector3 bombEffectPos = targetObj.transform.position;
        bombEffectPos.y += 0.2f;
        bombEffect.transform.position = bombEffectPos;
        Destroy(targetObj);
        // Timeline after reaching the target: ad check at 1 s, record and win dialog at 1.1 s,
        // hide effect removed at 3 s, rate prompt at 3.5 s.
        StartCoroutine(CoroutineHelper.StartCoroutineDelay(3, delegate ()
        {
            Destroy(effectObj);
        }));

        StartCoroutine(CoroutineHelper.StartCoroutineDelay(1.1f, delegate ()
        {
            //Dialog
            int levelIndex = currentLevelIndex;
            // Ink used as a fraction of the limit, rounded to two places, so lower is better; for
            // example, 45 used of 150 gives 0.3.
            float usedInk = (float)Math.Round(inkController.usedInk * 1.0f / inkController.limitInk, 2);
            float preInk = GameDataManager.instance.getLevelUsedInk(levelIndex);
            // A value of -1 means no record yet; otherwise only a smaller ratio replaces the
            // stored one.
            if (preInk < 0)
            {
                GameDataManager.instance.finishLevel(levelIndex, usedInk);
            }
            else if (usedInk < preInk)
            {
                GameDataManager.instance.finishLevel(levelIndex, usedInk);
            }

            GameUIController.instance.showWinDialog();
            // Disabling the drawing manager stops further drawing once the dialog is up.
            drawingManager.gameObject.SetActive(false);
        }));
        
        AudioManager.Instance.PlayAudioEffect("win");

        StartCoroutine(CoroutineHelper.StartCoroutineDelay(1, delegate()
        {
            addAdsCounterAndDealAds();
        }));

        // dealRateBg runs at once, while dealRate waits until after the win dialog has appeared.
        GameUIController.instance.dealRateBg();
        StartCoroutine(CoroutineHelper.StartCoroutineDelay(3.5f, delegate ()
        {
            GameUIController.instance.dealRate();
        }));
    }

    public void onScreenShotFinish(Sprite s)
    {
        Log.i("onScreenShotFinish");
    }

    public void StartScreenShot()
    {
    }

    /// <summary>
    /// on character meet edges
    /// </summary>
    /// <param name="characterObj"></param>
    /// <param name="edgesObj"></param>
    public void onCharacterMeetEdges(GameObject characterObj, GameObject edgesObj)
    {
        if (isWin)
        {
            return;
        }

        GameObject bombEffect = Instantiate(effectCharacterBomb);
        bombEffect.transform.position = characterObj.transform.position;
        Destroy(characterObj);
        // The ad check at 1 s fires before the fail dialog at 1.25 s.
        StartCoroutine(CoroutineHelper.StartCoroutineDelay(1.25f, delegate ()
        {
            GameUIController.instance.showFailDialog();
            drawingManager.gameObject.SetActive(false);
        }));

        AudioManager.Instance.PlayAudioEffect("lose");

        StartCoroutine(CoroutineHelper.StartCoroutineDelay(1, delegate()
        {
            addAdsCounterAndDealAds();
        }));
    }

    /// <summary>
    /// init current level game
    /// </summary>
    private void initGame()
    {
        drawingManager.gameObject.SetActive(true);
        // Kinematic keeps the character still until makeRigidbodyGo switches it to Dynamic on the
        // first valid touch release.
        currentLevel.character.rigidbody2D.bodyType = RigidbodyType2D.Kinematic;
        // The target is hidden while the two show effects play and returns when they are destroyed
        // 2 s later.
        currentLevel.target.gameObject.SetActive(false);
        var effectForTarget = Instantiate(effectTargetShow);
        effectForTarget.transform.position = currentLevel.target.transform.position;
        var effectForTarget2 = Instantiate(effectTargetShow2);
        Vector3 pos = currentLevel.target.transform.position;
        pos.y -= 0.044089f;
        effectForTarget2.transform.position = pos;
        StartCoroutine(CoroutineHelper.StartCoroutineDelay(2, delegate ()
        {
            Destroy(effectForTarget);
            Destroy(effectForTarget2);
            currentLevel.target.gameObject.SetActive(true);
        }));

        TutorialSetting tutorialSetting = currentLevel.tutorialSetting;

        // The ink limit comes from the tutorial's dashed paths: their summed ink divided by 0.3
        // and truncated. Ink 30 gives a limit of 100, so following the tutorial path uses about
        // 30% of it. Levels with no dashed paths keep the limit already set on inkController.
        if(currentLevel.tutorialSetting.allDashed.Length > 0)
        {
            int ink = 0;
            for (int i = 0; i < tutorialSetting.allDashed.Length; i++)
            {
                Vector2[] dArray = DashedHandler.getDashedPositionFromSprite(tutorialSetting.allDashed[i]);
                ink += InkHelper.TutorialPathPointToInk(dArray.Length);
            }
            inkController.limitInk = (int)(ink / 0.3);
        }

        // The tutorial is always shown for the level in tutorialShowLevelIndex or when the level
        // has no tutorial type. Otherwise the global flag decides, and when it is off the dashed
        // hints are hidden.
        if (tutorialShowLevelIndex == currentLevelIndex || tutorialSetting.tutorialType == TutorialType.None)
        {
            showTutorial();
            GameUIController.instance.dealAdsButtonWhenTutorialValid();
        }
        else
        {
            if (GlobalConfig.NEED_SHOW_TUTORRIAL)
            {
                showTutorial();
            }
            else
            {
                foreach (var sr in tutorialSetting.allDashed)
                {
                    sr.gameObject.SetActive(false);
                }
            }
        }

        StartCoroutine(CoroutineHelper.StartCoroutineDelay(0.1f, delegate ()
        {
            // The screen shot region is placed over the target after a 0.1 s delay.
            screenShotRegion.transform.position = currentLevel.target.transform.position;
        }));

        // Completed captures go to onScreenShotFinish, which only logs.
        screenShotCapture.captureFinish = onScreenShotFinish;
    }

    /// <summary>
    /// show tutorial
    /// </summary>
    public void showTutorial()
    {
        foreach (var sr in currentLevel.tutorialSetting.allDashed)
        {
            sr.gameObject.SetActive(true);
        }

        // Only levels 1, 5 and 8 start the animated tutorial; the others show just the dashed
        // hints.
        HashSet<int> set = new HashSet<int>();
        set.Add(1);
        set.Add(5);
        set.Add(8);
        if (set.Contains(currentLevelIndex))
        {
            StartCoroutine(CoroutineHelper.StartCoroutineDelay(0.1f, delegate ()
            {
                currentLevel.tutorialSetting.StartTutorial();
            }));
        }
    }

    /// <summary>
    /// make current level's rigidbody go
    /// </summary>
    private void makeRigidbodyGo()
    {
        currentLevel.character.rigidbody2D.bodyType = RigidbodyType2D.Dynamic;
        // Yellow obstacles are activated together with releasing the character.
        ObstacleManager.instance.activeObstacle(ObstacleType.Yellow);
    }

    /// <summary>
    /// add adscounter and deal ads, if deal ads, reset adscounter
    /// </summary>
    public void addAdsCounterAndDealAds()
    {
        // Uses the controller instance's level index; results on levels at or below the minimum do
        // not advance the counter.
        if (instance.currentLevelIndex <= GameConfig.show_ad_min_level)
        {
            return;
        }

        adsCounter++;
        // Past the interval an ad is shown and the counter wraps to zero, so one ad comes every
        // interval + 1 qualifying results.
        if (adsCounter > GameConfig.Ad_level_interval)
        {
            AdManager.Instance.Show_Ad();
            adsCounter = 0;
        }
    }
}
