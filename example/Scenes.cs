using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Builds each scene's objects, as the engine would load them: only what the scripts find, are wired to
// or collide with, with blank placeholder sprites. The playfield runs from x -18 to 17, the floor
// (StatusTable) tops out just above y = -6.5 and the icicle Wall starts at y = 9.
public static class Scenes
{
    public static void Register()
    {
        SceneManager.Register("SplashScene", () => Make("Splash").AddComponent<SplashSceneController>());
        SceneManager.Register("MainMenuScene", MainMenu);
        SceneManager.Register("HelpScene", Help);
        SceneManager.Register("RecordsScene", Records);
        SceneManager.Register("GameScene", Game);
    }

    private static void MainMenu()
    {
        Background();
        Transform canvas = Make("Canvas").transform;
        GameObject vacuum = Vacuum();
        var controller = vacuum.AddComponent<VacuumForMainMenuController>();
        controller.arrowsDown = Make("ArrowsDown", 0, -8);
        Paint(controller.arrowsDown, "arrows_down");
        controller.explenation = Label("Explanation", "Drag a bubble into the vacuum", canvas);
        controller.absorbation = Clip("Absorbation");
        controller.simpleBubbleSound = Sound("SimpleBubbleSound", vacuum);
        Transform exitPanel = Make("ExitPanel", 0, 0, canvas).transform;
        Label("ExitText", "Exit?", exitPanel);
        Press("Yes", controller.OnExitYesButtonClick, exitPanel);
        Press("No", controller.OnExitNoButtonClick, exitPanel);
        Bubble("PlayBubble", "Bubble", -8, 2);
        Bubble("RecordsBubble", "Bubble", 0, 4);
        Bubble("HelpBubble", "Bubble", 8, 2);
    }

    private static void Help()
    {
        Background();
        Transform canvas = Make("Canvas").transform;
        GameObject vacuum = Vacuum();
        var controller = vacuum.AddComponent<VacuumForHelpController>();
        controller.bodyText = Label("BodyText", "", canvas);
        controller.absorbation = Clip("Absorbation");
        controller.bombBubble = Bubble("BombBubble", "BombBubble", 0, 2);
        controller.diamondBubble = Bubble("DiamondBubble", "DiamondBubble", 0, 2);
        controller.slowBubble = Bubble("SlowBubble", "SlowBubble", 0, 2);
        controller.simpleBubbleSound = Sound("SimpleBubbleSound", vacuum);
        controller.specialBubbleSound = Sound("SpecialBubbleSound", vacuum);
        controller.playBubble = Bubble("PlayBubble", "Bubble", 0, 6);
        Bubble("PrevBubble", "Bubble", -10, -4);
        Bubble("NextBubble", "Bubble", 10, -4);
    }

    private static void Records()
    {
        Background();
        Transform canvas = Make("Canvas").transform;
        GameObject vacuum = Vacuum();
        var controller = vacuum.AddComponent<VacuumForRecordsController>();
        controller.score1 = Label("Score1", "---", canvas);
        controller.score2 = Label("Score2", "---", canvas);
        controller.score3 = Label("Score3", "---", canvas);
        controller.score4 = Label("Score4", "---", canvas);
        controller.score5 = Label("Score5", "---", canvas);
        controller.diamondScoreText = Label("DiamondScoreText", "0 x", canvas);
        controller.absorbation = Clip("Absorbation");
        controller.simpleBubbleSound = Sound("SimpleBubbleSound", vacuum);
        Bubble("PlayBubble", "Bubble", 0, 4);
    }

    private static void Game()
    {
        GameObject background = Make("GameBackground");
        background.transform.localScale = new Vector3(7.4f, 10.33f, 0.14f);
        Paint(background, "beckground_1");
        background.AddComponent<AudioSource>();
        var game = background.AddComponent<GamePlayController>();

        GameObject frozen = Prefab("FrozenBubble", "FrozenBubble");
        frozen.AddComponent<FrozenBubbleController>();
        frozen.AddComponent<CircleCollider2D>().radius = 1;
        game.bubble = BubblePrefab("Bubble", frozen);
        game.bombBubble = BubblePrefab("BombBubble", frozen);
        game.diamondBubble = BubblePrefab("DiamondBubble", frozen);
        game.slowBubble = BubblePrefab("SlowBubble", frozen);
        game.aim = Prefab("Aim", "Aim");
        game.aim.AddComponent<AimController>();
        game.aim.AddComponent<CircleCollider2D>().radius = 1;
        game.diamond = Prefab("Diamond", "Diamond");
        game.diamond.AddComponent<DiamondController>();
        game.diamond.AddComponent<AudioSource>();
        game.diamond.AddComponent<CircleCollider2D>().radius = 1;
        game.blast = Clip("Blast");
        game.yellowBubbleSprite = new Sprite("yellow_bubble");
        game.redBubbleSprite = new Sprite("red_bubble");
        game.greenBubbleSprite = new Sprite("green_bubble");
        game.blueBubbleSprite = new Sprite("blue_bubble");
        game.pinkBubbleSprite = new Sprite("pink_bubble");
        game.beckground_2 = new Sprite("beckground_2");
        game.beckground_3 = new Sprite("beckground_3");
        game.beckground_4 = new Sprite("beckground_4");
        game.beckground_5 = new Sprite("beckground_5");
        game.beckground_6 = new Sprite("beckground_6");
        game.beckground_7 = new Sprite("beckground_7");
        game.beckground_8 = new Sprite("beckground_8");
        game.beckground_9 = new Sprite("beckground_9");
        game.beckground_10 = new Sprite("beckground_10");

        Transform canvas = Make("Canvas").transform;
        Label("StartText", "", canvas);
        Label("ScoreText", "", canvas);
        Label("LevelText", "", canvas);
        Label("BestScoreText", "", canvas);
        Transform gameOverPanel = Make("GameOverPanel", 0, 0, canvas).transform;
        Label("ScoreMessage", "", gameOverPanel);
        Press("Retry", game.OnRetryButtonClick, gameOverPanel);
        Press("MainMenu", game.OnMainMenuButtonClick, gameOverPanel);
        Transform pausePanel = Make("PausePanel", 0, 0, canvas).transform;
        Press("Resume", game.ResumeButtonClick, pausePanel);
        Press("Retry", game.OnRetryButtonClick, pausePanel);
        Press("MainMenu", game.OnMainMenuButtonClick, pausePanel);

        Icon("BombOn", "BombTag", -14);
        Icon("BombOff", "BombTag", -14);
        Icon("SlowOn", "SlowIcon", 14);
        Icon("SlowOff", "SlowIcon", 14).AddComponent<AudioSource>();
        GameObject vacuum = Vacuum();
        var vacuumController = vacuum.AddComponent<VaccumController>();
        vacuumController.simpleBubbleSound = Sound("SimpleBubbleSound", vacuum);
        vacuumController.specialBubbleSound = Sound("SpecialBubbleSound", vacuum);
        vacuumController.absorbation = Clip("Absorbation");
        // The floor panel lies behind the icons and the vacuum (higher z), from y -10 up to -6.4.
        GameObject table = Make("StatusTable");
        table.transform.localPosition = new Vector3(0, -8.2f, 1);
        table.AddComponent<BoxCollider2D>().size = new Vector2(40, 3.6f);
        table.AddComponent<StatusTableController>();
        GameObject wall = Make("Wall", 0, 10.5f);
        wall.tag = "Wall";
        wall.AddComponent<BoxCollider2D>().size = new Vector2(40, 3);
    }

    private static GameObject Make(string name, float x = 0, float y = 0, Transform parent = null)
    {
        GameObject obj = new GameObject(name);
        obj.transform.parent = parent;
        obj.transform.localPosition = new Vector3(x, y, 0);
        return obj;
    }

    private static GameObject Prefab(string name, string tag)
    {
        GameObject prefab = Engine.Prefab(name);
        prefab.tag = tag;
        Paint(prefab, name.ToLowerInvariant());
        return prefab;
    }

    private static GameObject BubblePrefab(string tag, GameObject frozen)
    {
        GameObject prefab = Prefab(tag, tag);
        prefab.AddComponent<SimpleBubbleController>().frozenBubble = frozen;
        return prefab;
    }

    // An animation prefab whose clip sends DestroyGameObject when it ends.
    private static GameObject Clip(string name)
    {
        GameObject prefab = Prefab(name, "Untagged");
        prefab.AddComponent<BlastController>();
        Animation clip = prefab.AddComponent<Animation>();
        clip.length = 0.5f;
        clip.endEvent = "DestroyGameObject";
        return prefab;
    }

    private static void Paint(GameObject obj, string sprite)
    {
        obj.AddComponent<SpriteRenderer>().sprite = new Sprite(sprite);
    }

    private static void Background()
    {
        GameObject background = Make("ScenesBackground");
        Paint(background, "scenes_background");
        background.AddComponent<ScenesBackgroundController>();
    }

    private static GameObject Vacuum()
    {
        GameObject vacuum = Make("Vacuum", 0, -12);
        Paint(vacuum, "vacuum");
        vacuum.AddComponent<CircleCollider2D>().radius = 1.5f;
        return vacuum;
    }

    private static GameObject Bubble(string name, string tag, float x, float y)
    {
        GameObject bubble = Make(name, x, y);
        bubble.tag = tag;
        bubble.transform.localScale = new Vector3(2, 2, 0);
        Paint(bubble, name.ToLowerInvariant());
        bubble.AddComponent<CircleCollider2D>().radius = 1;
        return bubble;
    }

    private static GameObject Icon(string name, string tag, float x)
    {
        GameObject icon = Make(name, x, -12);
        icon.tag = tag;
        Paint(icon, name.ToLowerInvariant());
        icon.AddComponent<CircleCollider2D>().radius = 1.5f;
        return icon;
    }

    private static AudioSource Sound(string name, GameObject owner)
    {
        return Make(name, 0, 0, owner.transform).AddComponent<AudioSource>();
    }

    private static Text Label(string name, string text, Transform parent)
    {
        Text label = Make(name, 0, 0, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    private static void Press(string name, Action onClick, Transform parent)
    {
        Make(name, 0, 0, parent).AddComponent<Button>().onClick = onClick;
    }
}
