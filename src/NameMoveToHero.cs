/*
 * Keeps a name label on its parent hero and gives that hero a random player name at once. After
 * half a second, a hero that is not a bot gets the nickname saved in PlayerPrefs instead.
 */
using UnityEngine;

public class NameMoveToHero : MonoBehaviour
{
    GameObject hero;

    float timer;

    private void Awake()
    {
        // The label must be a direct child of the hero; the parent is captured here before NickGen
        // renames it.
        hero = transform.parent.gameObject;
        NickGen();
    }

    void Update()
    {
        if (hero)
        {
            transform.position = hero.transform.position;

            timer += Time.deltaTime;
            if (timer > 0.5f)
            {
                SelfNick();
                // Setting the timer to -999 means it would need about 999.5 more seconds to pass
                // 0.5 again, so SelfNick runs once.
                timer = -999;
            }
        }
    }



    void NickGen()
    {
        string Nick = "";

        // The integer Range excludes its upper bound, so the number is always between 1 and 60.
        int HeroNickNumber = UnityEngine.Random.Range(1, 61);

        Nick = "玩家" + HeroNickNumber;


        // Every child must have a TextMesh, because each one gets the same text.
        foreach (Transform child in transform)
        {
            child.GetComponent<TextMesh>().text = Nick;
        }

        hero.name = Nick;
    }

    void SelfNick()
    {
        string Nick = "";

        if (!hero.GetComponent<Controll>().Bot)
        {
            Nick = PlayerPrefs.GetString("Nickname");

            foreach (Transform child in transform)
            {
                child.GetComponent<TextMesh>().text = Nick;
            }

            hero.name = Nick;
        }
    }
}
