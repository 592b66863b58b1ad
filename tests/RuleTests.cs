/*
 * Checks the edge rules behind the job tests: scoring only on a drag, the doubling bonus window,
 * the exact level thresholds, spawning at middle levels, best-five ordering, idle icons and the
 * exit count. Several tests set a field such as bestScoreBonusStartTime or score directly to reach
 * a state without playing up to it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The rules and branches that the jobs rest on.
public class RuleTests : GameTest
{
    [Fact]
    public void OnlyADraggedBubbleScoresAndTheBonusWindowDoublesIt()
    {
        StartGame();
        // A bubble put at (0, -12) and never dragged still earns 0 after a frame and stays active.
        GameObject drifting = Place(Game.bubble, 2, 0, -12);
        Host.Frame();
        Assert.Equal(0, Vacuum.score);
        Assert.True(drifting.activeSelf);

        // Setting the bonus start one second in the past opens the bonus window; the 4 * 3 = 12
        // points are doubled to 24.
        Game.bestScoreBonusStartTime = Time.timeSinceLevelLoad - 1;
        Host.Frame();
        GameObject dragged = Place(Game.bubble, 3, 5, 0, 4);
        Host.Drag(dragged.transform.position, At("Vacuum"));
        Assert.Equal(2 * 4 * 3, Vacuum.score);
    }

    [Fact]
    public void EachLevelStartsJustPastItsThreshold()
    {
        StartGame();
        int[] thresholds = { 170, 750, 2000, 4000, 7200, 12000, 20000, 30000, 45000, 90000 };
        for (int level = 1; level <= thresholds.Length; level++)
        {
            Vacuum.score = thresholds[level - 1];
            Host.Frame();
            // A score equal to a threshold keeps the old level; for example, 170 still shows Level
            // 1.
            Assert.StartsWith("Level " + level + "", TextOf("LevelText") + "\n");
            Vacuum.score = thresholds[level - 1] + 1;
            Host.Frame();
            // One point more moves up a level; the added newline keeps "Level 1\n" from matching
            // "Level 10" and lets the two-line level 11 text match.
            Assert.StartsWith("Level " + (level + 1) + "\n", TextOf("LevelText") + "\n");
        }
    }

    [Fact]
    public void LevelsFiveAndSixKeepSpawning()
    {
        // 5000 lies between 4000 and 7200, which is level 5, and 8000 lies between 7200 and 12000,
        // which is level 6.
        foreach (int score in new[] { 5000, 8000 })
        {
            StartGame();
            Vacuum.score = score;
            Host.Frame();
            int spawned = Game.numOfBubbles;
            // Frozen bubbles are cleared as they come, so that no game over stops the spawning.
            for (int frame = 0; frame < 276; frame++)
            {
                Host.Frame();
                foreach (GameObject frozen in Engine.sceneObjects.Where(o => o.CompareTag("FrozenBubble")))
                {
                    frozen.SetActive(false);
                }
            }
            // Over 276 frames at least two more bubbles must spawn.
            Assert.True(Game.numOfBubbles >= spawned + 2);
        }
    }

    [Fact]
    public void TheBestFiveTakeOnlyAHigherScoreAndStaySorted()
    {
        int[] best = { 500, 400, 300, 200, 100 };
        StoreBestScores(best);
        PlayerPrefs.SetInt("isFirstTime", 0);
        Host.Start("GameScene");
        Host.Frame();
        EndGame(50);
        // 50 is below all five stored scores, so the list stays the same.
        Assert.Equal(best, StoredBestScores());

        Host.Click("Retry");
        Host.Frame();
        EndGame(350);
        // 350 goes in between 400 and 300, and the lowest score, 100, drops out.
        Assert.Equal(new[] { 500, 400, 350, 300, 200 }, StoredBestScores());
        Host.Start("RecordsScene");
        Host.Frame();
        // Scores under 1000 show without a group separator.
        Assert.Equal(new[] { "500", "400", "350", "300", "200" }, new[] { "Score1", "Score2", "Score3", "Score4", "Score5" }.Select(TextOf));
    }

    [Fact]
    public void TheIconsAndFrozenBubblesDoNothingWithoutABombOrASlow()
    {
        StartGame();
        Host.Touch(At("BombOff"));
        // With neither a bomb nor a slow, touching both icons and a frozen bubble brings up no aim
        // and starts no slow.
        Host.Touch(PlaceFrozen(0, 3).transform.position);
        Host.Touch(At("SlowOff"));
        Assert.Null(Find("Aim(Clone)"));
        Assert.False(Game.needToSlowBubble);
    }

    [Fact]
    public void ADiamondIsWorthDoubleInTheBonusWindow()
    {
        StartGame();
        Game.bestScoreBonusStartTime = Time.timeSinceLevelLoad - 1;
        Host.Touch(Place(Game.diamondBubble, 2, 5, 3).transform.position);
        // A radius-2 diamond is worth 600 in the bonus window, double the 150-per-radius rate seen
        // in the 450 for radius 3.
        Assert.Equal(600, Find("Diamond(Clone)").GetComponent<DiamondController>().value);
    }

    [Fact]
    public void EscapeTwiceQuitsButNoInBetweenStartsTheCountAgain()
    {
        Host.Start("MainMenuScene");
        Host.Escape();
        Host.Click("No");
        // After No, the next Escape only reopens the panel, and a second Escape while it is open
        // quits.
        Host.Escape();
        Assert.False(Application.quitRequested);
        Assert.NotNull(Find("ExitPanel"));
        Host.Escape();
        Assert.True(Application.quitRequested);
    }
}
