/*
 * On start, a coroutine fades the sprite in from fully transparent by raising its alpha in steps
 * of 4 out of 255.
 */
using UnityEngine;
using System.Collections;

public class FrozenBubbleController : MonoBehaviour {
    public int frozenBubbleRadius;
	// Use this for initialization
	void Start () {
        StartCoroutine(fadeSpriteIn(0, 255, 0));
	}

    private void fadeSpriteHelper(ref SpriteRenderer rend, int i)
    {
        float alpha = i / 255.0f;
        rend.color = new Color(rend.color.r, rend.color.g, rend.color.b, alpha);
    }

    IEnumerator fadeSpriteIn(int alphaLowerBound, int alphaUpperBound, float secsToWait)
    {
        SpriteRenderer rend = GetComponent<SpriteRenderer>();
        // i runs 0, 4, …, 252, so the last alpha set is 252/255.
        for (int i = alphaLowerBound; i <= alphaUpperBound; i += 4)
        {
            fadeSpriteHelper(ref rend, i);
            // With 0 seconds, each step waits about a frame, so the fade spans roughly 64 frames.
            yield return new WaitForSeconds(secsToWait);
        }
    }
}
