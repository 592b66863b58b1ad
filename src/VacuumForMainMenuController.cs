/*
 * Drives the main menu: first-run setup of the stored records, a dialog for exiting with Escape,
 * and a vacuum that loads a scene for whichever menu bubble is dropped into it. Start seeds the
 * PlayerPrefs keys once and hides the exit panel. Update hides the first-run hint once isFirstTime
 * reads 0, and counts Escape presses while pausing the bubble drag in ScenesBackgroundController.
 * The exit dialog's buttons either quit, or undo the pause and reset the count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class VacuumForMainMenuController : MonoBehaviour
{
    public GameObject arrowsDown;
    public Text explenation;

    public GameObject absorbation;
    public AudioSource simpleBubbleSound;

    private int timesEscapeClicked;
    private GameObject exitPanel;
    private GameObject scenesBackground;

    // Use this for initialization
    void Start()
    {
        // The isFirstTime key shows that the five best-score slots and the diamond record already
        // exist, so they are set to zero only on the first launch.
        if (!PlayerPrefs.HasKey("isFirstTime"))
        {
            PlayerPrefs.SetInt("isFirstTime", 1);
            PlayerPrefs.SetInt("bestDiamondsAmount", 0);
            PlayerPrefs.SetInt("bestScores[0]", 0);
            PlayerPrefs.SetInt("bestScores[1]", 0);
            PlayerPrefs.SetInt("bestScores[2]", 0);
            PlayerPrefs.SetInt("bestScores[3]", 0);
            PlayerPrefs.SetInt("bestScores[4]", 0);
        }
        arrowsDown.SetActive(true);
        timesEscapeClicked = 0;
        // Both objects are found before the panel is hidden, because Find returns only active
        // objects.
        exitPanel = GameObject.Find("ExitPanel");
        scenesBackground = GameObject.Find("ScenesBackground");
        exitPanel.SetActive(false);
    }

    void Update()
    {
        if (PlayerPrefs.GetInt("isFirstTime") == 0)
        {
            arrowsDown.SetActive(false);
            explenation.text = string.Empty;
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            scenesBackground.GetComponent<ScenesBackgroundController>().isPauseOn = true;
            timesEscapeClicked++;
            // The first press opens the exit panel, and a second press without choosing No in
            // between quits.
            if (timesEscapeClicked == 2)
            {
                Application.Quit();
            }
            if (timesEscapeClicked == 1)
            {
                exitPanel.SetActive(true);
            }
            return;
        }
    }

    IEnumerator waitBeforeScenesSwitching(Collider2D other)
    {
        GamePlayController.createAnimation(ref absorbation, other.transform.position, (int)other.transform.localScale.x, 1);
        simpleBubbleSound.Play();
        other.gameObject.SetActive(false);
        // The 0.7 second wait lets the absorb animation and sound play before the scene changes.
        // Bubbles with names other than the three listed only vanish.
        yield return new WaitForSeconds(0.7f);
        if (other.name.Equals("PlayBubble"))
        {
            SceneManager.LoadScene("GameScene");
        }
        if (other.name.Equals("RecordsBubble"))
        {
            SceneManager.LoadScene("RecordsScene");
        }
        if (other.name.Equals("HelpBubble"))
        {
            SceneManager.LoadScene("HelpScene");
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        StartCoroutine(waitBeforeScenesSwitching(other));
    }

    public void OnExitYesButtonClick()
    {
        Application.Quit();
    }

    public void OnExitNoButtonClick()
    {
        scenesBackground.GetComponent<ScenesBackgroundController>().isPauseOn = false;
        timesEscapeClicked = 0;
        exitPanel.SetActive(false);
    }

}
