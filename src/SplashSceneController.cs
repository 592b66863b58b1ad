/*
 * Waits half a second after the splash scene starts, then loads the main menu scene in its place.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class SplashSceneController : MonoBehaviour
{
    IEnumerator wait()
    {
        yield return new WaitForSeconds(0.5f);
        SceneManager.LoadScene("MainMenuScene");

    }

    void Start()
    {
        StartCoroutine(wait());

    }

}
