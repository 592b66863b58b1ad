/*
 * Runs a six-page help screen on which the player turns pages by dropping bubbles into this
 * vacuum. textNum holds the current page, from 1 to 6, and Update redraws that page every frame.
 * configureHelpPage sets the font and text and hides the play and special bubbles, and then the
 * page's own bubble is switched back on. OnTriggerEnter2D starts waitBeforeAct, which absorbs the
 * bubble and waits 0.7 seconds. It then moves textNum according to the navigation bubble's name,
 * or loads the game for the play bubble, and finally shows or hides the previous and next bubbles
 * for the new page.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class VacuumForHelpController : MonoBehaviour
{
    public int textNum;
    /// <summary>
    /// The page bodies, chosen in Update by textNum values 1 to 6.
    /// </summary>
    private static string text1 = "In this game bubbles keeps emerge from the floor towards the upper wall of icicles.\nIf a bubble hits the wall or other frozen bubble it freezes.\nGame is over when the frozen bubbles touch the floor.\nYour goal is to acieve the highest score possible by draging the bubbles into the vacuumlocated at the bottom middle of the screen.\nThe more the bubble is bigger and faster the more points you get from collecting it.\n";
    private static string text2 = "The game level arrises by time as the score increases, starting from 1 to 11.\nWhen achieving a new best score, a bonus mode will start and each bubble or diamond will be worth double the score.This mode will last longer in higher levels.As the level arrises you unlock larger bubbles and more kinds of special bubbles to collect.\nThese special bubbles can help you survive in the game to increase your score and will be detailed in the next pages.";
    private static string text3 = "At level 3 Bomb Bubble gets unlocked.\nWhen you collect a Bomb Bubble you will be able to see that the fire icon on the floor is now on.\nNow if you touch this icon or a frozen bubble, an aim, in a size cosistent with the Fire Bubble collected, will appear at the touched place\n.Dragging the aim to another place on screen will blow all the frozen bubbles in the aim region.\nYou can collect the next Fire Bubble only if the aim was allready created and thus the fire icon is off.";
    private static string text4 = "At level 5 Diamond Bubble gets unlocked.\nTouching this bubble will blow it and drop the diamond.\nIf you touch the diamond to catch it before it falls down you get points according to its size.\nBigger Diamonds worth more points and falls down faster than little ones.";
    private static string text5 = "At level 7 Slow Bubble gets unlocked.\nWhen you collect this bubble the purple spiral slow icon on the floor gets on.\nNow, Touching this icon will slow all bubbles and diamonds speed for a number of seconds consistent with the size of the Slow Bubble was collected.\nAfter the slow icon was cllicked it gets off untill you collect the next Slow Bubble.";
    private static string text6 = "Now you are ready to start!";

    private GameObject nextBubble;
    private GameObject prevBubble;
    /// <summary>
    /// The start positions of the navigation bubbles, used to put a bubble back after it has been
    /// dragged away and absorbed.
    /// </summary>
    private Vector3 nextBubblePos;
    private Vector3 prevBubblePos;
    public Text bodyText;

    public GameObject absorbation;
    public GameObject bombBubble;
    public GameObject diamondBubble;
    public GameObject slowBubble;

    public AudioSource simpleBubbleSound;
    public AudioSource specialBubbleSound;

    public GameObject playBubble;

    private void inactivateSpecialBubbles()
    {
        bombBubble.SetActive(false);
        diamondBubble.SetActive(false);
        slowBubble.SetActive(false);
    }

    // Use this for initialization
    void Start()
    {
        // Find sees only active objects, so both bubbles are looked up before PrevBubble is hidden
        // for page 1.
        textNum = 1;
        nextBubble = GameObject.Find("NextBubble");
        nextBubblePos = nextBubble.transform.position;
        prevBubble = GameObject.Find("PrevBubble");
        prevBubblePos = prevBubble.transform.position;
        prevBubble.SetActive(false);
    }

    private void configureHelpPage(int fontSize, ref string pageText) {
        bodyText.fontSize = fontSize;
        playBubble.SetActive(false);
        // All three special bubbles are hidden each frame before the branch in Update re-enables
        // one, so only the current page's bubble stays visible. A special bubble absorbed on its
        // page is switched on again in the next frame.
        inactivateSpecialBubbles();
        bodyText.text = pageText;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SceneManager.LoadScene("MainMenuScene");
        }
        // Values outside 1 to 6 match no branch, so the previous page's text stays on screen.
        if (textNum == 1) {
            configureHelpPage(13, ref text1);
        }
        else if (textNum == 2) {
            configureHelpPage(13, ref text2);
        }
        else if (textNum == 3) {
            configureHelpPage(12, ref text3);
            bombBubble.SetActive(true);
        }
        else if (textNum == 4) {
            configureHelpPage(13, ref text4);
            diamondBubble.SetActive(true);
        }
        else if (textNum == 5) {
            configureHelpPage(13, ref text5);
            slowBubble.SetActive(true);
        }
        else if (textNum == 6) {
            configureHelpPage(13, ref text6);
            playBubble.SetActive(true);
        }
    }

    IEnumerator waitBeforeAct(Collider2D other)
    {
        // The size of the absorb animation is localScale.x truncated to an int, so a scale of 1.8
        // gives 1.
        GamePlayController.createAnimation(ref absorbation, other.transform.position, (int)other.transform.localScale.x, 1);
        if (other.CompareTag("Bubble"))
        {
            simpleBubbleSound.Play();
        }
        else
        {
            specialBubbleSound.Play();
        }
        // The bubble is hidden at once. Navigation bubbles return at their saved start positions
        // through the SetActive calls at the end.
        other.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.7f);
        // Names are matched exactly, so any other bubble, such as a special one, changes no page.
        if (other.name.Equals("PrevBubble"))
        {
            textNum--;
            prevBubble.transform.position = prevBubblePos;
        }
        if (other.name.Equals("NextBubble"))
        {
            textNum++;
            nextBubble.transform.position = nextBubblePos;
        }
        if (other.name.Equals("PlayBubble"))
        {
            SceneManager.LoadScene("GameScene");
        }
        // Page 1 has no previous page and page 6 has no next page, so those bubbles stay hidden on
        // those pages.
        if (textNum != 1)
        {
            prevBubble.SetActive(true);
        }
        else
        {
            prevBubble.SetActive(false);
        }
        if (textNum != 6)
        {
            nextBubble.SetActive(true);
        }
        else
        {
            nextBubble.SetActive(false);
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Each entry starts its own coroutine, so two bubbles that enter close together each act
        // after their own 0.7 second wait.
        StartCoroutine(waitBeforeAct(other));
    }
}
