/*
 * Drives each screen of the game through Host the way a player would, then checks scene names,
 * named objects, texts, printed sounds and the saved records. Each test starts from the base
 * class's fresh records and registered scenes. Host.Wait and Host.Frame move time forward, so most
 * checks come in pairs: one just before an expected change and one just after it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One test for each job in the jobs list, through the example's scenes.
public class JobTests : GameTest
{
    [Fact]
    public void SplashWaitsHalfASecondThenLoadsTheMainMenu()
    {
        // Checking at 0.45 s and again at 0.55 s pins the menu switch inside that tenth of a
        // second.
        Host.Start("SplashScene");
        Host.Wait(0.45f);
        Assert.Equal("SplashScene", Scene);
        Host.Wait(0.1f);
        Assert.Equal("MainMenuScene", Scene);
    }

    [Fact]
    public void FirstLaunchSeedsTheRecordsAndShowsTheArrowsUntilAGameHasEnded()
    {
        // One frame runs before the checks so that the menu's first-launch setup has taken effect.
        Host.Start("MainMenuScene");
        Host.Frame();
        Assert.Equal(1, PlayerPrefs.GetInt("isFirstTime"));
        Assert.True(PlayerPrefs.HasKey("bestDiamondsAmount"));
        Assert.All(Enumerable.Range(0, 5), i => Assert.True(PlayerPrefs.HasKey("bestScores[" + i + "]")));
        Assert.NotNull(Find("ArrowsDown"));
        Assert.NotEmpty(TextOf("Explanation"));

        // The records are kept between starts, so clearing isFirstTime alone makes the second
        // start behave as a returning player.
        PlayerPrefs.SetInt("isFirstTime", 0);
        Host.Start("MainMenuScene");
        Host.Frame();
        Assert.Null(Find("ArrowsDown"));
        Assert.Empty(TextOf("Explanation"));
    }

    [Theory]
    [InlineData("PlayBubble", "GameScene")]
    [InlineData("RecordsBubble", "RecordsScene")]
    [InlineData("HelpBubble", "HelpScene")]
    public void AMenuBubbleInTheVacuumLoadsItsScene(string bubble, string scene)
    {
        Host.Start("MainMenuScene");
        // Output is captured only around the drag, so the sound line must come from the absorption
        // itself.
        string printed = Printed(() => Host.Drag(At(bubble), At("Vacuum")));
        Assert.Contains("sound: SimpleBubbleSound", printed);
        Assert.Null(Find(bubble));
        Assert.NotNull(Find("Absorbation(Clone)"));
        // At 0.6 s the menu is still loaded and by 0.75 s the bubble's scene is, so the switch
        // waits for the absorption to finish.
        Host.Wait(0.6f);
        Assert.Equal("MainMenuScene", Scene);
        Host.Wait(0.15f);
        Assert.Equal(scene, Scene);
    }

    [Fact]
    public void AMenuBubbleLetGoOutsideTheVacuumGoesBack()
    {
        Host.Start("MainMenuScene");
        Vector3 start = At("HelpBubble");
        // Began, Moved and Ended are set one frame apart, following a real touch, because Input
        // clears the touch after every frame.
        Input.SetTouch(start, TouchPhase.Began);
        Host.Frame();
        Input.SetTouch(new Vector2(3, -3), TouchPhase.Moved);
        Host.Frame();
        // The held bubble follows the touch to (3, -3) and takes z 0.
        Assert.Equal(new Vector3(3, -3, 0), At("HelpBubble"));
        Input.SetTouch(new Vector2(3, -3), TouchPhase.Ended);
        Host.Frame();
        // Ended away from the vacuum puts the bubble back at the position saved before the drag.
        Assert.Equal(start, At("HelpBubble"));
    }

    [Fact]
    public void EscapeOnTheMenuAsksBeforeQuitting()
    {
        Host.Start("MainMenuScene");
        Host.Frame();
        Assert.Null(Find("ExitPanel"));
        Host.Escape();
        Assert.NotNull(Find("ExitPanel"));
        // With the exit panel open, dragging to the vacuum is ignored and the bubble stays.
        Host.Drag(At("PlayBubble"), At("Vacuum"));
        Assert.NotNull(Find("PlayBubble"));

        Assert.True(Host.Click("No"));
        Assert.Null(Find("ExitPanel"));
        Host.Drag(At("PlayBubble"), At("Vacuum"));
        Assert.Null(Find("PlayBubble"));

        Host.Escape();
        // The second Escape only reopens the panel; quitting needs Yes.
        Assert.False(Application.quitRequested);
        Assert.True(Host.Click("Yes"));
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void HelpTurnsSixPagesAndStartsTheGame()
    {
        Host.Start("HelpScene");
        Host.Escape();
        Assert.Equal("MainMenuScene", Scene);

        Host.Start("HelpScene");
        Host.Frame();
        // The index i maps to page i + 3, so the bomb appears on page 3, the diamond on 4 and the
        // slow bubble on 5, each on its own page.
        string[] special = { "BombBubble", "DiamondBubble", "SlowBubble" };
        // The Next position is read once, because that bubble is absent on page 6 and its spot is
        // checked again after going back.
        Vector3 next = At("NextBubble");
        var pages = new List<string>();
        for (int page = 1; page <= 6; page++)
        {
            pages.Add(TextOf("BodyText"));
            for (int i = 0; i < 3; i++)
            {
                Assert.Equal(page == i + 3, Find(special[i]) != null);
            }
            Assert.Equal(page == 6, Find("PlayBubble") != null);
            Assert.Equal(page != 1, Find("PrevBubble") != null);
            Assert.Equal(page != 6, Find("NextBubble") != null);
            if (page < 6)
            {
                Host.Drag(next, At("Vacuum"));
                // Just after the drag the body still shows the previous page; the new text appears
                // only after the 0.75 s wait.
                Assert.Equal(pages[page - 1], TextOf("BodyText"));
                Host.Wait(0.75f);
            }
        }
        // Six different texts show that every turn loaded a new page.
        Assert.Equal(6, pages.Distinct().Count());

        Host.Drag(At("PrevBubble"), At("Vacuum"));
        Host.Wait(0.75f);
        // Going back from page 6 shows page 5's text, which is pages[4].
        Assert.Equal(pages[4], TextOf("BodyText"));
        Assert.Equal(next, At("NextBubble"));
        Host.Drag(next, At("Vacuum"));
        Host.Wait(0.75f);
        Host.Drag(At("PlayBubble"), At("Vacuum"));
        Host.Wait(0.75f);
        Assert.Equal("GameScene", Scene);
    }

    [Fact]
    public void RecordsShowTheBestScoresAndDiamonds()
    {
        // Zeros are stored for the last two places; the screen shows them as "---" rather than
        // "0".
        StoreBestScores(90000, 12345, 800, 0, 0);
        PlayerPrefs.SetInt("bestDiamondsAmount", 1234);
        Host.Start("RecordsScene");
        Host.Frame();
        // Numbers use the "n0" grouping under the invariant culture set by the base class, so
        // 90000 shows as "90,000".
        Assert.Equal(new[] { "90,000", "12,345", "800", "---", "---" }, new[] { "Score1", "Score2", "Score3", "Score4", "Score5" }.Select(TextOf));
        Assert.Equal("1,234 x", TextOf("DiamondScoreText"));
        Host.Drag(At("PlayBubble"), At("Vacuum"));
        Host.Wait(0.75f);
        Assert.Equal("GameScene", Scene);

        Host.Start("RecordsScene");
        // Escape from the records screen goes back to the menu.
        Host.Escape();
        Assert.Equal("MainMenuScene", Scene);
    }

    [Fact]
    public void BubblesSpawnAtTheFloorRiseAndFreezeAgainstTheWall()
    {
        StartGame();
        GameObject bubble = Find("Bubble(Clone)");
        SimpleBubbleController rising = bubble.GetComponent<SimpleBubbleController>();
        // Radius falls between 1 and 3 and the starting speed between 1 and 13, both bounds
        // inclusive.
        Assert.InRange(rising.radius, 1, 3);
        Assert.InRange(rising.formerSpeed, 1, 13);
        Assert.Equal(rising.radius, bubble.transform.localScale.x);
        // The spawn height depends on the radius: with radius 2, y must lie between -4.5 and -4.0.
        Assert.InRange(bubble.transform.position.y - (rising.radius - 6.5f), 0, 0.5f);
        // Runs at most 1200 frames and stops early once formerSpeed reaches zero, which is the
        // sign that the bubble froze.
        for (int frame = 0; frame < 60 * 20 && rising.formerSpeed > 0; frame++)
        {
            Host.Frame();
        }
        Assert.Equal(0, rising.formerSpeed);

        // The frozen copy is the newest frozen bubble at exactly the rising bubble's position; it
        // keeps the radius and scale.
        GameObject frozen = Engine.sceneObjects.Last(o => o.CompareTag("FrozenBubble") && o.transform.position.Equals(bubble.transform.position));
        Assert.Equal(rising.radius, frozen.GetComponent<FrozenBubbleController>().frozenBubbleRadius);
        Assert.Equal(bubble.transform.localScale, frozen.transform.localScale);
        Host.Wait(0.2f);
        // Alphas are sampled 0.2 s apart: the frozen copy fades in while the rising bubble fades
        // out.
        float frozenAlpha = frozen.GetComponent<SpriteRenderer>().color.a;
        float bubbleAlpha = bubble.GetComponent<SpriteRenderer>().color.a;
        Host.Wait(0.2f);
        Assert.True(frozen.GetComponent<SpriteRenderer>().color.a > frozenAlpha);
        Assert.True(bubble.GetComponent<SpriteRenderer>().color.a < bubbleAlpha);
        Assert.True(bubble.activeSelf);
        Host.Wait(0.65f);
        // About 1.05 s after freezing, the rising bubble is deactivated.
        Assert.False(bubble.activeSelf);
        Host.Wait(2);
        Assert.True(Game.numOfBubbles > 1);
    }

    [Fact]
    public void ABubbleDraggedIntoTheVacuumScoresSpeedTimesRadius()
    {
        StartGame();
        GameObject bubble = Find("Bubble(Clone)");
        SimpleBubbleController bubbleParams = bubble.GetComponent<SimpleBubbleController>();
        string printed = Printed(() => Host.Drag(bubble.transform.position, At("Vacuum")));
        // Points are speed times radius, read after the drag; for example speed 10 and radius 2
        // give 20.
        float points = bubbleParams.formerSpeed * bubbleParams.radius;
        Assert.Equal(points, Vacuum.score);
        Assert.False(bubble.activeSelf);
        Assert.Contains("sound: SimpleBubbleSound", printed);
        Assert.NotNull(Find("Absorbation(Clone)"));
        Host.Frame();
        // One more frame runs before checking, so the score text catches up a frame after the
        // score.
        Assert.Equal("Score: " + points.ToString("n0"), TextOf("ScoreText"));
        // In the first game there is no best score to beat.
        Assert.Empty(TextOf("BestScoreText"));
    }

    [Fact]
    public void TheScoreRaisesTheLevelWithItsTextAndBackground()
    {
        StartGame();
        // 171 is one past the 170 threshold, which gives level 2, its background and its own
        // scale.
        Vacuum.score = 171;
        Host.Frame();
        Assert.Equal("Level 2", TextOf("LevelText"));
        Assert.Equal("beckground_2", Game.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(new Vector3(7.4f, 10.33f, 0.14f), Game.transform.localScale);
        // The level banner clears within 1.55 s.
        Host.Wait(1.55f);
        Assert.Empty(TextOf("LevelText"));

        Vacuum.score = 45001;
        Host.Frame();
        Assert.Equal("beckground_10", Game.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(new Vector3(5f, 9f, 0.14f), Game.transform.localScale);
        Vacuum.score = 90001;
        Host.Frame();
        // Above 90000 the level text gets a second line.
        Assert.Equal("Level 11\nINSANE!!!", TextOf("LevelText"));
    }

    [Fact]
    public void AScoredBombBlowsTheFrozenBubblesUnderTheAim()
    {
        StartGame();
        // A bomb of radius 2 is placed and scored; the asserted blow radius for that size is 4.
        GameObject bomb = Place(Game.bombBubble, 2, 5, 0);
        Host.Drag(bomb.transform.position, At("Vacuum"));
        Assert.True(Game.doesPlayerHaveBomb);
        Assert.Equal(4, Game.blowRadius);
        Host.Frame();
        Assert.Null(Find("BombOff"));

        GameObject near = PlaceFrozen(-8, 3);
        GameObject far = PlaceFrozen(8, 3);
        // Touching the armed icon brings up an aim scaled to the blow radius and turns the icon to
        // its off image.
        Host.Touch(At("BombOn"));
        GameObject aim = Find("Aim(Clone)");
        Assert.Equal(4, aim.transform.localScale.x);
        Assert.NotNull(Find("BombOff"));
        // The aim is dropped at (-7, 2): the frozen bubble at (-8, 3) is about 1.41 away, inside
        // radius 4, while the one at (8, 3) is about 15 away and survives.
        Host.Drag(aim.transform.position, new Vector2(-7, 2));
        Assert.False(near.activeSelf);
        Assert.True(far.activeSelf);
        Assert.False(aim.activeSelf);
        Assert.NotNull(Find("Blast(Clone)"));
        // The blast object is gone within 0.6 s.
        Host.Wait(0.6f);
        Assert.Null(Find("Blast(Clone)"));
    }

    [Fact]
    public void ATouchedDiamondBubbleDropsADiamondWorthCatching()
    {
        StartGame();
        // With radius 3 the asserted diamond value is 450 and its speed 45.
        GameObject diamondBubble = Place(Game.diamondBubble, 3, 5, 3);
        Host.Touch(diamondBubble.transform.position);
        Assert.False(diamondBubble.activeSelf);
        GameObject diamond = Find("Diamond(Clone)");
        Assert.Equal(450, diamond.GetComponent<DiamondController>().value);
        Assert.Equal(45, diamond.GetComponent<DiamondController>().speed);
        // The diamond starts below the bubble's height of 3.
        Assert.True(diamond.transform.position.y < 3);
        string printed = Printed(() => Host.Touch(diamond.transform.position));
        // Catching the diamond adds its 450 to the score and 1 to the diamond count.
        Assert.Equal(450, Vacuum.score);
        Assert.Equal(1, Game.diamondsAmount);
        Assert.Contains("sound: Diamond(Clone)", printed);

        // A second diamond is left uncaught: after 0.5 s it is inactive and the count stays at 1.
        Host.Touch(Place(Game.diamondBubble, 2, -5, 3).transform.position);
        GameObject missed = Newest("Diamond(Clone)");
        Host.Wait(0.5f);
        Assert.False(missed.activeSelf);
        Assert.Equal(1, Game.diamondsAmount);
    }

    [Fact]
    public void AScoredSlowBubbleSlowsEverythingWhenTheIconIsTouched()
    {
        StartGame();
        GameObject slow = Place(Game.slowBubble, 2, 5, 0);
        Host.Drag(slow.transform.position, At("Vacuum"));
        Assert.True(Game.doesPlayerHaveSlow);
        // Scoring a slow bubble sets an 8 s slow and blocks another slow bubble until it ends.
        Assert.Equal(8, Game.secondsForNextSlow);
        Assert.False(Game.canCreateAnotherSlowBubble);
        Host.Frame();

        string printed = Printed(() => Host.Touch(At("SlowOn")));
        Assert.True(Game.needToSlowBubble);
        Assert.Contains("sound: SlowOff", printed);
        // A speed-10 bubble placed during the slow runs at 2.
        GameObject bubble = Place(Game.bubble, 1, 0, -5.5f, 10);
        Host.Frame();
        Assert.Equal(2, bubble.GetComponent<SimpleBubbleController>().speed);
        Host.Wait(2);
        // Two seconds in, the background alpha has dimmed to 150/255, compared to 3 decimal
        // places.
        Assert.Equal(150 / 255f, Game.GetComponent<SpriteRenderer>().color.a, 3);
        Host.Wait(6.5f);
        // By 8.5 s the 8 s slow has ended and a new slow bubble may spawn; 2 s later the
        // background is fully opaque again.
        Assert.False(Game.needToSlowBubble);
        Assert.True(Game.canCreateAnotherSlowBubble);
        Host.Wait(2);
        Assert.Equal(1f, Game.GetComponent<SpriteRenderer>().color.a, 3);
    }

    [Fact]
    public void PassingTheBestScoreInALaterGameStartsTheBonus()
    {
        PlayerPrefs.SetInt("isFirstTime", 0);
        // A stored best of 100 with isFirstTime at 0 makes this a later game with a score to beat.
        PlayerPrefs.SetInt("bestScores[0]", 100);
        Host.Start("GameScene");
        Host.Frame();
        // 101 passes the best of 100 by one point.
        Vacuum.score = 101;
        string printed = Printed(() => Host.Wait(0.05f));
        Assert.Equal("New\nBest\nScore!", TextOf("BestScoreText"));
        Assert.Contains("sound: GameBackground", printed);
        int fontSize = Find("BestScoreText").GetComponent<Text>().fontSize;
        Host.Wait(0.5f);
        // The banner's font grows over the following half second.
        Assert.True(Find("BestScoreText").GetComponent<Text>().fontSize > fontSize);

        GameObject bubble = Place(Game.bubble, 2, 5, 0, 6);
        Host.Drag(bubble.transform.position, At("Vacuum"));
        // A radius-2, speed-6 bubble scores 2 * 6 = 12, doubled in the bonus to 24, so the total
        // is 125.
        Assert.Equal(101 + 2 * 6 * 2, Vacuum.score);
        Host.Wait(3.1f);
        string[] bonusColours = { "yellow_bubble", "red_bubble", "green_bubble", "blue_bubble", "pink_bubble" };
        // The next spawn after the 3.1 s wait uses one of the bonus colours.
        Assert.Contains(Newest("Bubble(Clone)").GetComponent<SpriteRenderer>().sprite.name, bonusColours);
    }

    [Fact]
    public void AFrozenBubbleOnTheTableEndsTheGameAndKeepsTheRecords()
    {
        StartGame();
        Game.diamondsAmount = 2;
        EndGame(500);
        // The first game's 500 fills the top place; the other four stay at 0.
        Assert.Equal("Your Score Is\n500", TextOf("ScoreMessage"));
        Assert.Equal(new[] { 500, 0, 0, 0, 0 }, StoredBestScores());
        Assert.Equal(2, PlayerPrefs.GetInt("bestDiamondsAmount"));
        Assert.Equal(0, PlayerPrefs.GetInt("isFirstTime"));
        int spawned = Game.numOfBubbles;
        Host.Wait(3.1f);
        // After the game ends, no bubbles spawn for another 3.1 s.
        Assert.Equal(spawned, Game.numOfBubbles);

        Assert.True(Host.Click("Retry"));
        Assert.Equal("GameScene", Scene);
        Host.Frame();
        EndGame(800);
        // 800 beats 500, so the message changes and 500 moves down one place.
        Assert.Equal("New Best\nScore!\n800", TextOf("ScoreMessage"));
        Assert.Equal(new[] { 800, 500, 0, 0, 0 }, StoredBestScores());
        // The diamond record stays at 2 because the second game collected none.
        Assert.Equal(2, PlayerPrefs.GetInt("bestDiamondsAmount"));
        Assert.True(Host.Click("MainMenu"));
        Assert.Equal("MainMenuScene", Scene);
    }

    [Fact]
    public void EscapePausesTheGameUntilResumed()
    {
        StartGame();
        Host.Escape();
        // Escape pauses by setting timeScale to 0, and both Retry and MainMenu set it back to 1.
        Assert.Equal(0, Time.timeScale);
        Assert.True(Host.Click("Retry"));
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("GameScene", Scene);
        Host.Frame();
        Host.Escape();
        Assert.True(Host.Click("MainMenu"));
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("MainMenuScene", Scene);

        StartGame();
        Host.Escape();
        Assert.NotNull(Find("PausePanel"));
        GameObject bubble = Find("Bubble(Clone)");
        Host.Drag(bubble.transform.position, At("Vacuum"));
        // A wait that ran out before the pause took hold may still end in its frame.
        int spawned = Game.numOfBubbles;
        Host.Wait(5);
        Assert.Equal(spawned, Game.numOfBubbles);
        // While paused, the drag scores nothing and the bubble stays active.
        Assert.Equal(0, Vacuum.score);
        Assert.True(bubble.activeSelf);

        Assert.True(Host.Click("Resume"));
        Assert.Equal(1, Time.timeScale);
        Assert.Null(Find("PausePanel"));
        Host.Wait(3.1f);
        // After Resume the spawn wait runs again, and within 3.1 s the count passes its paused
        // value.
        Assert.True(Game.numOfBubbles > spawned);
    }
}
