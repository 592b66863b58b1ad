/*
 * Lets the player drag one bubble at a time with the first touch, and snaps the bubble back to
 * where the drag began when the touch ends. Update polls the touch each frame. treatTouch picks a
 * tagged bubble on TouchPhase.Began, moves it on Moved through dragBubble and dragGameObject, and
 * restores it on Ended or Canceled. toDrag and firstPosition carry the drag from one frame to the
 * next, and isPauseOn, set by other code, stops all of it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ScenesBackgroundController : MonoBehaviour
{
    public bool isPauseOn;

    private GameObject toDrag;
    private Vector3 firstPosition; 


    private void Update()
    {
        treatTouch();
    }

    private void treatTouch()
    {
        if (!isPauseOn && Input.touchCount > 0)
        {
            Vector2 touchPosition = Input.GetTouch(0).position;
            // A raycast with a zero direction returns the collider that lies under the touched
            // world point, if there is one.
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(touchPosition), Vector2.zero);
            var phase = Input.GetTouch(0).phase;

            // A drag starts only when nothing is held, so a second Began cannot swap bubbles in
            // the middle of a drag.
            if (hit.collider != null && toDrag == null && phase == TouchPhase.Began) {
                if (hit.collider.CompareTag("Bubble") || hit.collider.CompareTag("DiamondBubble") || hit.collider.CompareTag("BombBubble") || hit.collider.CompareTag("SlowBubble"))
                {
                    toDrag = hit.collider.gameObject;
                    firstPosition = new Vector3(toDrag.transform.position.x, toDrag.transform.position.y, 0);
                }
            }
            if (toDrag != null && phase == TouchPhase.Moved)
            {
                dragBubble(toDrag, ref touchPosition);
                return;
            }
            if (toDrag != null && (phase == TouchPhase.Ended || phase == TouchPhase.Canceled))
            {
                // The held bubble goes back to its start position, and because firstPosition has z
                // set to 0 it lands on the z = 0 plane.
                toDrag.transform.position = firstPosition;
                toDrag = null;
            }
        }
    }

    void dragGameObject(GameObject go, ref Vector2 position) 
    {
        // The depth is the screen-space z of this controller's own object, so the dragged object
        // is placed under the finger at that same distance from the camera.
        float objectDepth = Camera.main.WorldToScreenPoint(transform.position).z;
        go.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(position.x, position.y, objectDepth));
    }

    void dragBubble(GameObject bubble, ref Vector2 position) 
    {
        dragGameObject(bubble, ref position);
    }
}
