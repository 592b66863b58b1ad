/*
 * A trigger strip that ends the game when a frozen bubble reaches it and hides any diamond that
 * falls onto it. It reports game over through the GamePlayController on GameBackground.
 */
using UnityEngine;

public class StatusTableController : MonoBehaviour
{
    GameObject gamePlay;
    // Use this for initialization
    void Start()
    {
        gamePlay = GameObject.Find("GameBackground");
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("FrozenBubble"))
        {
            gamePlay.GetComponent<GamePlayController>().isGameOver = true;
            return;
        }
        if (other.gameObject.CompareTag("Diamond"))
        {
            other.gameObject.SetActive(false);
            return;
        }
    }

}
