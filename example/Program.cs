/*
 * Drives the game from the console. Main has Scenes.Start build the menu, runs two frames so its
 * Start methods and first updates happen, then passes each line of standard input to Run until
 * input ends. Run splits a line on spaces and acts on its first word. The tap, type, frames and
 * load commands advance frames through UnityHost, while stick and release only set input that
 * later frames read. Show prints the active texts, labels and characters, then the saved
 * PlayerPrefs values.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: plays the Unity player's part. Builds the menu, runs its first frames, then reads
/// commands from standard input, one a line (see README.md).
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Start();
        UnityHost.Frames(2);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    public static void Run(string line)
    {
        string[] words = line.Split(' ');
        switch (words[0])
        {
            case "tap":
                // Words after the third are joined back into one argument, so "tap a m x y" gives
                // arg "x y", and a line of exactly three words gives null.
                Tap(words[1], words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null);
                break;
            case "type":
                // The text is cut from the raw line after the first occurrence of the target word
                // plus one space, so inner spaces survive: "type InputField Big Al" sets "Big Al".
                Scenes.Find(words[1]).GetComponent<InputField>().text = line.Substring(line.IndexOf(words[1]) + words[1].Length + 1);
                UnityHost.Frame();
                break;
            case "stick":
                UnityHost.Stick(float.Parse(words[1]), float.Parse(words[2]));
                break;
            case "release":
                UnityHost.Release();
                break;
            case "frames":
                UnityHost.Frames(int.Parse(words[1]));
                break;
            case "show":
                Show();
                break;
            case "load":
                UnityHost.LoadScene(words[1]);
                UnityHost.Frames(2);
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
    }

    /// <summary>A tap on a button: the method is sent to the object, then a frame runs. A grid
    /// element whose lock is showing takes no tap.</summary>
    static void Tap(string target, string method, string arg)
    {
        GameObject o = Scenes.Find(target);
        if (!o)
        {
            Console.WriteLine("no object " + target);
            return;
        }
        object value = arg;
        // A null arg fails this parse and skips the path branch, so SendMessage receives null and
        // falls back to the method's default parameter value.
        if (int.TryParse(arg, out int number))
        {
            value = number;
        }
        else if (arg != null && arg.Contains('/'))
        {
            GameObject element = Scenes.Find(arg);
            GameObject lockCover = Scenes.Find(arg + "/lock");
            // A path argument names a grid element. It is refused when that element is missing, or
            // when its lock child is still active, which LockSkin leaves it until the saved Skin
            // or Hat key for that index is 1.
            if (!element || (lockCover && lockCover.activeSelf))
            {
                Console.WriteLine(arg + " is locked");
                return;
            }
            value = element;
        }
        o.SendMessage(method, value);
        UnityHost.Frame();
    }

    static void Show()
    {
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.enabled && t.text != ""))
        {
            Console.WriteLine("text " + text.name + ": " + text.text);
        }
        foreach (TextMesh text in UnityEngine.Object.FindObjectsOfType<TextMesh>().Where(t => t.text != ""))
        {
            Console.WriteLine("label " + text.name + ": " + text.text);
        }
        foreach (Controll c in UnityEngine.Object.FindObjectsOfType<Controll>())
        {
            // Math.Max prints a negative iAttack as 0.0.
            Console.WriteLine("character " + c.name + " " + c.tag + " at " + c.transform.position + " kills " + c.killCount + " hunter " + Math.Max(0, c.iAttack).ToString("0.0") + " s");
        }
        Console.WriteLine("Gold " + PlayerPrefs.GetInt("Gold") + ", Level " + PlayerPrefs.GetInt("Level") + ", Nickname " + PlayerPrefs.GetString("Nickname") + ", CurSkin " + PlayerPrefs.GetInt("CurSkin") + ", CurHat " + PlayerPrefs.GetInt("CurHat"));
    }
}
