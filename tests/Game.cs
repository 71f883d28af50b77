using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game anew, as the example does: clean PlayerPrefs, a seeded Random, the
/// menu built by the example's Scenes and its first frames run. Input goes through Program.Run.
/// </summary>
public abstract class Game
{
    protected Game()
    {
        UnityHost.Reset();
        PlayerPrefs.DeleteAll();
        Random.InitState(7);
        UnityPurchasing.paid = false;
        IAP.InAppManager.m_StoreController = null;
        Application.systemLanguage = SystemLanguage.ChineseSimplified;
        Application.platform = RuntimePlatform.Android;
        Scenes.Start();
        UnityHost.Frames(2);
    }

    protected static void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            Program.Run(line);
        }
    }

    protected static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;

    protected static GameManager Manager => GameObject.Find("GameManager").GetComponent<GameManager>();

    protected static Controll Player => Manager.PlayerCharacter.GetComponent<Controll>();

    protected static Controll[] Bots => Object.FindObjectsOfType<Controll>().Where(c => c.Bot).ToArray();

    /// <summary>Starts a round (the tutorial on a first play) and lets it begin.</summary>
    protected static void Play()
    {
        Run("tap MenuManager ButtonPlay", "frames 2");
    }

    /// <summary>Bots stand still (speed 0) but still think, slide, take pushes and hits; then
    /// 30 frames run, so that the first stuns are over.</summary>
    protected static void FreezeBots()
    {
        foreach (Controll bot in Bots)
        {
            bot.speed = 0;
        }
        Run("frames 30");
    }

    /// <summary>Puts the object beside the character and runs the frames.</summary>
    protected static void Touch(GameObject o, Component character, float distance = 0, int frames = 1)
    {
        o.transform.position = character.transform.position + new Vector3(distance, 0, 0);
        UnityHost.Frames(frames);
    }

    protected static GameObject Item(string name) => GameObject.FindGameObjectsWithTag("Item").First(i => i.name == name);

    protected static string[] Children(Transform parent) => parent.Cast<Transform>().Select(t => t.name).ToArray();
}
