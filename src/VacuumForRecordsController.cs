/*
 * Shows the stored records and lets the player start a game by dropping the play bubble into the
 * vacuum. Start reads the five best-score keys seeded by the main menu, prints each non-zero score
 * into its text field and shows the best diamond count. Escape returns to the main menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class VacuumForRecordsController : MonoBehaviour
{
    public Text score1;
    public Text score2;
    public Text score3;
    public Text score4;
    public Text score5;
    public Text diamondScoreText;
    public GameObject absorbation;
    public AudioSource simpleBubbleSound;

    private int[] bestScores;

    // Use this for initialization
    void Start()
    {
        bestScores = new int[]{ PlayerPrefs.GetInt("bestScores[0]"), PlayerPrefs.GetInt("bestScores[1]"),
        PlayerPrefs.GetInt("bestScores[2]"), PlayerPrefs.GetInt("bestScores[3]"),
         PlayerPrefs.GetInt("bestScores[4]")};
        printScore(ref score1, bestScores[0]);
        printScore(ref score2, bestScores[1]);
        printScore(ref score3, bestScores[2]);
        printScore(ref score4, bestScores[3]);
        printScore(ref score5, bestScores[4]);
        // The n0 format groups digits with the current culture's separator and shows no decimals,
        // so 12345 appears as 12,345 in English.
        diamondScoreText.text = string.Format("{0:n0}", PlayerPrefs.GetInt("bestDiamondsAmount")) + " x";
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SceneManager.LoadScene("MainMenuScene");
        }
    }

    void printScore(ref Text scoreText, int score) 
    {
        // A zero score leaves the field's preset text unchanged, so empty slots never show a 0.
        if (score == 0) {
            return;
        }
        scoreText.text = string.Format("{0:n0}", score);
    }

    IEnumerator waitBeforeAct(Collider2D other)
    {
        GamePlayController.createAnimation(ref absorbation, other.transform.position, (int)other.transform.localScale.x, 1);
        simpleBubbleSound.Play();
        other.gameObject.SetActive(false);
        // The 0.7 second wait lets the absorb animation and sound play before the scene changes;
        // any other bubble is only hidden.
        yield return new WaitForSeconds(0.7f);
        if (other.name.Equals("PlayBubble"))
        {
            SceneManager.LoadScene("GameScene");
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        StartCoroutine(waitBeforeAct(other));
    }
}
