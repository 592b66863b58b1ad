/*
 * Moves a bubble straight up each frame. When it meets a wall or a frozen bubble while it is not
 * being dragged, it replaces itself with a frozen copy, then fades and hides itself. formerSpeed
 * is the base speed, and speed is worked out from it again in every Update, cut to a fifth while
 * the GamePlayController on GameBackground asks for slow mode. The trigger handler spawns the
 * frozen copy and starts two coroutines: one steps the sprite alpha down, and the other
 * deactivates the object after one second. needToDestroyGO makes the freeze happen at most once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SimpleBubbleController : MonoBehaviour
{
    public float speed;
    public float formerSpeed;
    public int radius;
    public bool dragging;
    public GameObject frozenBubble;

    private GameObject game;
    private bool needToDestroyGO;

    void Start()
    {
        needToDestroyGO = false; 
        game = GameObject.Find("GameBackground");
    }

    void Update()
    {
        // for bonus slow mode
        if (game != null && game.GetComponent<GamePlayController>().needToSlowBubble) {
            // Example: a formerSpeed of 10 gives a speed of 2 in slow mode.
            speed = formerSpeed / 5;
        } else {
            speed = formerSpeed;
        }
        transform.position += Vector3.up * Time.deltaTime * speed;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (!needToDestroyGO && !dragging)
        {
            if (other.CompareTag("FrozenBubble") || other.CompareTag("Wall"))
            {
                needToDestroyGO = true;
                // Setting formerSpeed to zero stops the climb, because the next Update sets speed
                // from it.
                formerSpeed = 0;
                GameObject frozenBubbleClone = Instantiate(frozenBubble);
                frozenBubbleClone.GetComponent<Transform>().localPosition = transform.position;
                Vector3 actualScale = transform.localScale;
                // The copy gets a z scale of 0, while its x and y scale match the live bubble.
                frozenBubbleClone.GetComponent<Transform>().localScale = new Vector3(actualScale.x, actualScale.y, 0);
                frozenBubbleClone.GetComponent<FrozenBubbleController>().frozenBubbleRadius = radius;
                StartCoroutine(waitThenDestroy());
                StartCoroutine(fadeSpriteOut(0, 255, 0));
            }
        }
    }

    void fadeSpriteHelper(ref SpriteRenderer rend, int i)
    {
        // Maps 0..255 onto Unity's 0..1 alpha, so 128 gives about 0.5.
        float alpha = i / 255f;
        rend.color = new Color(rend.color.r, rend.color.g, rend.color.b, alpha);
    }


    IEnumerator fadeSpriteOut(int alphaLowerBound, int alphaUpperBound, float secsToWait)
    {
        SpriteRenderer rend = GetComponent<SpriteRenderer>();
        // The steps go 255, 251, and so on down to 3, which makes 64 steps, and the last alpha is
        // 3/255. With secsToWait at 0, each step waits one frame.
        for (int i = alphaUpperBound; i >= alphaLowerBound; i -= 4)
        {
            fadeSpriteHelper(ref rend, i);
            yield return new WaitForSeconds(secsToWait);

        }
    }

    IEnumerator waitThenDestroy()
    {
        yield return new WaitForSeconds(1f);
        gameObject.SetActive(false);
    }
}
