// The prefabs the scripts load from Resources: levels/Level_1..100, RatingCanvas, the effects and the Demo level button.
using System.Collections.Generic;
using UnityEngine;
using static Scenes;

/// <summary>
/// Builds every prefab the scenes load by path, using the Scenes helpers through the static import.
/// Build must run before any scene that loads these names, and Program does this by passing it to
/// Host.Build before any scene is registered.
/// </summary>
public static class Prefabs
{
    /// <summary>
    /// Level prefabs are registered as levels/Level_1 through levels/Level_100. The loop starts at
    /// 1, so no Level_0 exists.
    /// </summary>
    public const int LevelCount = 100;

    /// <summary>
    /// The character and target are registered first because each level then stores these same two
    /// objects as its prefab fields.
    /// </summary>
    public static void Build()
    {
        // PlayerMovement lets A/D steer the character, a tester's aid.
        GameObject character = Make("Character", null, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(Character), typeof(PlayerMovement));
        character.tag = "Character";
        character.GetComponent<CircleCollider2D>().radius = 0.3f;
        character.GetComponent<SpriteRenderer>().sprite = Blank("character");
        Resources.Register("prefabs/Character", character);

        GameObject target = Make("Target", null, typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(Target));
        target.GetComponent<CircleCollider2D>().isTrigger = true;
        target.GetComponent<CircleCollider2D>().radius = 0.3f;
        target.GetComponent<SpriteRenderer>().sprite = Blank("target");
        Resources.Register("prefabs/Target", target);

        // Every level receives the same character and target objects, so the levels differ only in
        // what Level derives from n.
        for (int n = 1; n <= LevelCount; n++)
        {
            Resources.Register("levels/Level_" + n, Level(n, character, target));
        }

        // The effects are empty named objects. GameScene loads these five by the same "effects/"
        // paths into GameController, so a renamed entry here must also change there.
        foreach (string effect in new[] { "TargetShow", "TargetShow2", "TargetHide", "TargetBomb", "CharacterBomb" })
        {
            Resources.Register("effects/" + effect, Make(effect, null));
        }

        GameObject rating = Make("RatingCanvas", null, typeof(RectTransform), typeof(Canvas), typeof(RatingPanelManager));
        RatingPanelManager panel = rating.GetComponent<RatingPanelManager>();
        Img("RatingPanel", rating.transform, "rating_panel");
        for (int s = 1; s <= 5; s++)
        {
            // The copy gives each lambda its own value from 1 to 5. Without it, every star would
            // capture the one loop variable and pass 6, its value after the loop.
            int grade = s;
            Btn("Star" + s, rating.transform, "star", () => panel.setGrade(grade));
        }
        Btn("RatingOkButton", rating.transform, "btn_ok", panel.onOkBtnClick);
        Btn("RatingCloseButton", rating.transform, "btn_close", panel.onCloseBtnClick);
        // Hidden until RatingPlugins.ShowRating.
        rating.SetActive(false);
        Resources.Register("RatingCanvas", rating);

        // DemoLevel is a UI button whose click goes to Demo.Level.onClick, and its text child
        // starts empty. DemoScene uses this prefab as levelPrefab.
        GameObject demoLevel = Make("DemoLevel", null, typeof(RectTransform), typeof(UnityEngine.UI.Image), typeof(UnityEngine.UI.Button), typeof(Demo.Level));
        Demo.Level level = demoLevel.GetComponent<Demo.Level>();
        level.levelIndexText = Label("DemoLevelText", demoLevel.transform, "");
        demoLevel.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(level.onClick);
        Resources.Register("DemoLevel", demoLevel);
    }

    /// <summary>
    /// Level n: the character, the target, the tutorial dashes with their pen, a green and a yellow obstacle.
    /// </summary>
    static GameObject Level(int n, GameObject character, GameObject target)
    {
        GameObject root = Make("Level_" + n, null);
        Level level = root.AddComponent<Level>();
        root.AddComponent<LevelInEditor>();
        TutorialSetting tutorial = root.AddComponent<TutorialSetting>();
        level.tutorialSetting = tutorial;
        level.characterPrefab = character;
        level.targetPrefab = target;

        // n % 3 is applied before the multiply, so x is -1, -0.2 or 0.6. For example, n = 2 gives
        // x = 0.6, and because it ends in 2, targetX = 0.6 - 2 = -1.4. For n = 6, x = -1 and
        // targetX = 1.
        float x = -1 + n % 3 * 0.8f;
        // Levels ending in 2 or 6 put the target aside (a loss at the bottom edge); the rest right below (a win).
        float targetX = n % 10 == 2 || n % 10 == 6 ? (x > 0 ? x - 2 : x + 2) : x;
        level.characterPosition = Make("CharacterPosition", root.transform).transform;
        level.characterPosition.position = new Vector3(x, 2.5f, 0);
        level.targetPosition = Make("TargetPosition", root.transform).transform;
        level.targetPosition.position = new Vector3(targetX, -2.5f, 0);

        // Dashes show the line to draw: a cup under the character in one or two strokes.
        tutorial.tutorialType = n % 10 == 4 ? TutorialType.None : n % 10 == 9 ? TutorialType.BG_Tip : TutorialType.Auto;
        // Even levels get one stroke and odd levels get two. Both arrays have length strokes, so
        // index i matches between allDashed and isRevert.
        int strokes = 1 + n % 2;
        tutorial.allDashed = new SpriteRenderer[strokes];
        tutorial.isRevert = new bool[strokes];
        for (int i = 0; i < strokes; i++)
        {
            SpriteRenderer dashed = Make("Dashed" + (i + 1), root.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
            // Each stroke has 4, 5 or 6 squares, depending on n % 3.
            dashed.sprite = Dashes(4 + n % 3);
            // The first stroke starts 0.9 left of x at height 1.2, and the second starts at x at
            // height 0.9. For n = 1 (x = -0.2), the strokes sit at (-1.1, 1.2) and (-0.2, 0.9).
            dashed.transform.position = new Vector3(x - 0.9f + i * 0.9f, 1.2f - i * 0.3f, 0);
            tutorial.allDashed[i] = dashed;
            // Only the second stroke is marked reversed.
            tutorial.isRevert[i] = i % 2 == 1;
        }
        tutorial.intervalTime = 0.2f;
        tutorial.clipTime = 0.5f;
        GameObject pen = Make("Pen", root.transform, typeof(SpriteRenderer));
        pen.GetComponent<SpriteRenderer>().sprite = Blank("pen");
        tutorial.penPicture = pen;

        GameObject green = Make("GreenObstacle", root.transform, typeof(PolygonCollider2D), typeof(ColliderToMesh), typeof(Rigidbody2D), typeof(GreenObstacle));
        // The obstacles go on the side opposite the character: at -2 when x > 0, otherwise at 2.
        // Height 0 puts the green one midway between the character (2.5) and the target (-2.5).
        green.transform.position = new Vector3(x > 0 ? -2 : 2, 0, 0);
        // The shape is a trapezoid 1 wide at the bottom, 0.6 wide at the top and 0.4 high. The
        // kinematic body keeps gravity from moving it.
        green.GetComponent<PolygonCollider2D>().points = new[] { new Vector2(-0.5f, -0.2f), new Vector2(0.5f, -0.2f), new Vector2(0.3f, 0.2f), new Vector2(-0.3f, 0.2f) };
        green.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        green.GetComponent<GreenObstacle>().obstacleType = ObstacleType.Green;
        green.GetComponent<ColliderToMesh>().color = Color.green;
        green.GetComponent<ColliderToMesh>().meshRendererMaterial = new Material();

        GameObject yellow = Make("YellowObstacle", root.transform, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(Obstacle));
        // The yellow box sits on the green obstacle's side, above the character's height, at 3.5.
        yellow.transform.position = new Vector3(x > 0 ? -2 : 2, 3.5f, 0);
        yellow.GetComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.6f);
        yellow.GetComponent<SpriteRenderer>().sprite = Blank("yellow_box");
        yellow.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        yellow.GetComponent<Obstacle>().obstacleType = ObstacleType.Yellow;
        return root;
    }

    /// <summary>
    /// A dash sprite: count small squares in a row 0.3 apart, as the sprite's physics shapes.
    /// </summary>
    static Sprite Dashes(int count)
    {
        // Each call creates a new blank sprite, so the physics shapes of one level never land on
        // another level's dash sprite.
        Sprite sprite = Blank("dashed");
        List<Vector2[]> shapes = new List<Vector2[]>();
        // The squares are 0.1 wide and centred at 0, 0.3, 0.6 and so on. With a count of 4, the
        // last square is centred at 0.9.
        for (int j = 0; j < count; j++)
        {
            float cx = j * 0.3f;
            shapes.Add(new[] { new Vector2(cx - 0.05f, -0.05f), new Vector2(cx + 0.05f, -0.05f), new Vector2(cx + 0.05f, 0.05f), new Vector2(cx - 0.05f, 0.05f) });
        }
        sprite.OverridePhysicsShape(shapes);
        return sprite;
    }
}
