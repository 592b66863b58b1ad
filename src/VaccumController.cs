/*
 * Scores the bubbles the player drops into the vacuum and passes special bubbles' effects to the
 * GamePlayController on GameBackground. Start reads the stored best score. Update raises the
 * new-best flag once the running score passes that score, and doubles the multiplier while the
 * bonus window is open. OnTriggerEnter2D sends plain, bomb and slow bubbles through
 * OnBubbleVacuumCollision. That method absorbs a bubble only if it is being dragged and reports
 * whether it did, so the bomb and slow effects apply only to absorbed bubbles.
 */
using UnityEngine;

public class VaccumController : MonoBehaviour
{
    private int lastBestScore;
    private int bubblesCounter;
    private bool isNewBest;
    private int bonusParameter;
    public float score;
    public AudioSource simpleBubbleSound;
    public AudioSource specialBubbleSound;
    public GameObject absorbation;

    private GameObject gamePlay;
    // Use this for initialization
    void Start()
    {
        bonusParameter = 1;
        isNewBest = false;
        // A missing key means there is no best score yet, so any positive score counts as a new
        // best.
        if (PlayerPrefs.HasKey("bestScores[0]")) {
            lastBestScore = PlayerPrefs.GetInt("bestScores[0]");
        } else {
            lastBestScore = 0;
        }
        gamePlay = GameObject.Find("GameBackground");
        bubblesCounter = 0;
        score = 0;
    }

    // Update is called once per frame
    void Update()
    {
        GamePlayController gamePlayController = gamePlay.GetComponent<GamePlayController>();
        // treat double score bonus after new best score
        if (!isNewBest && lastBestScore < score) 
        {
            isNewBest = true;
            gamePlayController.isNewBestScore = true;
        }
        // Both ends of the window are exclusive. With a start of 30 and a 10 second window,
        // doubling holds only while timeSinceLevelLoad is strictly between 30 and 40.
        if (Time.timeSinceLevelLoad > gamePlayController.bestScoreBonusStartTime && Time.timeSinceLevelLoad < gamePlayController.getSecondsForBestScoreBonus() + gamePlayController.bestScoreBonusStartTime) 
        {
            bonusParameter = 2;
        } else {
            bonusParameter = 1;
        }
    }
    
    bool OnBubbleVacuumCollision(Collider2D other) 
    {
        SimpleBubbleController simpleBubbleController = other.GetComponent<SimpleBubbleController>();
        // Bubbles that merely float into the vacuum are left alone; only a dragged bubble is
        // scored.
        if (simpleBubbleController.dragging) {
            if (other.CompareTag("Bubble"))
            {
                simpleBubbleSound.Play();
            }
            else
            {
                specialBubbleSound.Play();
            }
            bubblesCounter++;
            // Example: a multiplier of 2, a formerSpeed of 3 and a radius of 4 add 24 points.
            score += bonusParameter * simpleBubbleController.formerSpeed * simpleBubbleController.radius;
            GamePlayController.createAnimation(ref absorbation, other.transform.position, other.GetComponent<SimpleBubbleController>().radius, 1);
            other.gameObject.SetActive(false);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Tags other than Bubble, BombBubble and SlowBubble, such as DiamondBubble, fall through with
    /// no effect.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Bubble"))
        {
            OnBubbleVacuumCollision(other);
            return;
        }

        GamePlayController gamePlayController = gamePlay.GetComponent<GamePlayController>();
        if (other.CompareTag("BombBubble"))
        {
            bool didCollideWithSBubble = OnBubbleVacuumCollision(other);
            if (didCollideWithSBubble) {
                gamePlayController.doesPlayerHaveBomb = true;
                // Example: a bubble radius of 3 gives a blow radius of 6.
                gamePlayController.blowRadius = 2 * other.GetComponent<SimpleBubbleController>().radius;
            }
            return;
        }
        if (other.gameObject.CompareTag("SlowBubble"))
        {
            bool didCollideWithSBubble = OnBubbleVacuumCollision(other);
            if (didCollideWithSBubble) {
                gamePlayController.doesPlayerHaveSlow = true;
                gamePlayController.canCreateAnotherSlowBubble = false;
                // Example: a bubble radius of 2 gives 8 seconds.
                gamePlayController.secondsForNextSlow = other.GetComponent<SimpleBubbleController>().radius * 4;
            }
            return;
        }
    }
}
