using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is one world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from fresh records and loads the example's own scenes.
public abstract class GameTest
{
    protected GameTest()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
        PlayerPrefs.DeleteAll();
    }

    protected static GameObject Find(string name) => GameObject.Find(name);
    protected static string TextOf(string name) => Find(name).GetComponent<Text>().text;
    protected static string Scene => SceneManager.GetActiveScene().name;
    protected static GamePlayController Game => Find("GameBackground").GetComponent<GamePlayController>();
    protected static VaccumController Vacuum => Find("Vacuum").GetComponent<VaccumController>();
    protected static Vector3 At(string name) => Find(name).transform.position;

    // A game after the main menu has seeded the records, as a player reaches it.
    protected static void StartGame()
    {
        Host.Start("MainMenuScene");
        SceneManager.LoadScene("GameScene");
        Host.Frame();
        Host.Frame();
    }

    // Places a bubble of the scene's prefab as createBubble does, just in front of the others.
    protected static GameObject Place(GameObject prefab, int radius, float x, float y, float speed = 10)
    {
        GameObject bubble = UnityEngine.Object.Instantiate(prefab);
        bubble.transform.position = new Vector3(x, y, -0.5f);
        bubble.transform.localScale = new Vector3(radius, radius, 0);
        SimpleBubbleController bubbleParams = bubble.GetComponent<SimpleBubbleController>();
        bubbleParams.speed = bubbleParams.formerSpeed = speed;
        bubbleParams.radius = radius;
        bubble.AddComponent<CircleCollider2D>().radius = radius == 1 ? 2.5f : 1.55f;
        return bubble;
    }

    protected static GameObject PlaceFrozen(float x, float y)
    {
        GameObject frozen = UnityEngine.Object.Instantiate(Game.bubble.GetComponent<SimpleBubbleController>().frozenBubble);
        frozen.transform.position = new Vector3(x, y, -0.5f);
        return frozen;
    }

    // Ends the game with this score: a frozen bubble on the table, then the current spawn wait.
    protected static void EndGame(float score)
    {
        Vacuum.score = score;
        PlaceFrozen(0, -5.5f);
        Host.Wait(3.1f);
    }

    protected static void StoreBestScores(params int[] scores)
    {
        for (int i = 0; i < 5; i++)
        {
            PlayerPrefs.SetInt("bestScores[" + i + "]", scores[i]);
        }
    }

    protected static int[] StoredBestScores()
    {
        return Enumerable.Range(0, 5).Select(i => PlayerPrefs.GetInt("bestScores[" + i + "]")).ToArray();
    }

    protected static GameObject Newest(string name)
    {
        return Engine.sceneObjects.Last(o => o.name == name);
    }

    // What the game printed, such as the sounds it played, while it ran the action.
    protected static string Printed(Action action)
    {
        TextWriter console = Console.Out;
        var printed = new StringWriter();
        Console.SetOut(printed);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return printed.ToString();
    }
}
