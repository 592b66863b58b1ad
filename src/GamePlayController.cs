/*
 * Runs one round of a bubble game in a Unity scene. A coroutine spawns bubbles at random sizes,
 * speeds and intervals. Each frame, Update refreshes the score text, picks the difficulty level
 * from the vacuum's score and handles touches. The score read from VaccumController drives the
 * level, and the level selects the background, the spawn table in bounds and which special bubbles
 * can appear. Touches drag bubbles, place and detonate a bomb aim, start a timed slow period, open
 * diamond bubbles and collect diamonds. When isGameOver becomes true, the spawn loop ends and
 * treatGameOver shows the result and stores best scores in PlayerPrefs.
 */
using System.Collections;
using System.Linq;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Must sit on a GameObject with a SpriteRenderer and an AudioSource, since it swaps its own
/// background sprite, fades that sprite's alpha and plays a sound from it.
/// </summary>
public class GamePlayController : MonoBehaviour
{
    /// <summary>
    /// Ends the spawn loop in GamePlayFrame when set. Once it is true, Update no longer pauses on
    /// Escape and touch handling stops.
    /// </summary>
    public bool isGameOver;
    /// <summary>
    /// Counts the bubbles spawned this round, one per pass of the spawn loop.
    /// </summary>
    public int numOfBubbles;
    /// <summary>
    /// Read from PlayerPrefs in Start, which returns 0 when the key was never written. The value 0
    /// lets the new-best-score effect and message show.
    /// </summary>
    private int isFirstTime;

    public GameObject bubble;
    public GameObject bombBubble;
    public GameObject diamondBubble;
    public GameObject slowBubble;
    public GameObject aim;
    public GameObject diamond;
    public GameObject blast;

    /// <summary>
    /// While true, no bomb bubbles spawn, and a touch on a BombTag or FrozenBubble object places an
    /// aim. Placing the aim clears the flag.
    /// </summary>
    public bool doesPlayerHaveBomb;
    public int blowRadius; //How many times the aim is going to be the original size;

    /// <summary>
    /// While true, no slow bubbles spawn; tapping the SlowIcon spends it.
    /// </summary>
    public bool doesPlayerHaveSlow;
    /// <summary>
    /// True from the SlowIcon tap until secondsForSlow seconds have passed, as checked in
    /// checkThenSlowBubbles.
    /// </summary>
    public bool needToSlowBubble;
    /// <summary>
    /// Length of a slow period. It is copied into secondsForSlow when a slow starts, so later
    /// changes don't alter a slow already running.
    /// </summary>
    public int secondsForNextSlow;
    /// <summary>
    /// Cleared while a slow period runs, so getBubbleClone won't spawn another slow bubble during
    /// it.
    /// </summary>
    public bool canCreateAnotherSlowBubble;

    /// <summary>
    /// Only reset here, in Start. When true, it triggers the in-game effect and the game-over "New
    /// Best Score" message, both only if isFirstTime is 0.
    /// </summary>
    public bool isNewBestScore;
    /// <summary>
    /// Makes playNewBestScoreEffect run at most once per round.
    /// </summary>
    private bool needToShowBestScoreEffect;
    /// <summary>
    /// Start of the bonus window, in seconds since level load. During the window plain bubbles get
    /// coloured sprites and diamonds are worth double; its length comes from
    /// getSecondsForBestScoreBonus.
    /// </summary>
    public float bestScoreBonusStartTime;
    private int secondsForSlow;

    /// <summary>
    /// Diamonds collected this round, compared with the stored best at game over.
    /// </summary>
    public int diamondsAmount;

    public Sprite yellowBubbleSprite;
    public Sprite redBubbleSprite;
    public Sprite greenBubbleSprite;
    public Sprite blueBubbleSprite;
    public Sprite pinkBubbleSprite;

    /// <summary>
    /// Background sprites for levels 2 to 10, put on this object's SpriteRenderer by setGameLevel.
    /// Level 11 keeps the level 10 background.
    /// </summary>
    public Sprite beckground_2;
    public Sprite beckground_3;
    public Sprite beckground_4;
    public Sprite beckground_5;
    public Sprite beckground_6;
    public Sprite beckground_7;
    public Sprite beckground_8;
    public Sprite beckground_9;
    public Sprite beckground_10;

    private GameObject bombOnIcon;
    private GameObject bombOffIcon;
    private GameObject slowOnIcon;
    private GameObject slowOffIcon;
    /// <summary>
    /// Holds the VaccumController whose score drives the score text, the level and the final score.
    /// </summary>
    private GameObject vacuum;
    private GameObject gameOverPanel;
    private GameObject pausePanel;
    /// <summary>
    /// Object held by the current touch. It is set only on a TouchPhase.Began hit and cleared when
    /// the touch ends or is cancelled, so one touch drags at most one object.
    /// </summary>
    private GameObject toDrag;

    private bool isPauseOn;

    private Text startText;
    private Text scoreText;
    private Text levelText;
    private Text bestScoreText;

    /// <summary>
    /// Time since level load at which the current slow period began.
    /// </summary>
    private float startSlowTime;
    private System.Random rand;

    /// <summary>
    /// Current difficulty level: 1 to 11 after Start, and 0 only before the first setGameLevel
    /// call.
    /// </summary>
    private int gameLevel;
    private bool hasLevelChanged;
    /// <summary>
    /// Spawn table for the current level, all fed to System.Random.Next, whose upper bound is
    /// exclusive. Index 0 is the exclusive upper bound of the radius, indexes 1 and 2 the speed
    /// range, and indexes 3 and 4 the whole-second part of the spawn delay.
    /// </summary>
    private int[] bounds;


    /// <summary>
    /// Value carried between GenerateRandomNumber calls. Each call multiplies the current
    /// millisecond by it and then stores that millisecond in its place.
    /// </summary>
    private float lastRandomTime;

    private static int ONE_AND_A_HALF_SECS = -2;

    //First of all we need to check whether it is the first time player plays on this device, because of effects  
    private void Start()
    {
        isFirstTime = PlayerPrefs.GetInt("isFirstTime");

        // 36000 seconds keeps the bonus window closed until playNewBestScoreEffect stores the real
        // start time.
        bestScoreBonusStartTime = 36000;
        needToShowBestScoreEffect = true;
        isNewBestScore = false;
        isPauseOn = false; toDrag = null;

        // Allocated before setGameBoundsByLevel fills it below; every level case writes all five
        // entries.
        bounds = new int[5];

        //Findang game components
        bombOnIcon = GameObject.Find("BombOn");
        // GameObject.Find only finds active objects, so these icons must be active when Start
        // runs. The references are kept because switchToRightIconState later deactivates them.
        bombOffIcon = GameObject.Find("BombOff");
        slowOnIcon = GameObject.Find("SlowOn");
        slowOffIcon = GameObject.Find("SlowOff");
        vacuum = GameObject.Find("Vacuum");


        //Finding text Ui items
        Text[] texts = GameObject.Find("Canvas").GetComponentsInChildren<Text>();
        // Each of the four texts must exist under Canvas with exactly this name, since later code
        // writes to all of them directly.
        foreach (Text text in texts)
        {
            if (text.name.Equals("StartText"))
            {
                startText = text;
            }
            if (text.name.Equals("ScoreText"))
            {
                scoreText = text;
            }
            if (text.name.Equals("LevelText"))
            {
                levelText = text;
            }
            if (text.name.Equals("BestScoreText"))
            {
                bestScoreText = text;
            }
        }

        //Setting UIs
        gameOverPanel = GameObject.Find("GameOverPanel");
        // Found before being deactivated because GameObject.Find cannot locate inactive objects.
        // treatGameOver and the pause code reactivate it through this kept reference.
        gameOverPanel.SetActive(false);

        pausePanel = GameObject.Find("PausePanel");
        pausePanel.SetActive(false);

        bestScoreText.text = string.Empty;
        startText.text = "Start";
        // Needs both scoreText and vacuum, so it must come after both lookups.
        SetScoreText();

        //Starting the game
        isGameOver = false;
        doesPlayerHaveBomb = false;
        doesPlayerHaveSlow = false;
        canCreateAnotherSlowBubble = true;
        needToSlowBubble = false;
        numOfBubbles = 0;
        rand = new System.Random();
        // Seeds the custom generator from the millisecond component (0 to 999) of the current
        // time; multiplying by 503 and taking the remainder keeps it within 0 to 999. For example,
        // 200 ms gives 100600 % 1000 = 600.
        lastRandomTime = (DateTime.UtcNow - new DateTime(1970, 1, 1)).Milliseconds * 503 % 1000;


        // Starting at 0 guarantees setGameLevel sees a change, sets level 1 (or higher if the
        // score is already past a threshold) and shows its label. The bounds are then filled for
        // that level before the spawn loop first reads them.
        gameLevel = 0;
        setGameLevel();
        setGameBoundsByLevel();

        // Fades the Start label to transparent over 1.5 seconds of scaled time.
        fadeStartText(startText);

        diamondsAmount = 0;

        // Started last, after bounds, level and generator are ready, because its first pass spawns
        // immediately.
        StartCoroutine(GamePlayFrame());
    }

    // Update is called once per frame
    void Update()
    {
        //To make device with home button(Android&iPhone) pause the game
        if (Input.GetKeyDown(KeyCode.Escape) && !isGameOver)
        {
            // A zero time scale freezes the WaitForSeconds in GamePlayFrame and other scaled
            // timers. Update still runs, but isPauseOn makes treatTouch skip input.
            Time.timeScale = 0;
            isPauseOn = true;
            pausePanel.SetActive(true);
        }


        // isFirstTime is 1 only in the first game after the main menu seeds it. treatGameOver writes
        // 0, so the effect shows from the next game on.
        if (isFirstTime == 0 && isNewBestScore && needToShowBestScoreEffect)
        {
            playNewBestScoreEffect();
        }

        // Runs every frame, but setGameLevel acts only when the score enters another band. The
        // bounds are refreshed right after, so the next spawn uses the new level's table.
        SetScoreText();
        setGameLevel();
        setGameBoundsByLevel();

        // Runs each frame to keep each on/off icon pair matched to what the player currently
        // holds.
        switchToRightIconState(ref bombOnIcon, ref bombOffIcon, ref doesPlayerHaveBomb);
        switchToRightIconState(ref slowOnIcon, ref slowOffIcon, ref doesPlayerHaveSlow);

        // Touch handling comes before the slow check, so a SlowIcon tap this frame sets
        // needToSlowBubble before checkThenSlowBubbles reads it.
        treatTouch();

        checkThenSlowBubbles();
    }


    //My own randow method
    private float GenerateRandomNumber(float lowerBound, float upperBound)
    {
        // Milliseconds is the millisecond component (0 to 999), not the total elapsed time.
        int mls = (DateTime.UtcNow - new DateTime(1970, 1, 1)).Milliseconds;

        // Product of this and the previous millisecond, reduced to 0 to 999. For example, 250 and
        // 8 give 2000 % 1000 = 0, and 37 and 27 give 999.
        float res = mls * lastRandomTime % 1000;
        lastRandomTime = mls;

        // Maps 0 to 999 linearly onto lowerBound to upperBound, with both ends reachable. 0 gives
        // lowerBound, 999 gives upperBound, and 500 with bounds 1 and 25 gives about 13.01.
        return res * (upperBound - lowerBound) / 999f + lowerBound;
    }

    //starts the game
    IEnumerator GamePlayFrame()
    {
        // isGameOver is tested only between waits, so after it turns true the loop finishes the
        // current wait before treatGameOver runs.
        while (!isGameOver)
        {
            // createBubble reads bounds and gameLevel as Update last set them.
            createBubble();
            numOfBubbles++;

            float secondsToWait = calculateSecondsToWait();
            yield return new WaitForSeconds(secondsToWait);
        }

        treatGameOver();
    }


    private void treatGameOver()
    {
        // Loads the five stored best scores. Missing keys read as 0, so the list starts as five
        // zeros.
        int[] bestScores = new int[5];
        for (int i = 0; i < 5; i++) bestScores[i] = PlayerPrefs.GetInt("bestScores[" + i + "]");

        gameOverPanel.SetActive(true);

        if (diamondsAmount > PlayerPrefs.GetInt("bestDiamondsAmount"))
        {
            PlayerPrefs.SetInt("bestDiamondsAmount", diamondsAmount);
        }

        // The float score is truncated toward zero for display and storage.
        int finalScore = (int)vacuum.GetComponent<VaccumController>().score;

        Text[] texts = gameOverPanel.GetComponentsInChildren<Text>();
        foreach (Text text in texts)
        {
            if (text.name.Equals("ScoreMessage"))
            {
                if (isNewBestScore  && isFirstTime == 0)
                {
                    // The smaller size fits the three-line message.
                    text.fontSize = 36;
                    text.text = "New Best\nScore!\n" + string.Format("{0:n0}", finalScore);
                }
                else
                {
                    text.text = "Your Score Is\n" + string.Format("{0:n0}", finalScore);
                }
                // Called only inside the ScoreMessage branch, so the score is stored only when
                // that text exists in the panel.
                checkThenStoreNewScore(ref finalScore, ref bestScores);

                break;
            }
        }



        // Written last, so this round still used the old value; from the next round on, the
        // best-score effect and message are enabled.
        PlayerPrefs.SetInt("isFirstTime", 0);
    }

    private void checkThenStoreNewScore(ref int finalScore, ref int[] bestScores)
    {
        // Index of the lowest of the five scores; on ties, IndexOf takes the first.
        int minElementIndex = Array.IndexOf(bestScores, bestScores.Min());
        // A score equal to the lowest is not stored. Example: with [900, 500, 300, 0, 0] and 400,
        // index 3 is replaced, and sorting gives [900, 500, 400, 300, 0].
        if (bestScores[minElementIndex] < finalScore)
        {
            bestScores[minElementIndex] = finalScore;
            // Sorts in descending order, so bestScores[0] is stored as the highest.
            Array.Sort(bestScores, delegate (int i1, int i2) { return i2.CompareTo(i1); });
            PlayerPrefs.SetInt("bestScores[0]", bestScores[0]);
            PlayerPrefs.SetInt("bestScores[1]", bestScores[1]);
            PlayerPrefs.SetInt("bestScores[2]", bestScores[2]);
            PlayerPrefs.SetInt("bestScores[3]", bestScores[3]);
            PlayerPrefs.SetInt("bestScores[4]", bestScores[4]);
        }
    }

    private void setLevelText()
    {
        levelText.text = "Level " + gameLevel;

        if (gameLevel == 11)
        {
            levelText.text += "\nINSANE!!!";
        }
    }

    //Sets ui text
    void SetScoreText()
    {
        // The n0 format uses group separators and no decimals, so 12345.6 shows as 12,346 in an
        // English culture.
        scoreText.text = "Score: " + string.Format("{0:n0}", vacuum.GetComponent<VaccumController>().score);
    }

    IEnumerator waitAfterLevelChange()
    {
        setLevelText();
        // Fades the label out over 1.5 seconds of scaled time.
        fadeStartText(levelText);
        yield return new WaitForSeconds(1.5f);
        // Clears the text, and the next line restores full alpha instantly (duration 0, ignoring
        // time scale), so the next level change starts from a visible label.
        levelText.text = string.Empty;
        levelText.CrossFadeAlpha(1, 0f, true);
    }

    private void showGameLevelText(int level)
    {
        // Set before the coroutine starts, so setLevelText shows the new number and setGameLevel
        // sees the level as current on the next frame.
        gameLevel = level;
        StartCoroutine(waitAfterLevelChange());
    }

    //Sets difficulty level
    private void setGameLevel()
    {
        // Bands are checked from the highest down with a strict greater-than, so a score of
        // exactly 170 is still level 1 and 170.5 is level 2. A negative score matches no band and
        // leaves the level unchanged.
        float score = vacuum.GetComponent<VaccumController>().score;

        // Each branch acts only when the level differs, so the background and label change once
        // per crossing, whether the score rises or falls.
        if (score > 90000)
        {
            // Level 11 changes only the level label; background and scale stay as level 10 left
            // them.
            if (gameLevel != 11) showGameLevelText(11);
        }
        else if (score > 45000)
        {
            if (gameLevel != 10)
            {
                scoreText.color = Color.white;
                GetComponent<SpriteRenderer>().sprite = beckground_10;
                // Each background sprite comes with its own scale for this object's transform.
                transform.localScale = new Vector3(5f, 9f, 0.14f);
                showGameLevelText(10);
            }
        }
        else if (score > 30000)
        {
            if (gameLevel != 9)
            {
                GetComponent<SpriteRenderer>().sprite = beckground_9;
                transform.localScale = new Vector3(8.7f, 17.2f, 0.24f);
                showGameLevelText(9);
            }
        }
        else if (score > 20000)
        {
            if (gameLevel != 8)
            {
                GetComponent<SpriteRenderer>().sprite = beckground_8;
                transform.localScale = new Vector3(8.7f, 17.2f, 0.24f);
                showGameLevelText(8);
            }
        }
        else if (score > 12000)
        {
            if (gameLevel != 7)
            {
                GetComponent<SpriteRenderer>().sprite = beckground_7;
                transform.localScale = new Vector3(5.2f, 10.33f, 0.14f);
                showGameLevelText(7);
            }
        }
        else if (score > 7200)
        {
            if (gameLevel != 6)
            {
                GetComponent<SpriteRenderer>().sprite = beckground_6;
                transform.localScale = new Vector3(5.2f, 10.33f, 0.14f);
                showGameLevelText(6);
            }
        }
        else if (score > 4000)
        {
            if (gameLevel != 5)
            {
                GetComponent<SpriteRenderer>().sprite = beckground_5;
                transform.localScale = new Vector3(5f, 9f, 0.14f);

                showGameLevelText(5);
            }
        }
        else if (score > 2000)
        {
            if (gameLevel != 4)
            {
                GetComponent<SpriteRenderer>().sprite = beckground_4;
                transform.localScale = new Vector3(7.4f, 10.33f, 0.14f);
                showGameLevelText(4);
            }
        }
        else if (score > 750)
        {
            if (gameLevel != 3)
            {
                GetComponent<SpriteRenderer>().sprite = beckground_3;
                transform.localScale = new Vector3(7.4f, 10.33f, 0.14f);
                showGameLevelText(3);
            }
        }
        else if (score > 170)
        {
            if (gameLevel != 2)
            {
                GetComponent<SpriteRenderer>().sprite = beckground_2;
                transform.localScale = new Vector3(7.4f, 10.33f, 0.14f);
                showGameLevelText(2);
            }
        }
        else if (score >= 0)
        {
            if (gameLevel != 1)
            {
                showGameLevelText(1);
            }
        }
    }

    //To turn icons on or off
    void switchToRightIconState(ref GameObject goIconOn, ref GameObject goIconOff, ref bool doesPlayerHaveArms)
    {
        // When the player holds the item, only the on icon shows.
        if (doesPlayerHaveArms)
        {
            goIconOff.SetActive(false);
            goIconOn.SetActive(true);
        }
        else
        {
            // True only if the on icon alone was showing before this call. At the start both icons
            // are active, so this gives false and no sound plays then.
            bool isIconOn = goIconOn.activeSelf && !goIconOff.activeSelf;

            goIconOff.SetActive(true);
            goIconOn.SetActive(false);

            isIconOn = isIconOn && !goIconOn.activeSelf && goIconOff.activeSelf;

            // Only an off icon tagged SlowIcon plays a sound. Together with isIconOn, the sound
            // plays once, on the frame the player loses the slow, not on every frame the player
            // lacks it.
            if (goIconOff.CompareTag("SlowIcon"))
            {
                if (isIconOn)
                {
                    goIconOff.GetComponent<AudioSource>().Play();
                }
            }
        }

    }

    //Changes color for text
    void fadeStartText(Text text)
    {
        // Scaled time is used, so the fade halts while the game is paused.
        text.CrossFadeAlpha(0f, 1.5f, false);
    }

    //Changes font size and fades away
    void playNewBestScoreEffect()
    {
        // Plays this object's AudioSource.
        GetComponent<AudioSource>().Play();
        bestScoreText.text = "New\nBest\nScore!";
        // The growth takes at least 4.99 seconds (499 steps of at least 0.01 s, each also at least
        // one frame), longer than the 3-second fade below.
        StartCoroutine(changeBestScoreTextSize());
        bestScoreText.CrossFadeAlpha(0f, 3f, false);
        // Cleared so Update, which checks it every frame, plays this only once per round.
        needToShowBestScoreEffect = false;
        // Opens the bonus window now; createBubble and createDiamond compare against this time.
        bestScoreBonusStartTime = Time.timeSinceLevelLoad;
    }

    IEnumerator changeBestScoreTextSize()
    {
        for (int i = 1; i < 500; i++)
        {
            bestScoreText.fontSize = i;
            yield return new WaitForSeconds(0.01f);
        }
    }

    //factory method for bubbles
    //RETURN can be null
    GameObject getBubbleClone(int radius)
    {
        GameObject bubbleClone = null;

        // Levels 7 to 11 roll 1 to 25. A 1 gives a bomb bubble unless the player holds a bomb; a 2
        // gives a diamond bubble if radius is above 1; a 3 gives a slow bubble if the player holds
        // none and no slow runs. Any other roll, or a blocked special, gives a plain bubble.
        if (gameLevel > 6)
        {
            // Convert.ToInt32 rounds, so the end value 1 comes from 21 of the 1000 generator
            // outputs, against about 42 for an inner value like 2.
            int generatedInt = Convert.ToInt32(GenerateRandomNumber(1, 25));

            if (generatedInt == 1 && !doesPlayerHaveBomb)
            {
                bubbleClone = Instantiate(bombBubble);
            }
            else if (generatedInt == 2 && radius > 1)
            {
                bubbleClone = Instantiate(diamondBubble);
            }
            else if (generatedInt == 3 && !doesPlayerHaveSlow && canCreateAnotherSlowBubble)
            {
                bubbleClone = Instantiate(slowBubble);
            }
            else
            {
                bubbleClone = Instantiate(bubble);
            }

            return bubbleClone;
        }

        // Levels 5 and 6 roll 1 to 24: a 1 gives a bomb, a 10 gives a diamond (radius above 1),
        // and no slow bubbles appear yet.
        if (gameLevel > 4)
        {
            int generatedInt = Convert.ToInt32(GenerateRandomNumber(1, 24));
            if (generatedInt == 1 && !doesPlayerHaveBomb)
            {
                bubbleClone = Instantiate(bombBubble);
            }
            else if (generatedInt == 10 && radius > 1)
            {
                bubbleClone = Instantiate(diamondBubble);
            }
            else
            {
                bubbleClone = Instantiate(bubble);
            }

            return bubbleClone;
        }

        // On levels 3 and 4, bomb bubbles are the only special kind.
        if (gameLevel > 2)
        {
            int generatedInt = Convert.ToInt32(GenerateRandomNumber(1, 23));
            if (generatedInt == 1 && !doesPlayerHaveBomb)
            {
                bubbleClone = Instantiate(bombBubble);
            }
            else
            {
                bubbleClone = Instantiate(bubble);
            }

            return bubbleClone;
        }

        // gameLevel always holds 1..11 once Start has run, so this branch covers levels 1 and 2.
        // It also takes any level below 1, so the final return null is never reached.
        if (gameLevel < 3)
        {
            bubbleClone = Instantiate(bubble);

            return bubbleClone;
        }

        return bubbleClone;
    }

    //Sets parameters for a bubble depending on its level
    private void setGameBoundsByLevel()
    {
        // Example, level 1: radius Next(1, 4) gives 1 to 3, speed Next(1, 14) gives 1 to 13, and
        // the whole-second wait Next(0, 3) gives 0 to 2.
        switch (gameLevel)
        {
            case 1: //0 - 170
                bounds[0] = 4;
                bounds[1] = 1;
                bounds[2] = 14;
                bounds[3] = 0;
                bounds[4] = 3;
                break;
            case 2:
                bounds[0] = 4;
                bounds[1] = 5;
                bounds[2] = 19;
                bounds[3] = 0;
                bounds[4] = 3;
                break;
            case 3: //751 - 2000
                bounds[0] = 4;
                bounds[1] = 11;
                bounds[2] = 22;
                bounds[3] = 0;
                bounds[4] = 2;
                break;
            case 4: //2001 - 4000
                bounds[0] = 4;
                bounds[1] = 15;
                bounds[2] = 28;
                bounds[3] = 0;
                bounds[4] = 2;
                break;
            // Levels 5 and 6 take their spawn delay from a separate formula in
            // calculateSecondsToWait that does not read bounds[3] or bounds[4].
            case 5: //4001 - 7200
                bounds[0] = 5;
                bounds[1] = 10;
                bounds[2] = 20;
                bounds[3] = 0;
                bounds[4] = ONE_AND_A_HALF_SECS;
                break;
            case 6: // 7201 - 12000
                bounds[0] = 5;
                bounds[1] = 12;
                bounds[2] = 26;
                bounds[3] = 0;
                bounds[4] = ONE_AND_A_HALF_SECS;
                break;
            // From level 7 on, Next(0, 1) always gives 0, so each spawn waits under one second
            // before the level 10 and 11 factors apply.
            case 7: //12001 - 20000
                bounds[0] = 5;
                bounds[1] = 2;
                bounds[2] = 20;
                bounds[3] = 0;
                bounds[4] = 1;
                break;
            case 8: //20001 -  30000
                bounds[0] = 6;
                bounds[1] = 9;
                bounds[2] = 25;
                bounds[3] = 0;
                bounds[4] = 1;
                break;
            case 9: //30001 - 45000
                bounds[0] = 6;
                bounds[1] = 15;
                bounds[2] = 30;
                bounds[3] = 0;
                bounds[4] = 1;
                break;
            case 10: //45001 - 90000
                bounds[0] = 7;
                bounds[1] = 3;
                bounds[2] = 25;
                bounds[3] = 0;
                bounds[4] = 1;
                break;
            case 11: // >90000
                bounds[0] = 7;
                bounds[1] = 1;
                bounds[2] = 27;
                bounds[3] = 0;
                bounds[4] = 1;
                break;
        }
    }

    //Creates real object using factory method and sets its params
    void createBubble()
    {
        // Radius is 1 to bounds[0] - 1. It sets scale, start height, horizontal range and collider
        // size, and for diamonds their later value.
        int radius = rand.Next(1, bounds[0]);
        GameObject bubbleClone = getBubbleClone(radius);
        SimpleBubbleController bubbleParams = bubbleClone.GetComponent<SimpleBubbleController>();

        // Bigger bubbles get a narrower range: radius 3 gives x from -15 to 13, since the upper
        // bound is exclusive.
        int xPosition = rand.Next(radius - 18, 17 - radius); // distance from the left rope to the right
        // Radius 1 starts at y = -5.5 and radius 6 at -0.5.
        float yPosition = radius - 6.5f;

        bubbleClone.transform.position = new Vector3(xPosition, yPosition, 0);
        bubbleParams.speed = rand.Next(bounds[1], bounds[2]);
        // formerSpeed keeps the spawn speed so it can be restored after dragging, which sets speed
        // to 0.
        bubbleParams.formerSpeed = bubbleParams.speed;
        bubbleParams.radius = radius;
        // Uniform scale equal to the radius; the collider added below is scaled along with it.
        bubbleClone.GetComponent<Transform>().localScale = new Vector3(radius, radius, 0);

        // A CircleCollider2D radius is in local units and multiplied by the scale. A radius-1
        // bubble gets a 2.5-unit collider, radius 2 gets 3.1 and radius 3 gets 4.65.
        if (radius == 1)
        {
            bubbleClone.AddComponent<CircleCollider2D>().radius = 2.5f;
        }
        else
        {
            bubbleClone.AddComponent<CircleCollider2D>().radius = 1.55f;
        }

        // Only plain bubbles (tag Bubble) are recoloured, and only while the bonus window is open:
        // after bestScoreBonusStartTime and before that time plus getSecondsForBestScoreBonus().
        if (bubbleClone.CompareTag("Bubble"))
        {
            float time = Time.timeSinceLevelLoad;
            if (time > bestScoreBonusStartTime && time < getSecondsForBestScoreBonus() + bestScoreBonusStartTime)
            {
                changeBubbleSpriteIbBonusTime(ref bubbleClone);
            }
        }

    }

    //Computes the next time for the main loop
    float calculateSecondsToWait()
    {
        float secondsToWait;

        //harder levels, more frequent bubbles appearance
        if (gameLevel != 5 && gameLevel != 6)
        {
            // Whole seconds from bounds plus a fraction in [0, 1); on level 1 this gives 0 to just
            // under 3 seconds.
            secondsToWait = rand.Next(bounds[3], bounds[4]) + (float)rand.NextDouble();
        }
        else
        {
            // Levels 5 and 6 wait between 0 and 1.5 seconds.
            secondsToWait = 1.5f * (float)rand.NextDouble();
        }

        // The factors stack: level 10 uses 0.75 and level 11 uses 0.75 times 0.87 = 0.6525, so a
        // 0.8-second draw becomes 0.6 or 0.522 seconds.
        if (gameLevel > 9)
        {
            secondsToWait = 0.75f * secondsToWait;
        }

        if (gameLevel > 10)
        {
            secondsToWait = 0.87f * secondsToWait;
        }

        // Keeps the result finite before it reaches WaitForSeconds.
        if (Single.IsPositiveInfinity(secondsToWait))
        {
            secondsToWait = Single.MaxValue;
        }
        else if (Single.IsNegativeInfinity(secondsToWait))
        {
            secondsToWait = Single.MinValue;
        }

        return secondsToWait;
    }

    public void OnRetryButtonClick()
    {
        // Time.timeScale persists across scene loads, so a paused game must be unpaused before the
        // new scene starts.
        if (Time.timeScale == 0)
        {
            Time.timeScale = 1;
        }

        SceneManager.LoadScene("GameScene");
    }

    public void OnMainMenuButtonClick()
    {
        if (Time.timeScale == 0)
        {
            Time.timeScale = 1;
        }

        SceneManager.LoadScene("MainMenuScene");
    }

    //Resume button
    public void ResumeButtonClick()
    {
        // Undoes the Escape pause in Update: touch handling resumes and scaled timers run again.
        isPauseOn = false;

        pausePanel.SetActive(false);
        Time.timeScale = 1;

    }

    //Creates bomb object
    void checkAndCreateAim(Vector2 touchPosition)
    {
        // Each bomb yields one aim. The flag is cleared at the end, which also turns the bomb icon
        // off on the next Update.
        if (!doesPlayerHaveBomb) return;

        GameObject aimClone = Instantiate(aim);

        // The aim carries its own blowRadius, so the blast size on release comes from the aim, not
        // from any later value of this field.
        aimClone.GetComponent<AimController>().blowRadius = blowRadius;

        aimClone.transform.localScale = new Vector3(blowRadius, blowRadius, 0);

        // Uses this object's screen depth, so the touch is projected onto the same plane as the
        // background.
        float z = Camera.main.WorldToScreenPoint(this.gameObject.transform.position).z;
        Vector3 aimposition = Camera.main.ScreenToWorldPoint(new Vector3(touchPosition.x, touchPosition.y, z));
        // Sets the aim at z = -1, apart from the bubbles, which spawn at z = 0.
        aimposition.z = -1;

        aimClone.transform.position = aimposition;

        doesPlayerHaveBomb = false;
    }

    //Touch handler
    void treatTouch()
    {
        if (!isPauseOn && !isGameOver)
        {
            // Only the first touch is handled; other fingers are ignored.
            if (Input.touchCount > 0)
            {
                Vector2 touchPosition = Input.GetTouch(0).position;
                // A raycast with a zero direction hits only colliders that contain the touched
                // point.
                RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(touchPosition), Vector2.zero);
                TouchPhase touchPhase = Input.GetTouch(0).phase;

                // New interactions start only on TouchPhase.Began and only when nothing is held,
                // so a drag blocks taps until release.
                if (hit.collider != null && toDrag == null && touchPhase == TouchPhase.Began)
                {
                    if (hit.collider.CompareTag("Bubble") || hit.collider.CompareTag("BombBubble")
                        || hit.collider.CompareTag("SlowBubble") || hit.collider.CompareTag("Aim"))
                    {
                        toDrag = hit.collider.gameObject;

                        if (!hit.collider.CompareTag("Aim"))
                        {
                            // The aim has no SimpleBubbleController, so only bubbles get the
                            // dragging flag.
                            toDrag.GetComponent<SimpleBubbleController>().dragging = true;
                        }
                    }
                    else if (hit.collider.CompareTag("BombTag") || hit.collider.CompareTag("FrozenBubble"))
                    {
                        // Tapping a bomb or frozen bubble places an aim only if the player holds a
                        // bomb.
                        checkAndCreateAim(touchPosition);
                    }
                    else if (hit.collider.CompareTag("SlowIcon") && doesPlayerHaveSlow)
                    {
                        // Starts the slow period; checkThenSlowBubbles ends it secondsForSlow
                        // seconds later and fades the sprite back.
                        secondsForSlow = secondsForNextSlow;
                        startSlowTime = Time.timeSinceLevelLoad;
                        needToSlowBubble = true;
                        doesPlayerHaveSlow = false;

                        // Fades this object's sprite alpha from 255 down to 150 in 106 steps,
                        // taking at least 1.06 seconds.
                        StartCoroutine(fadeSpriteOut(150, 255, 0.01f));

                    }
                    else if (hit.collider.CompareTag("DiamondBubble"))
                    {
                        // The diamond is created from the bubble's radius and position before the
                        // bubble is hidden.
                        createDiamond(hit.collider.gameObject);
                        hit.collider.gameObject.SetActive(false);

                    }
                    else if (hit.collider.CompareTag("Diamond"))
                    {
                        // Adds the diamond's value to the score, hides it at zero scale so its
                        // sound can finish, and destroys it after one second.
                        hit.collider.GetComponent<AudioSource>().Play();
                        vacuum.GetComponent<VaccumController>().score += hit.collider.GetComponent<DiamondController>().value;
                        hit.collider.transform.localScale = new Vector3(0, 0, 0);
                        Destroy(hit.collider.gameObject, 1);
                        diamondsAmount++;
                    }

                }

                // On the Began frame the phase is neither Moved nor Ended, so grabbing and the
                // first move happen on different frames.
                if (toDrag != null)
                {
                    if (touchPhase == TouchPhase.Moved)
                    {
                        if (!toDrag.CompareTag("Aim"))
                        {
                            dragBubble(toDrag, ref touchPosition);
                        }
                        else
                        {
                            dragGameObject(toDrag, ref touchPosition);
                        }

                    }
                    else if (touchPhase == TouchPhase.Ended || touchPhase == TouchPhase.Canceled)
                    {
                        // Released bubbles get their spawn speed back. Any other held object can
                        // only be the aim, which detonates here.
                        if (toDrag.CompareTag("Bubble") || toDrag.CompareTag("BombBubble")
                            || toDrag.CompareTag("SlowBubble"))
                        {
                            SimpleBubbleController bubbleParams = toDrag.GetComponent<SimpleBubbleController>();
                            bubbleParams.dragging = false;
                            bubbleParams.speed = bubbleParams.formerSpeed;

                        }
                        else
                        {
                            // This local blowRadius hides the field of the same name.
                            int blowRadius = toDrag.GetComponent<AimController>().blowRadius;
                            createAnimation(ref blast, toDrag.transform.position, blowRadius);
                            // The blast is centred on the touch's release position, with a radius
                            // of the aim's blowRadius in world units.
                            blowFrozenBubbles(Input.GetTouch(0).position, ref blowRadius);
                            // An inactive aim no longer receives touch raycasts.
                            toDrag.SetActive(false);
                        }
                        // Cleared for any held object, so the next Began can grab again.
                        toDrag = null;
                    }
                }
            }
        }
    }

    public static void createAnimation(ref GameObject prefab, Vector3 pos, int baseRadius, int timesToDoubleRadius = 1)
    {
        GameObject o = Instantiate(prefab);

        o.transform.position = pos;
        // Example: baseRadius 3 with the default multiplier 1 gives a scale of 3; with 2 it gives
        // 6.
        int newRadius = timesToDoubleRadius * baseRadius;
        o.transform.localScale = new Vector3(newRadius, newRadius, 0);

    }

    //blow up frozen bubbles withing aim radius
    void blowFrozenBubbles(Vector2 position, ref int blowRadius)
    {
        Vector3 mousePoint = Camera.main.ScreenToWorldPoint(position);

        // Collects every collider within blowRadius world units of the point. Only those tagged
        // FrozenBubble are deactivated; others are left as they are.
        Collider2D[] objects = Physics2D.OverlapCircleAll(mousePoint, blowRadius);

        if (objects.Length > 0)
        {
            foreach (var o in objects)
            {
                GameObject go = o.gameObject;

                if (!go.CompareTag("FrozenBubble")) continue;

                go.SetActive(false);
            }
        }
    }

    //To drag anything
    void dragGameObject(GameObject go, ref Vector2 position)
    {
        // Projects the touch onto the plane at this object's screen depth and moves the object
        // there, so it follows the finger exactly.
        float z = Camera.main.WorldToScreenPoint(this.gameObject.transform.position).z;
        go.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(position.x, position.y, z));
    }

    void dragBubble(GameObject bubble, ref Vector2 position)
    {
        SimpleBubbleController bubbleParams = bubble.GetComponent<SimpleBubbleController>();
        // Speed 0 stops the bubble's own motion while the finger moves it; release restores
        // formerSpeed.
        bubbleParams.speed = 0;

        dragGameObject(bubble, ref position);
    }

    //Create diamond, that pops up from the diamond bubble
    void createDiamond(GameObject go)
    {
        int radius = go.GetComponent<SimpleBubbleController>().radius;

        GameObject diamondClone = Instantiate(diamond);
        diamondClone.transform.position = go.transform.position;

        // Example: a radius-4 bubble gives a 0.8 by 1.0 diamond worth 600 points moving at 60, or
        // worth 1200 inside the bonus window.
        float scaleX = radius / 5f;
        float scaleY = radius / 4f;

        diamondClone.transform.localScale = new Vector3(scaleX, scaleY, 0);

        DiamondController diamondParams = diamondClone.GetComponent<DiamondController>();
        diamondParams.value = radius * 150;
        diamondParams.speed = radius * 15;
        diamondParams.formerSpeed = radius * 15;
        diamondParams.diamondBubbleRadius = radius; //Saves former radius to have ability to create another bubble


        // The doubling uses the same window test as createBubble.
        float time = Time.timeSinceLevelLoad;
        if (time > bestScoreBonusStartTime && time < getSecondsForBestScoreBonus() + bestScoreBonusStartTime)
        {
            diamondParams.value *= 2;
        }

    }

    //To fade sprite in or out
    void fadeSpriteHelper(ref SpriteRenderer rend, int i)
    {
        // Maps 0 to 255 onto alpha 0 to 1 (150 gives about 0.59) and keeps the colour channels.
        float alpha = i / 255f;
        rend.color = new Color(rend.color.r, rend.color.g, rend.color.b, alpha);
    }


    IEnumerator fadeSpriteIn(int alphaLowerBound, int alphaUpperBound, float secsToWait)
    {
        SpriteRenderer rend = GetComponent<SpriteRenderer>();
        // Inclusive at both ends, so 150 to 255 is 106 steps, each lasting at least secsToWait and
        // at least one frame.
        for (int i = alphaLowerBound; i <= alphaUpperBound; i++)
        {
            fadeSpriteHelper(ref rend, i);
            yield return new WaitForSeconds(secsToWait);
        }
    }

    IEnumerator fadeSpriteOut(int alphaLowerBound, int alphaUpperBound, float secsToWait)
    {
        SpriteRenderer rend = GetComponent<SpriteRenderer>();
        // Runs the same steps as fadeSpriteIn in reverse, ending at alphaLowerBound.
        for (int i = alphaUpperBound; i >= alphaLowerBound; i--)
        {
            fadeSpriteHelper(ref rend, i);
            yield return new WaitForSeconds(secsToWait);
        }

    }

    //Main procedure to slow down all spawned bubbles
    void checkThenSlowBubbles()
    {
        if (!needToSlowBubble) return;

        // Cleared on every frame of the slow period, so no slow bubble spawns during it.
        canCreateAnotherSlowBubble = false;

        // The slow ends once more than secondsForSlow seconds of scaled time have passed since
        // startSlowTime; time spent paused does not count.
        if (Time.timeSinceLevelLoad <= startSlowTime + secondsForSlow) return;

        canCreateAnotherSlowBubble = true;
        needToSlowBubble = false;

        // Restores the sprite alpha from 150 back to 255.
        StartCoroutine(fadeSpriteIn(150, 255, 0.01f));
    }

    //Seconds for the best scores items(green dot equvalent)
    public int getSecondsForBestScoreBonus()
    {
        // Level 10 gets 30 seconds, levels 8, 9 and 11 get 20, levels 6 and 7 get 15, and levels 1
        // to 5 get 10.
        if (gameLevel == 10) return 30;
        if (gameLevel > 7) return 20;
        if (gameLevel > 5) return 15;

        return 10;
    }

    void changeBubbleSpriteIbBonusTime(ref GameObject bubbleClone)
    {
        // Convert.ToInt32 rounds to nearest, so 1 and 5 get half the chance of the inner colours.
        int rndNum = Convert.ToInt32(GenerateRandomNumber(1, 5));
        // The generator returns 1 to 5 inclusive, so every result has a case. Only the sprite
        // changes, not tag, speed or collider.
        switch (rndNum)
        {
            case 1:
                bubbleClone.GetComponent<SpriteRenderer>().sprite = yellowBubbleSprite;
                break;
            case 2:
                bubbleClone.GetComponent<SpriteRenderer>().sprite = redBubbleSprite;
                break;
            case 3:
                bubbleClone.GetComponent<SpriteRenderer>().sprite = greenBubbleSprite;
                break;
            case 4:
                bubbleClone.GetComponent<SpriteRenderer>().sprite = blueBubbleSprite;
                break;
            case 5:
                bubbleClone.GetComponent<SpriteRenderer>().sprite = pinkBubbleSprite;
                break;
        }
    }
}
