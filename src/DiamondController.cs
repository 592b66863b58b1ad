/*
 * Moves the object straight down every frame, slowing to a fifth of its normal speed while the
 * GamePlayController on GameBackground sets needToSlowBubble.
 */
using UnityEngine;

public class DiamondController : MonoBehaviour {
    public float speed;
    public float formerSpeed;
    public int diamondBubbleRadius;
	public int value;
    private GamePlayController gameCtrl;

	// Use this for initialization
    void Start()
    {
        gameCtrl = GameObject.Find("GameBackground").GetComponent<GamePlayController>();
	}
	
	// Update is called once per frame
    void Update()
    {
        if (gameCtrl.needToSlowBubble)
        {
            // For example, a formerSpeed of 10 gives 2.
            speed = formerSpeed / 5;
        }
        else
        {
            speed = formerSpeed;
        }
		// Scaling by deltaTime makes speed units per second.
		transform.position = transform.position + Vector3.down * Time.deltaTime * speed;
	}
}
