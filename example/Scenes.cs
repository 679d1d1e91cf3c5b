// The scenes "Start", "game" and "Demo", built in code as the scene files would hold them.
using System;
using System.Linq;
using StartScene;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Holds the builders that Program registers with Host.RegisterScene. Each builder creates its
/// scene's whole hierarchy from nothing when the scene loads, along with the small factory helpers
/// that Prefabs also uses.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Set by --screenshots: the game scene then holds ScreenShotHelper, which walks levels 1-20.
    /// </summary>
    public static bool screenshots;

    /// <summary>
    /// The listed components are added when the object is created. Passing false to SetParent keeps
    /// the object's local placement under the parent instead of its world placement. A null parent
    /// leaves the object at the scene root.
    /// </summary>
    public static GameObject Make(string name, Transform parent, params Type[] comps)
    {
        GameObject go = new GameObject(name, comps);
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// T is appended after any extra types, so extras such as RectTransform are added before T. For
    /// example, Add&lt;EachChapter&gt;(name, content, typeof(RectTransform)) adds RectTransform and
    /// then EachChapter, and returns the EachChapter.
    /// </summary>
    public static T Add<T>(string name, Transform parent, params Type[] comps) where T : Component
    {
        return Make(name, parent, comps.Append(typeof(T)).ToArray()).GetComponent<T>();
    }

    /// <summary>
    /// Placeholder art: a blank named sprite.
    /// </summary>
    public static Sprite Blank(string name)
    {
        // A 1x1 texture with a centred pivot. Only the name tells these sprites apart, and that
        // name is what Program's screen listing prints.
        Sprite sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
        sprite.name = name;
        return sprite;
    }

    /// <summary>
    /// A null sprite leaves the Image without a picture, which the screen listing prints as "-".
    /// The music and sound buttons use this and set their icon afterwards.
    /// </summary>
    public static Image Img(string name, Transform parent, string sprite)
    {
        Image image = Add<Image>(name, parent);
        if (sprite != null) image.sprite = Blank(sprite);
        return image;
    }

    public static Text Label(string name, Transform parent, string value)
    {
        Text text = Add<Text>(name, parent);
        text.text = value;
        return text;
    }

    /// <summary>
    /// The Button goes on the Image's own object, so a button and its picture are one object. A
    /// null onClick adds no listener, leaving the caller to wire one up later.
    /// </summary>
    public static Button Btn(string name, Transform parent, string sprite, UnityAction onClick)
    {
        Button button = Img(name, parent, sprite).gameObject.AddComponent<Button>();
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// What every scene holds: the EventSystem, the main camera (screen 1080x1920, 10 units high) and the canvas.
    /// </summary>
    static Transform SceneBase(string canvasName)
    {
        Make("EventSystem", null, typeof(EventSystem));
        Camera camera = Add<Camera>("Main Camera", null);
        // The MainCamera tag is what lets Camera.main find this camera. DrawingManager and
        // Program's draw command both use Camera.main to convert between screen and world points.
        camera.tag = "MainCamera";
        camera.orthographic = true;
        camera.orthographicSize = 5;
        // The camera sits at z = -10, looking at the z = 0 plane where the game objects are
        // placed.
        camera.transform.position = new Vector3(0, 0, -10);
        return Make(canvasName, null, typeof(RectTransform), typeof(Canvas)).transform;
    }

    public static void StartScene()
    {
        // One set of these survives scene loads (DontDestroyManager); a later copy destroys its own.
        DontDestroyManager keeper = Add<DontDestroyManager>("DontDestroy", null);
        keeper.DontDestroyObjects = new[] { Make("AndroidCall", null, typeof(AndroidCall)), Make("AdManager", null, typeof(AdManager)) };

        Transform canvas = SceneBase("Canvas");
        UICanvasManager ui = canvas.gameObject.AddComponent<UICanvasManager>();
        // SetParent appends each child at the end, so creation order fixes the child indices noted
        // here. Creating another child before these three would shift them.
        Img("Background", canvas, "bg");                                                // child 0
        Transform start = Make("StartPage", canvas, typeof(RectTransform)).transform;   // child 1
        Transform selected = Make("SelectedPage", canvas, typeof(RectTransform)).transform;   // child 2

        // Start page.
        Btn("StartButton", start, "btn_start", ui.ShowSelectedPage);
        StartPageSetting setting = Add<StartPageSetting>("Settings", start, typeof(RectTransform));
        Button settingButton = Btn("SettingButton", setting.transform, "btn_setting", setting.OnSettingBtnClick);
        // The setting button carries its own Animator, stored in setting.btnAnimator, with the
        // CloseBtnEnd event set on its close clip at 0.5. AnimationEndEvent is added to the same
        // object.
        setting.btnAnimator = settingButton.gameObject.AddComponent<Animator>();
        setting.btnAnimator.SetClipEvent("Ai_SettingBtn_Close", 0.5f, "CloseBtnEnd");
        settingButton.gameObject.AddComponent<AnimationEndEvent>();
        // The rank, share and vote entries are plain images, not buttons. They are handed to
        // StartPageSetting only as GameObjects.
        setting.rankBtn = Img("RankButton", setting.transform, "btn_rank").gameObject;
        setting.shareBtn = Img("ShareButton", setting.transform, "btn_share").gameObject;
        setting.voteBtn = Img("VoteButton", setting.transform, "btn_vote").gameObject;
        // AudioManager is made after the scene loads, so it is looked up at click time.
        Btn("MuteAllButton", setting.transform, "btn_mute_all", () => AudioManager.Instance.MuteAll());
        Btn("ReplayAllButton", setting.transform, "btn_replay_all", () => AudioManager.Instance.ReplayAudio());

        // The button is created with no sprite and no listener. Icon 0, the "on" picture, is shown
        // first, and the click is wired only after AudioBGSetting exists to receive it.
        Button musicButton = Btn("MusicButton", start, null, null);
        AudioBGSetting music = musicButton.gameObject.AddComponent<AudioBGSetting>();
        music.Icons = new[] { Blank("music_on"), Blank("music_off") };
        musicButton.GetComponent<Image>().sprite = music.Icons[0];
        musicButton.onClick.AddListener(music.OnBGSettingClick);
        Button soundButton = Btn("SoundButton", start, null, null);
        AudioEffectSetting sound = soundButton.gameObject.AddComponent<AudioEffectSetting>();
        sound.Icons = new[] { Blank("sound_on"), Blank("sound_off") };
        soundButton.GetComponent<Image>().sprite = sound.Icons[0];
        soundButton.onClick.AddListener(sound.OnEffectSettingClick);

        // These three buttons call UICanvasManager directly.
        Btn("RateButton", start, "btn_rate", ui.OnRatingClick);
        Btn("QuitButton", start, "btn_quit", ui.QuitApp);
        Btn("FacebookButton", start, "btn_facebook", ui.GoFacebook);

        // Selection page: 0 top bar, 1 chapter list, 2 level list. The page and both lists start off;
        // UICanvasManager turns on the ones its mode asks for, so each list's manager wakes when first shown.
        SelectedPageController pages = selected.gameObject.AddComponent<SelectedPageController>();
        pages.topBarBg = Img("TopBarBg", selected, "top_bar").gameObject;
        // The chapter list scrolls: its ScrollRect gets a Content child, and every chapter card is
        // placed under that child.
        GameObject chapters = Make("Chapters", selected, typeof(RectTransform), typeof(ScrollRect));
        GameObject levels = Make("Levels", selected, typeof(RectTransform));
        Btn("BackButton", selected, "btn_back", ui.ShowStartPage).gameObject.AddComponent<ReturnBarAdjuster>();

        ScrollRect scroll = chapters.GetComponent<ScrollRect>();
        scroll.content = Add<RectTransform>("Content", chapters.transform);
        ChapterManager chapterManager = chapters.AddComponent<ChapterManager>();
        chapterManager.totalStarText = Label("TotalStarText", chapters.transform, "0");
        // The array holds ten chapter cards plus the list end, and ResetScrollRect receives all
        // eleven.
        RectTransform[] items = new RectTransform[11];
        for (int i = 1; i <= 10; i++)
        {
            items[i - 1] = Chapter(i, scroll.content);
        }
        // The eleventh entry: the end of the list, where it is centred after the last level.
        items[10] = Add<RectTransform>("ListEnd", scroll.content);
        // The list end continues the 800 spacing of the cards, which end with chapter 10 at -7200.
        items[10].localPosition = new Vector3(0, -8000, 0);
        chapters.AddComponent<ResetScrollRect>().chapterTransform = items;

        // The LevelsManager labels start empty. There are ten level buttons, one per mark on a
        // chapter card; ten chapters of ten marks make 100, the same as Prefabs.LevelCount.
        LevelsManager levelsManager = levels.AddComponent<LevelsManager>();
        levelsManager.chapterName = Label("LevelsChapterName", levels.transform, "");
        levelsManager.starCountText = Label("LevelsStarCount", levels.transform, "");
        levelsManager.passedLevelText = Label("LevelsPassed", levels.transform, "");
        // This back button returns from the level list to the chapter list through
        // SelectedPageController.
        Btn("ChaptersBackButton", levels.transform, "btn_back", pages.EnterChapterPanel);
        for (int i = 1; i <= 10; i++)
        {
            LevelButton(i, levels.transform);
        }

        chapters.SetActive(false);
        levels.SetActive(false);
        selected.gameObject.SetActive(false);
    }

    /// <summary>
    /// A chapter card "ChapterN": 0 the picture (clicked to open the chapter), 1 the star count,
    /// 2 the ten level marks (each with its passed mark as first child), then the name, the passed
    /// symbol and the lock that covers the card (child 1 of the lock is its notice).
    /// </summary>
    static RectTransform Chapter(int i, Transform content)
    {
        string name = "Chapter" + i;
        EachChapter card = Add<EachChapter>(name, content, typeof(RectTransform));
        RectTransform rect = card.GetComponent<RectTransform>();
        rect.sizeDelta = new Vector2(900, 700);
        // Chapter 1 sits at 0 and chapter 10 at -7200. Since each card is 700 high, a gap of 100
        // separates neighbouring cards.
        rect.localPosition = new Vector3(0, -800 * (i - 1), 0);

        Image picture = Img(name + "Image", card.transform, null);
        picture.gameObject.AddComponent<ChapterImgHandler>();
        card.ChapterSreenShot = picture;
        // The star label is placed under a StarBar object, which makes the bar the card's child 1
        // rather than the label itself.
        Label(name + "Stars", Make(name + "StarBar", card.transform, typeof(RectTransform)).transform, "");
        Transform marks = Make(name + "Marks", card.transform, typeof(RectTransform)).transform;
        for (int j = 1; j <= 10; j++)
        {
            // Each mark is an empty RectTransform whose only child is its passed image.
            Img(name + "Mark" + j + "Passed", Make(name + "Mark" + j, marks, typeof(RectTransform)).transform, "mark_passed");
        }
        card.chapterName = Label(name + "Name", card.transform, "");
        card.passSymbolGO = Img(name + "Passed", card.transform, "chapter_passed").gameObject;
        Image lockImage = Img(name + "Lock", card.transform, "lock");
        lockImage.gameObject.AddComponent<LockImgHandler>();
        // StarNeeded is created before the notice, which makes it the lock's child 0 and the
        // notice child 1.
        card.StarNeeded = Label(name + "StarNeeded", lockImage.transform, "");
        Label(name + "LockNotice", lockImage.transform, "星星不足，本章尚未解锁");
        card.lockImgGO = lockImage.gameObject;
        return rect;
    }

    /// <summary>
    /// A level "LevelN": 0 the picture, 1 the passed image, 2 the number, 3-5 the star holders,
    /// 6-8 the three stars.
    /// </summary>
    static void LevelButton(int i, Transform parent)
    {
        // Creation order alone gives the child indices listed above: the three empty holders come
        // before the three star images.
        string name = "Level" + i;
        EachLevel level = Add<EachLevel>(name, parent, typeof(RectTransform));
        level.levelScreenshot = Img(name + "Image", level.transform, null);
        Img(name + "Passed", level.transform, "level_passed");
        Label(name + "Number", level.transform, "");
        for (int k = 1; k <= 3; k++)
        {
            Make(name + "StarHolder" + k, level.transform, typeof(RectTransform));
        }
        for (int k = 1; k <= 3; k++)
        {
            Img(name + "Star" + k, level.transform, "star");
        }
    }

    public static void GameScene()
    {
        Transform canvas = SceneBase("UICanvas");
        // Both scales are 1, so characters and targets keep their prefab size.
        Adjustment adjustment = Add<Adjustment>("Adjustment", null);
        adjustment.characterScale = 1;
        adjustment.targetScale = 1;
        Add<ObstacleManager>("ObstacleManager", null);
        DrawingManager drawing = Add<DrawingManager>("DrawingManager", null);
        // With Edge_Collider, DrawingManager gives a released line an EdgeCollider2D instead of a
        // PolygonCollider2D.
        drawing.colliderType = ColliderTypeChoices.Edge_Collider;
        drawing.lineMaterial = new Material();
        InkController ink = Add<InkController>("InkController", null);
        ink.drawingManager = drawing;
        ScreenShotCapture capture = Add<ScreenShotCapture>("ScreenShotCapture", null);
        // A 3x3 trigger box at the origin, handed to GameController as the screenshot region.
        BoxCollider2D region = Add<BoxCollider2D>("ScreenShotRegion", null);
        region.isTrigger = true;
        region.size = new Vector2(3, 3);
        // The view is 10 units high and about 5.6 wide (1080/1920 of 10). The trigger edges
        // therefore sit just outside it: top and bottom at y ±6 against the visible ±5, left and
        // right at x ±3.4 against about ±2.8.
        Edge("EdgeBottom", 0, -6, 8, 1);
        Edge("EdgeTop", 0, 6, 8, 1);
        Edge("EdgeLeft", -3.4f, 0, 1, 14);
        Edge("EdgeRight", 3.4f, 0, 1, 14);

        // UI.
        GameUIController ui = canvas.gameObject.AddComponent<GameUIController>();
        ui.inkController = ink;
        ui.topMenu = Add<RectTransform>("TopMenu", canvas);
        ui.levelLable = Label("LevelLabel", ui.topMenu, "");
        // The hint button starts without a sprite. Its Image and both candidate icons are handed
        // to GameUIController.
        Button hint = Btn("HintButton", ui.topMenu, null, ui.getHintViaVideoAdsInGame);
        ui.HintIconInTopBar = hint.GetComponent<Image>();
        ui.HintIconWithVideo = Blank("hint_video");
        ui.HintIconWithoutVideo = Blank("hint");
        ui.highLightHint = Img("HighLightHint", ui.topMenu, "hint_highlight").gameObject;
        ui.highLightHint.SetActive(false);
        Btn("RestartButton", ui.topMenu, "btn_restart", ui.RestartInEditor);
        Btn("HomeButton", ui.topMenu, "btn_home", ui.demoOnHomeClick);
        ui.inkContent = Add<RectTransform>("InkContent", canvas);
        ui.inkBar = Add<Slider>("InkBar", ui.inkContent, typeof(RectTransform));
        ui.inkNumber = Label("InkNumber", ui.inkContent, "");

        // Ad buttons: the Android activity's banner/interstitial and the rewarded video.
        ui.adsButtons = new[]
        {
            Btn("ShowAdButton", canvas, "btn_ad", () => AdManager.Instance.Show_Ad()).gameObject,
            Btn("VideoAdButton", canvas, "btn_video", () => ui.Show_VideoAd("1")).gameObject,
        };
        // The two close buttons share a sprite, and only their names tell them apart in the screen
        // listing. One calls AdManager directly; the other goes through GameUIController.
        Btn("PauseAdButton", canvas, "btn_ad_close", () => AdManager.Instance.Pause_Ad());
        Btn("CloseAdButton", canvas, "btn_ad_close", ui.Pause_Ad);

        // The win dialog is fully built, with its three star images and five buttons, and then
        // hidden.
        ui.winDialog = Add<WinDialog>("WinDialog", canvas, typeof(RectTransform));
        Transform win = ui.winDialog.transform;
        ui.winDialog.levelText = Label("WinLevelText", win, "");
        ui.winDialog.stars = new[] { Img("WinStar1", win, "star").gameObject, Img("WinStar2", win, "star").gameObject, Img("WinStar3", win, "star").gameObject };
        Btn("NextButton", win, "btn_next", ui.nextLevel);
        Btn("WinRetryButton", win, "btn_restart", ui.RestartInEditor);
        Btn("WinHomeButton", win, "btn_home", ui.demoOnHomeClick);
        Btn("WinHintButton", win, "hint_video", ui.getHintViaVideoAdsInWinDialog);
        Btn("ScreenshotButton", win, "btn_screenshot", ui.screenShotAni);
        win.gameObject.SetActive(false);

        ui.failDialog = Add<FailDialog>("FailDialog", canvas, typeof(RectTransform));
        Transform fail = ui.failDialog.transform;
        Btn("FailRetryButton", fail, "btn_restart", ui.RestartInEditor);
        Btn("FailHomeButton", fail, "btn_home", ui.demoOnHomeClick);
        Btn("FailHintButton", fail, "hint_video", ui.getHintViaVideoAdsInFailDialog);
        fail.gameObject.SetActive(false);

        ui.toast = Add<Toast>("Toast", canvas, typeof(RectTransform));
        ui.toast.infoText = Label("ToastText", ui.toast.transform, "");
        Btn("ToastButton", ui.toast.transform, "btn_ok", ui.toast.Pause_Ad);
        ui.toast.gameObject.SetActive(false);

        ui.rateBg = Img("RateBg", canvas, "rate_bg").gameObject;
        ui.rateBg.SetActive(false);
        ui.screenShotContainer = Img("ScreenShotContainer", canvas, null);
        // A width of 540 and a height of 0. Program's Size prints the size only when the width
        // exceeds 1, so this shows as 540x0.
        ui.screenShotContainer.rectTransform.sizeDelta = new Vector2(540, 0);
        ui.screenShotContainer.gameObject.AddComponent<ScreenShotImageHelper>();
        ui.screenShotTargetPosition = Make("ScreenShotTarget", canvas, typeof(RectTransform));
        ui.eitorEdges = Make("EditorEdges", canvas, typeof(RectTransform));
        ui.eitorEdges.SetActive(false);

        // GameController is created after all the UI. Its effect paths must match the names that
        // Prefabs.Build registers.
        GameController game = Add<GameController>("GameController", null);
        game.drawingManager = drawing;
        game.inkController = ink;
        game.effectTargetShow = Resources.Load<GameObject>("effects/TargetShow");
        game.effectTargetShow2 = Resources.Load<GameObject>("effects/TargetShow2");
        game.effectTargetHide = Resources.Load<GameObject>("effects/TargetHide");
        game.effectTargetBomb = Resources.Load<GameObject>("effects/TargetBomb");
        game.effectCharacterBomb = Resources.Load<GameObject>("effects/CharacterBomb");
        game.screenShotCapture = capture;
        game.screenShotRegion = region;

        // The flag is read only while the scene is being built. Setting it afterwards affects the
        // next load of the game scene, not the current one.
        if (screenshots)
        {
            // Only the UI canvas is listed in UIs.
            Add<ScreenShotHelper>("ScreenShotHelper", null).UIs = new[] { canvas.gameObject };
        }
    }

    /// <summary>
    /// Each edge is a trigger box carrying GameEdges, with its size and position given in world
    /// units.
    /// </summary>
    static void Edge(string name, float x, float y, float width, float height)
    {
        BoxCollider2D edge = Add<BoxCollider2D>(name, null, typeof(GameEdges));
        edge.isTrigger = true;
        edge.size = new Vector2(width, height);
        edge.transform.position = new Vector3(x, y, 0);
    }

    public static void DemoScene()
    {
        Transform canvas = SceneBase("DemoCanvas");
        Demo.LevelController levels = Add<Demo.LevelController>("LevelController", canvas);
        levels.levelsContainer = Make("LevelsContainer", canvas, typeof(RectTransform));
        // DemoLevel is the button prefab that Prefabs.Build registers, so that must run before
        // this scene loads. Twelve levels are requested.
        levels.levelPrefab = Resources.Load<GameObject>("DemoLevel");
        levels.levelCount = 12;
    }
}
