/*
 * Runs a round in an arena and does nothing when inMenu is set. Start spawns one character per
 * active Respawn object: the first uses the saved CurSkin and becomes the player the camera
 * follows, and the rest are bots with random skins. Update, on its first run, enables every
 * spawned Controll and sets startPlay. NewItem copies a weapon item to a random Pivot and adds it
 * to the minimap. SetPlayerPlace and GetKill fill result rows by counting the characters still
 * tagged Player or Enemy, and placing the non-bot raises the saved Level.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public bool tutorial;
    public bool inMenu;
    public float playerSpeed;

    public GameObject[] Skins;
    public GameObject[] Hats;
    public GameObject[] WeaponSkins;
    public GameObject[] Effects;

    // Weapon items by Controll's attackType: 0 Knife, 1 Shotgun, 2 Flamegun, 3 Sawchain
    public GameObject[] WeaponItems;
    // Result rows (placePlaneMenu) by place: row 0 is place 1
    public GameObject[] ResultRows;

    public GameObject PlayerCharacter;
    public int tutorStage;

    List<Controll> characters = new List<Controll>();
    bool roundStarted;

    void Start()
    {
        if (inMenu)
        {
            return;
        }

        GameObject[] spawns = GameObject.FindGameObjectsWithTag("Respawn");
        for (int i = 0; i < spawns.Length; i++)
        {
            // An integer Range excludes its maximum, so bots draw 0 to Skins.Length - 1.
            int skin = Random.Range(0, Skins.Length);
            if (i == 0)
            {
                skin = PlayerPrefs.GetInt("CurSkin");
            }

            GameObject character = Instantiate(Skins[skin], spawns[i].transform.position, spawns[i].transform.rotation);
            character.GetComponent<Controll>().Bot = i > 0;
            characters.Add(character.GetComponent<Controll>());

            if (i == 0)
            {
                PlayerCharacter = character;
                Camera.main.GetComponent<CameraMovement>().hero = character;
            }
        }
    }

    void Update()
    {
        // The round begins once the characters' Start has run (Controll disables itself there).
        if (inMenu || roundStarted)
        {
            return;
        }
        roundStarted = true;

        foreach (Controll c in characters)
        {
            c.enabled = true;
            c.startPlay = true;
        }
    }

    public void NewItem(int n)
    {
        GameObject[] pivots = GameObject.FindGameObjectsWithTag("Pivot");
        GameObject pivot = pivots[Random.Range(0, pivots.Length)];

        // The copy is renamed to the prefab's name, dropping the "(Clone)" suffix that Instantiate
        // adds, so it is named "Shotgun" rather than "Shotgun(Clone)".
        GameObject item = Instantiate(WeaponItems[n], pivot.transform.position, WeaponItems[n].transform.rotation);
        item.name = WeaponItems[n].name;

        GameObject.Find("map").GetComponent<miniMap>().CreateOnMap(item);
    }

    int InPlay()
    {
        return GameObject.FindGameObjectsWithTag("Player").Length + GameObject.FindGameObjectsWithTag("Enemy").Length;
    }

    public void SetPlayerPlace(GameObject obj, bool bot)
    {
        // Places count down from the number still in play. If the character being placed still
        // carries its tag, six in play gives place 6 and ResultRows[5].
        int place = InPlay();

        ResultRows[place - 1].GetComponent<placePlaneMenu>().SetPlayerText(place, obj.name, obj.GetComponent<Controll>().killCount, bot);

        if (bot == false)
        {
            // The non-bot raises Level by one whatever place it takes.
            PlayerPrefs.SetInt("Level", PlayerPrefs.GetInt("Level") + 1);
        }
    }

    public void GetKill()
    {
        if (InPlay() == 1)
        {
            GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
            // The survivor is the lone Player-tagged character if there is one, otherwise the
            // first Enemy. It takes place 1 and ResultRows[0].
            GameObject last = players.Length == 1 ? players[0] : GameObject.FindGameObjectsWithTag("Enemy")[0];
            SetPlayerPlace(last, last.GetComponent<Controll>().Bot);
        }
    }
}
