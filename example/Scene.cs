/*
 * Builds the whole scene in code through Build, handed to Engine.Load: managers, a camera rig, the
 * background, control bar, character, game-over zone, effect pools, screenshot rig and every UI
 * window, with the public fields their scripts read wired by hand. Node is the base helper,
 * creating a named object with its components at a local position under an optional parent; UI
 * adds a RectTransform first, Button adds an Image, a Button, the given script and UIButtonFX, and
 * Art adds a SpriteRenderer. Objects meant for later instantiation, such as Block, the background
 * props and the effects, pass through Engine.Prefab. All art comes from Blank, so pixel sizes turn
 * into world sizes at Sprite.Create's default 100 pixels per unit.
 */
using System;
using System.Linq;
using PathologicalGames;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's scene, built as the editor would have saved it: the objects the scripts look up or
/// bind, their public fields wired, and the prefabs they instantiate. Art is blank placeholders.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Height of the control bar; the camera target, the character's trigger and body, and the
    /// game-over zone are all placed relative to it.
    /// </summary>
    public const float BarY = -4.5f;

    public static void Load()
    {
        Engine.Load(Build);
    }

    private static void Build()
    {
        new GameObject("AudioController", typeof(AudioController));
        new GameObject("UserController", typeof(UserController));
        Resources.Register("Audio/AudioSource", Engine.Prefab(new GameObject("AudioSource", typeof(AudioSource))));

        // The main camera hangs under BlockCameraTarget, so that it climbs with the stack.
        GameObject cameraTarget = Node("BlockCameraTarget", null, 0, BarY, typeof(BlockCameraTarget));
        // The camera sits at local y -BarY under a target at BarY, so it starts at world y 0 (-4.5
        // + 4.5) and follows whenever the target moves.
        Camera mainCamera = Get<Camera>(Node("MainCamera", cameraTarget.transform, 0, -BarY, typeof(Camera)));
        // Half the view's height in world units; GameController.DropBlock spawns each block at
        // camera y + 6.4 + 1, just out of sight above.
        mainCamera.orthographicSize = 6.4f;

        BuildBackground(mainCamera);

        GameObject bar = Node("ControlBar", null, 0, BarY, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(ControlBar));
        // Tagged Controller; GameController.ClearGame sets this collider's isTrigger back to false
        // at each new game.
        bar.tag = Tag.Controller;
        Get<SpriteRenderer>(bar).sprite = Blank("bar", 200, 40);
        // 2 x 0.4 units matches the 200 x 40 pixel sprite at 100 pixels per unit, so the collider
        // covers the drawn bar.
        Get<BoxCollider2D>(bar).size = new Vector2(2f, 0.4f);
        ControlBar controlBar = Get<ControlBar>(bar);
        controlBar.MainCamera = mainCamera;
        // BlockParent sits at the bar's origin, so anything placed under it moves with the bar.
        controlBar.BlockParent = Node("BlockParent", bar.transform, 0, 0).transform;

        // Character writes world heights into local positions, so it stands at the origin; the cat
        // peeks over the bar's middle and its trigger lies just above the bar.
        GameObject character = Node("Character", null, 0, 0, typeof(Animator), typeof(BoxCollider2D), typeof(Character));
        // With Character at the origin the offset is the world centre, -3.3; with a height of 1.6
        // the trigger spans -4.1 to -2.5, just above the bar's top edge at -4.3.
        Get<BoxCollider2D>(character).offset = new Vector2(0, BarY + 1.2f);
        Get<BoxCollider2D>(character).size = new Vector2(0.8f, 1.6f);
        Get<BoxCollider2D>(character).isTrigger = true;
        Get<Character>(character).MoveCharacter = Art("CharacterBody", character.transform, Blank("cat", 80, 80)).transform;
        // The body sits at -4.9, 0.4 below the bar's centre.
        Get<Character>(character).MoveCharacter.localPosition = new Vector3(0, BarY - 0.4f);

        GameObject block = Engine.Prefab(new GameObject("Block", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(Block)));
        // GameController.OnTriggerEnter2D ends the game only for colliders tagged Block, so this
        // tag is what makes a falling block count.
        block.tag = Tag.Block;
        Get<SpriteRenderer>(block).sprite = Blank("block", 120, 60);
        Get<BoxCollider2D>(block).size = new Vector2(1.2f, 0.6f);
        // Frozen rotation keeps stacked blocks upright; the collider again matches the 120 x 60
        // pixel sprite.
        Get<Rigidbody2D>(block).freezeRotation = true;

        GameObject canvas = new GameObject("Canvas", typeof(RectTransform));
        GameObject result = UI("ResultWindow", canvas.transform, 0, 0);
        Button("RestartButton", result.transform, 0, 100, typeof(RestartButton));
        Button("MainButton", result.transform, 0, 0, typeof(MainButton));
        Button("ScreenshotButton", result.transform, 0, -100, typeof(ScreenshotButton));
        // Hidden at start; GameController shows it on game over and hides it again in ClearGame.
        result.SetActive(false);

        // The zone lies at -8 (BarY - 3.5), 40 units wide and 1 high, so a block that misses the
        // bar and keeps falling enters it.
        GameObject zone = Node("GameOverZone", null, 0, BarY - 3.5f, typeof(BoxCollider2D), typeof(GameController));
        zone.tag = Tag.GameOver;
        Get<BoxCollider2D>(zone).size = new Vector2(40f, 1f);
        Get<BoxCollider2D>(zone).isTrigger = true;
        // GameController.AwakeImpl reads BlockCameraTarget's position as the y it restores at each
        // new game, so that field must be set before its Awake runs; the other fields are used
        // when blocks drop and games start or end.
        GameController game = Get<GameController>(zone);
        game.BlockObject = block;
        game.MainCamera = mainCamera;
        game.ControlBar = controlBar;
        game.BlockCameraTarget = cameraTarget.transform;
        game.ResultWindow = result;

        BuildEffects();
        BuildScreenShot();
        BuildWindows(canvas.transform);
    }

    private static void BuildBackground(Camera mainCamera)
    {
        GameObject background = Node("Background", null, 0, 0, typeof(BackgroundController));
        BackgroundController controller = Get<BackgroundController>(background);
        controller.MainCamera = mainCamera;
        // Five 720 x 2000 pixel layers, 7.2 x 20 world units each, all at the background's origin.
        controller.Back01 = Art("Back01", background.transform, Blank("back01", 720, 2000));
        controller.Back02 = Art("Back02", background.transform, Blank("back02", 720, 2000));
        controller.Back03 = Art("Back03", background.transform, Blank("back03", 720, 2000));
        controller.Back04 = Art("Back04", background.transform, Blank("back04", 720, 2000));
        controller.Back05 = Art("Back05", background.transform, Blank("back05", 720, 2000));
        // Prop sprites per layer, 2, 4, 5, 2 and 13 of them, named by prefix plus an index from 0.
        controller.Background01_ObjectList = Sprites("object1_", 2, 150);
        controller.Background02_ObjectList = Sprites("object2_", 4, 200);
        controller.Background03_ObjectList = Sprites("object3_", 5, 200);
        controller.Background04_ObjectList = Sprites("object4_", 2, 150);
        controller.Background05_ObjectList = Sprites("object5_", 13, 50);

        GameObject cat = Engine.Prefab(new GameObject("Cat", typeof(ObjectCat)));
        ObjectCat objectCat = Get<ObjectCat>(cat);
        objectCat.Head = Art("Head", cat.transform, Blank("cat_head", 80, 80)).transform;
        objectCat.Hand = Art("Hand", cat.transform, Blank("cat_hand", 80, 40)).transform;
        objectCat.Fly = Art("Fly", cat.transform, Blank("cat_fly", 80, 80)).transform;
        objectCat.Head.localPosition = new Vector3(0, -1);
        objectCat.Hand.localPosition = new Vector3(0, -1);
        // Head and hand sit one unit below the cat's origin, and the flying pose starts hidden.
        objectCat.Fly.gameObject.SetActive(false);
        controller.CatObject = cat;
        // Each of these props is a one-sprite prefab; the space section is 6400 pixels, 64 units,
        // tall.
        controller.BirdObject = Engine.Prefab(Art("Bird", null, Blank("bird", 60, 40)));
        controller.PlaneObject = Engine.Prefab(Art("Plane", null, Blank("plane", 160, 60)));
        controller.CesObject = Engine.Prefab(Art("FallingObject", null, Blank("falling", 60, 60)));
        controller.UfoObject = Engine.Prefab(Art("Ufo", null, Blank("ufo", 120, 60)));
        controller.AstronautObject = Engine.Prefab(Art("Astronaut", null, Blank("astronaut", 60, 80)));
        controller.RepeatBackObject = Engine.Prefab(Art("SpaceSection", null, Blank("space", 720, 6400)));
    }

    private static void BuildEffects()
    {
        // One SpawnPool holds both effect prefabs, the hit sprite and the combo text.
        GameObject effects = Node("Effects", null, 0, 0, typeof(SpawnPool), typeof(EffectContorller));
        SpawnPool pool = Get<SpawnPool>(effects);
        pool.CreatePrefabPool(new PrefabPool(Engine.Prefab(Art("Effect_Hit", null, Blank("hit", 100, 40))).transform));

        // Made with new GameObject and not Node, so it keeps the default position; its parts are
        // placed relative to it: the combo group 0.5 up with the score text 0.3 below the combo
        // text, and Perfect 1 up.
        GameObject combo = new GameObject("Effect_Text_Combo", typeof(EffectTextCombo));
        EffectTextCombo text = Get<EffectTextCombo>(combo);
        text.Combo = Node("Combo", combo.transform, 0, 0.5f).transform;
        text.ComboText = Get<TextMeshPro>(Node("ComboText", text.Combo, 0, 0, typeof(TextMeshPro)));
        text.ScoreText = Get<TextMeshPro>(Node("ScoreText", text.Combo, 0, -0.3f, typeof(TextMeshPro)));
        text.Perfect = Node("Perfect", combo.transform, 0, 1f).transform;
        text.PerfectText = Get<TextMeshPro>(Node("PerfectText", text.Perfect, 0, 0, typeof(TextMeshPro)));
        // Only the Perfect text is set here; the combo and score texts start empty.
        text.PerfectText.text = "Perfect";
        pool.CreatePrefabPool(new PrefabPool(Engine.Prefab(combo).transform));
    }

    private static void BuildScreenShot()
    {
        GameObject shot = Node("ScreenShot", null, 0, 0, typeof(ScreenShot));
        ScreenShot screenShot = Get<ScreenShot>(shot);
        screenShot.ScreenShotCamera = Get<Camera>(Node("ScreenShotCamera", shot.transform, 0, 0, typeof(Camera)));
        screenShot.ScreenShotCamera.backgroundColor = new Color(0.5f, 0.8f, 1f);
        screenShot.ShotObject = Node("ShotObject", shot.transform, 0, 0).transform;
        Node("ShotScore", screenShot.ShotObject, 0, -0.5f, typeof(TextMeshPro));
        GameObject title = Node("ShotTitle", screenShot.ShotObject, 0, 0.5f, typeof(SpriteRenderer), typeof(ScreenShotTitle));
        ScreenShotTitle shotTitle = Get<ScreenShotTitle>(title);
        // Titles writes straight into the three language sprite fields of ScreenShotTitle.
        Titles(out shotTitle.TitleKo, out shotTitle.TitleJa, out shotTitle.TitleEn);
    }

    private static void BuildWindows(Transform canvas)
    {
        GameObject credit = UI("CreditPanel", canvas, 0, 0);
        Label("CreditLabel", credit.transform, TextManager.Text.Credit);
        Button("CreditCloseButton", credit.transform, 0, -300, typeof(CreditCloseButton));
        // Hidden at start; MainCreditButton gets this panel through its Credit field below.
        credit.SetActive(false);

        GameObject main = UI("MainWindow", canvas, 0, 0, typeof(MainWindow));
        GameObject title = UI("MainTitle", main.transform, 0, 300, typeof(Image), typeof(MainTitle));
        MainTitle mainTitle = Get<MainTitle>(title);
        Titles(out mainTitle.TitleKo, out mainTitle.TitleJa, out mainTitle.TitleEn);
        Button("StartButton", main.transform, 0, 0, typeof(StartButton));
        // Mute opens the bottom row at y -400, whose five buttons stand 125 apart from x -250 to
        // 250; it gets icons for both states.
        MainMuteButton mute = Get<MainMuteButton>(Button("MainMuteButton", main.transform, -250, -400, typeof(MainMuteButton)));
        mute.OnSprite = Blank("sound_on", 80, 80);
        mute.OffSprite = Blank("sound_off", 80, 80);
        Get<MainCreditButton>(Button("MainCreditButton", main.transform, -125, -400, typeof(MainCreditButton))).Credit = credit;
        Button("MainAchievementButton", main.transform, 0, -400, typeof(MainAchievementButton));
        Button("MainLeaderBoardButton", main.transform, 125, -400, typeof(MainLeaderBoardButton));
        Button("GachaButton", main.transform, 250, -400, typeof(GachaButton));
        GameObject gold = UI("GoldText", main.transform, 250, 580, typeof(TextMeshProUGUI), typeof(GoldText));
        // GoldText's field points at the text component on its own object.
        Get<GoldText>(gold)._goldText = Get<TextMeshProUGUI>(gold);
        GameObject machine = UI("GachaMachine", main.transform, 0, -200, typeof(Image), typeof(Animation), typeof(GachaMachine));
        // A named 1.5 second clip with no curves, so the machine's Animation has a clip of that
        // length.
        Get<Animation>(machine).clip = new AnimationClip { name = "GachaMachine", length = 1.5f };

        GameObject score = UI("GameScore", canvas, 0, 70, typeof(GameScore));
        Get<GameScore>(score).Score = Get<TextMeshProUGUI>(UI("Score", score.transform, 0, 0, typeof(TextMeshProUGUI)));
        // Pause sits beside the score, both at y 70, outside any window.
        Button("PauseButton", canvas, 300, 70, typeof(PauseButton));

        // Unlike the result and credit panels, this window is left active here.
        GameObject pause = UI("PauseWindow", canvas, 0, 0, typeof(PauseWindow));
        Label("PauseLabel", pause.transform, TextManager.Text.Pause);
        Button("ResumeButton", pause.transform, 0, 100, typeof(ResumeButton));
        // A second object named MainButton, and a third follows under the screenshot window;
        // Program's click NAME can reach only one of them by that name.
        Button("MainButton", pause.transform, 0, -100, typeof(MainButton));

        ScreenShotWindow shotWindow = Get<ScreenShotWindow>(UI("ScreenShotWindow", canvas, 0, 0, typeof(ScreenShotWindow)));
        shotWindow.Window = UI("Window", shotWindow.transform, 0, 0);
        shotWindow.ScreenImage = Get<Image>(UI("ScreenImage", shotWindow.Window.transform, 0, 100, typeof(Image)));
        ((RectTransform)shotWindow.ScreenImage.transform).sizeDelta = new Vector2(500, 800);
        Button("ScreenShotShareButton", shotWindow.Window.transform, -100, -500, typeof(ScreenShotShareButton));
        Button("MainButton", shotWindow.Window.transform, 100, -500, typeof(MainButton));

        GameObject gacha = UI("GachaResultWindow", canvas, 0, 0, typeof(Image), typeof(GachaResultWindow));
        Get<GachaResultWindow>(gacha).FoodImage = Get<Image>(UI("FoodImage", gacha.transform, 0, 100, typeof(Image)));
        // The gacha window's close button uses the CreditCloseButton script.
        Button("CreditCloseButton", gacha.transform, 0, -300, typeof(CreditCloseButton));

        GameObject rankWindow = UI("RankWindow", canvas, 0, 0);
        // A template row for RankList's OtherRankInfo field, made with no parent and passed
        // through Engine.Prefab; Content is a child transform handed to RankList.
        GameObject row = Engine.Prefab(RankRow("RankRow", null, typeof(OtherRankInfo)));
        RankList rankList = Get<RankList>(UI("RankList", rankWindow.transform, 0, 0, typeof(RankList)));
        rankList.Content = UI("Content", rankList.transform, 0, 0).transform;
        rankList.OtherRankInfo = row;
        // The player's own row sits directly in the rank window, bound by RankRow to MyRankInfo.
        RankRow("MyRankInfo", rankWindow.transform, typeof(MyRankInfo));

        Loading loading = Get<Loading>(UI("Loading", canvas, 0, 0, typeof(Loading)));
        loading.LoadingWindow = UI("LoadingWindow", loading.transform, 0, 0);
        // The Loading script's window field points at a child that holds the label.
        Label("LoadingLabel", loading.LoadingWindow.transform, TextManager.Text.Loading);
    }

    /// <summary>A rank row: Rank, Name, Photo and Score, bound to its OtherRankInfo or MyRankInfo.</summary>
    private static GameObject RankRow(string name, Transform parent, Type script)
    {
        // Columns by x: rank -250, photo -150, name -50, score 200.
        GameObject row = UI(name, parent, 0, 0, script);
        Text rank = Get<Text>(UI("Rank", row.transform, -250, 0, typeof(Text)));
        Text rowName = Get<Text>(UI("Name", row.transform, -50, 0, typeof(Text)));
        Image photo = Get<Image>(UI("Photo", row.transform, -150, 0, typeof(Image)));
        Text score = Get<Text>(UI("Score", row.transform, 200, 0, typeof(Text)));
        // Both checks run, so the row binds to whichever script it has; a row with neither keeps
        // its children unbound.
        if (row.GetComponent<OtherRankInfo>() is OtherRankInfo other)
        {
            other.Rank = rank; other.Name = rowName; other.Photo = photo; other.Score = score;
        }
        if (row.GetComponent<MyRankInfo>() is MyRankInfo my)
        {
            my.Rank = rank; my.Name = rowName; my.Photo = photo; my.Score = score;
        }
        return row;
    }

    private static void Titles(out Sprite ko, out Sprite ja, out Sprite en)
    {
        ko = Blank("title_ko", 500, 200);
        ja = Blank("title_ja", 500, 200);
        en = Blank("title_en", 500, 200);
    }

    private static void Label(string name, Transform parent, TextManager.Text text)
    {
        // Every label sits 200 above its parent's centre; SetText is given the TextManager key,
        // not the text itself.
        Get<SetText>(UI(name, parent, 0, 200, typeof(TextMeshProUGUI), typeof(SetText))).Text = text;
    }

    private static GameObject Button(string name, Transform parent, float x, float y, Type script)
    {
        // Every button gets the same components around its script, and a blank 200 x 80 sprite
        // named after the button.
        GameObject button = UI(name, parent, x, y, typeof(Image), typeof(Button), script, typeof(UIButtonFX));
        Get<Image>(button).sprite = Blank(name, 200, 80);
        return button;
    }

    private static GameObject UI(string name, Transform parent, float x, float y, params Type[] types)
    {
        // RectTransform goes first in the list, so Program.Show prints these as ui with their
        // local position.
        return Node(name, parent, x, y, types.Prepend(typeof(RectTransform)).ToArray());
    }

    private static GameObject Node(string name, Transform parent, float x, float y, params Type[] types)
    {
        GameObject go = new GameObject(name, types);
        // With worldPositionStays false nothing is moved to keep a world position, and
        // localPosition is set next, so x and y are relative to the parent, or to the world when
        // there is none.
        if (null != parent) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y);
        return go;
    }

    private static GameObject Art(string name, Transform parent, Sprite sprite)
    {
        // Art objects sit at their parent's origin; callers move them afterwards where needed.
        GameObject go = Node(name, parent, 0, 0, typeof(SpriteRenderer));
        Get<SpriteRenderer>(go).sprite = sprite;
        return go;
    }

    private static T Get<T>(GameObject go)
    {
        // GetComponent gives null when the object lacks T.
        return go.GetComponent<T>();
    }

    private static Sprite[] Sprites(string prefix, int count, int size)
    {
        // Square sprites, so object5_ with 13 gives object5_0 to object5_12 at 50 x 50.
        return Enumerable.Range(0, count).Select(i => Blank(prefix + i, size, size)).ToArray();
    }

    /// <summary>A blank placeholder sprite of the given pixel size.</summary>
    private static Sprite Blank(string name, int width, int height)
    {
        // A new texture each call with the pivot at the centre; at the default 100 pixels per
        // unit, 720 x 2000 pixels become 7.2 x 20 units.
        return Sprite.Create(new Texture2D(width, height) { name = name }, new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));
    }
}
