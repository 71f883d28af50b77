/*
 * Runs the main menu scene: the stage picker, the gold display, the skin and hat shops, the
 * purchase buttons and game start. All progress lives in PlayerPrefs keys such as CurrentStage,
 * Level, Gold, StartGameCount, SkinN and HatN. Start restores and clamps the saved stage, shows
 * it, and removes buttons for purchases already owned; Update fills in store prices once the IAP
 * store controller exists. Screens are switched by moving their roots to the origin or out to x
 * 9999 and moving the camera. Every lookup goes through GameObject.Find by name, and most handlers
 * first call CallAndroidUtil.GetInstance.CallAndroid("chaping").
 */
using UnityEngine;
using UnityEngine.UI;

public class Menu : MonoBehaviour
{
    Vector3 cameraStartPos;

    public int currentStage = 0;
    public Sprite[] Levels;
    public string[] LevelHeader;

    bool priceSet = false;

    void Start()
    {
        if (GameObject.Find("ADS"))
        {
            GameObject.Find("ADS").SendMessage("HideBanner");
        }

        cameraStartPos = Camera.main.transform.position;
        RefreshGold();

        currentStage = PlayerPrefs.GetInt("CurrentStage");

        // Keeps the stage within 1..Levels.Length because ShowLevelMenu indexes Levels with stage
        // minus one. A missing key reads as 0 and becomes 1; only the upper clamp is written back.
        if (currentStage > Levels.Length) { currentStage = Levels.Length; PlayerPrefs.SetInt("CurrentStage", Levels.Length); }
        if (currentStage < 1) { currentStage = 1; }

        ShowLevelMenu(currentStage);

        // A flag of 1 means the pack is already owned, so its buy button is destroyed.
        // CheckUnlocked* later test these buttons for existence before moving them.
        if (PlayerPrefs.GetInt("buyskins") == 1)
        {
            Destroy(GameObject.Find("b_buySkins"));
        }
        if (PlayerPrefs.GetInt("buyhats") == 1)
        {
            Destroy(GameObject.Find("b_buyHats"));
        }
        if (PlayerPrefs.GetInt("noads") == 1)
        {
            Destroy(GameObject.Find("b_noads"));
        }
    }


    void Update()
    {
        // The price texts are written once, on the first frame the store controller is non-null.
        // After that the priceSet flag stops the per-frame Find calls.
        if (!priceSet)
        {
            if (IAP.InAppManager.m_StoreController != null)
            {
                GameObject.Find("t_priceSkins").GetComponent<Text>().text = IAP.InAppManager.m_StoreController.products.WithID("buyallskins").metadata.localizedPriceString;
                GameObject.Find("t_priceHats").GetComponent<Text>().text = IAP.InAppManager.m_StoreController.products.WithID("buyallhats").metadata.localizedPriceString;
                priceSet = true;
            }
        }
    }

    public void ButtonBuySkins()
    {
        CallAndroidUtil.GetInstance.CallAndroid("chaping");
        UnlockAllSkins();
    }

    public void ButtonBuyHats()
    {
        CallAndroidUtil.GetInstance.CallAndroid("chaping");
        UnlockAllHats();
    }

    public void UnlockAllSkins()
    {
        CallAndroidUtil.GetInstance.CallAndroid("chaping");
        GameObject.Find("s_click").GetComponent<AudioSource>().Play();

        GameObject[] skins = GameObject.Find("GameManager").GetComponent<GameManager>().Skins;

        // Starts at 1, so Skin0 is never set here. Every missing key is set to 1, and its lock
        // marker's LockSkin.Start is called again.
        for (int i = 1; i < skins.Length; i++)
        {
            if (PlayerPrefs.GetInt("Skin" + i) == 0)
            {
                PlayerPrefs.SetInt("Skin" + i, 1);
                MetricaSkinUnlock("hero", i, 2);

                // Matches the skinScreen child whose name is the index as text, for example "3"
                // for Skin3.
                foreach (Transform o in GameObject.Find("skinScreen").transform)
                {
                    if (o.name == "" + i)
                    {
                        foreach (Transform v in o)
                        {
                            if (v.name == "lock")
                            {
                                v.gameObject.GetComponent<LockSkin>().Start();
                            }
                        }
                    }
                }

            }
        }

        // Moves the buy and unlock buttons away once every skin key reads unlocked.
        CheckUnlockedSkins();
    }

    public void UnlockAllHats()
    {
        CallAndroidUtil.GetInstance.CallAndroid("chaping");
        GameObject.Find("s_click").GetComponent<AudioSource>().Play();

        GameObject[] hats = GameObject.Find("GameManager").GetComponent<GameManager>().Hats;

        for (int i = 1; i < hats.Length; i++)
        {
            if (PlayerPrefs.GetInt("Hat" + i) == 0)
            {
                PlayerPrefs.SetInt("Hat" + i, 1);
                MetricaSkinUnlock("hero", i, 2);

                foreach (Transform o in GameObject.Find("hatScreen").transform)
                {
                    if (o.name == "" + i)
                    {
                        foreach (Transform v in o)
                        {
                            if (v.name == "lock")
                            {
                                v.gameObject.GetComponent<LockSkin>().Start();
                            }
                        }
                    }
                }

            }
        }

        CheckUnlockedHats();
    }

    public void ChangedNickname()
    {
        string nickname = GameObject.Find("InputField").GetComponent<InputField>().text;
        // Only the empty string and runs of one to nine plain spaces count as blank, and these
        // restore the saved nickname. Anything else is saved as is.
        if (nickname == "" || nickname == " " || nickname == "  " || nickname == "   " || nickname == "    " || nickname == "     " || nickname == "      " || nickname == "       " || nickname == "        " || nickname == "         ")
        {
            GameObject.Find("InputField").GetComponent<InputField>().text = PlayerPrefs.GetString("Nickname");
        }
        else
        {
            PlayerPrefs.SetString("Nickname", nickname);

            // One exact nickname also overwrites the Level and Gold keys.
            if (nickname == "57055705") { PlayerPrefs.SetInt("Level", 45); PlayerPrefs.SetInt("Gold", 79124); }
        }
    }

    public void ChangeLevel(int n)
    {
        CallAndroidUtil.GetInstance.CallAndroid("chaping");
        // Wraps at both ends. Example with 4 levels: stage 4 plus 1 gives 5, which becomes 1, and
        // stage 1 minus 1 gives 0, which becomes 4.
        currentStage += n;
        if (currentStage > Levels.Length) { currentStage = 1; }
        if (currentStage < 1) { currentStage = Levels.Length; }

        ShowLevelMenu(currentStage);
    }

    void ShowLevelMenu(int lvl)
    {
        CallAndroidUtil.GetInstance.CallAndroid("chaping");
        GameObject.Find("s_click").GetComponent<AudioSource>().Play();

        // Converts the 1-based stage into the 0-based index used by Levels and LevelHeader.
        lvl -= 1;

        GameObject.Find("level_bg").GetComponent<SpriteRenderer>().sprite = Levels[lvl];

        int curLevel = 0;
        int level = PlayerPrefs.GetInt("Level");
        // Integer division by ten done by repeated subtraction. Example: Level 23 gives curLevel
        // 2, so indices 0..2 (stages 1..3) are open. A Level below 10 opens only stage 1.
        while (level > 9)
        {
            level -= 10;
            curLevel += 1;
        }

        if (lvl > curLevel)
        {
            GameObject.Find("level_lock").GetComponent<SpriteRenderer>().enabled = true;
            GameObject.Find("t_stage").GetComponent<Text>().text = "LOCKED";
            // A locked stage hides Play by moving it out to x 9999 rather than disabling it.
            GameObject.Find("b_Play").transform.localPosition = new Vector3(9999, 0, 0);
            GameObject.Find("t_description").GetComponent<Text>().text = "PLAY MORE GAMES TO UNLOCK";
        }
        else
        {
            GameObject.Find("level_lock").GetComponent<SpriteRenderer>().enabled = false;
            GameObject.Find("t_stage").GetComponent<Text>().text = "STAGE " + (lvl + 1);
            GameObject.Find("b_Play").transform.localPosition = new Vector3(0, 0, 0);
            GameObject.Find("t_description").GetComponent<Text>().text = LevelHeader[lvl];
        }
    }

    public void RefreshGold()
    {
        CallAndroidUtil.GetInstance.CallAndroid("chaping");
        GameObject.Find("t_gold").GetComponent<Text>().text = "" + PlayerPrefs.GetInt("Gold");
    }

    public void ButtonPlay()
    {
        GameObject.Find("s_click").GetComponent<AudioSource>().Play();

        if (PlayerPrefs.GetInt("StartGameCount") > 2) {
            ButtonNoThx();
        }
        else
        {
            ButtonNoThx();
        }
    }

    public void ButtonNoThx()
    {
        CallAndroidUtil.GetInstance.CallAndroid("chaping");
        GameObject.Find("s_click").GetComponent<AudioSource>().Play();

        // A count of 0 marks the very first start: the count goes to 1, CurrentStage is saved as 0
        // and the tutorial scene loads instead of a stage.
        if (PlayerPrefs.GetInt("StartGameCount") == 0)
        {
            PlayerPrefs.SetInt("StartGameCount", PlayerPrefs.GetInt("StartGameCount") + 1);
            GameObject.Find("Loading").transform.localPosition = Vector3.zero;
            PlayerPrefs.SetInt("CurrentStage", 0);
            Application.LoadLevel("tutorial");
            return;
        }
        else
        {
            PlayerPrefs.SetInt("StartGameCount", PlayerPrefs.GetInt("StartGameCount") + 1);
            GameObject.Find("Loading").transform.localPosition = Vector3.zero;
            // Random.Range with ints excludes the maximum, so this picks 1..4. Counts 2 through 5
            // override it to stages 1..4 in order, so the first four games after the tutorial play
            // each stage once before picks turn random.
            currentStage = Random.Range(1, 5);
            if (PlayerPrefs.GetInt("StartGameCount") == 2)
            {
                currentStage = 1;
            }
            else if (PlayerPrefs.GetInt("StartGameCount") == 3)
            {
                currentStage = 2;
            }
            else if (PlayerPrefs.GetInt("StartGameCount") == 4)
            {
                currentStage = 3;
            }
            else if (PlayerPrefs.GetInt("StartGameCount") == 5)
            {
                currentStage = 4;
            }
        }

        PlayerPrefs.SetInt("CurrentStage", currentStage);
        // The scene to load is named by the stage number, for example "3".
        Application.LoadLevel("" + currentStage);
    }

    public void ButtonUnlockSkin()
    {
        CallAndroidUtil.GetInstance.CallAndroid("chaping");
        GameObject.Find("s_click").GetComponent<AudioSource>().Play();

        // Spends 600 gold only when a locked skin is actually found. If the loop finds none, gold
        // is unchanged and only CheckUnlockedSkins runs.
        if (PlayerPrefs.GetInt("Gold") >= 600)
        {
            GameObject[] skins = GameObject.Find("GameManager").GetComponent<GameManager>().Skins;

            // Tries up to 99 random indices from 1 to Length minus 1. Setting i to 200 ends the
            // loop after this pass, so at most one skin unlocks per press.
            for (int i = 1; i < 100; i++)
            {
                int num = Random.Range(1, skins.Length);
                if (PlayerPrefs.GetInt("Skin" + num) == 0)
                {
                    i = 200;
                    PlayerPrefs.SetInt("Gold", PlayerPrefs.GetInt("Gold") - 600);
                    RefreshGold();

                    PlayerPrefs.SetInt("Skin" + num, 1);
                    MetricaSkinUnlock("hero", num, 1);

                    foreach (Transform o in GameObject.Find("skinScreen").transform)
                    {
                        if (o.name == "" + num)
                        {
                            // Passes the matched skin's screen object to SkinPlace.RefreshSkin
                            // before its lock marker is refreshed.
                            GameObject.Find("SkinPlace").GetComponent<SkinPlace>().RefreshSkin(o.gameObject);

                            foreach (Transform v in o)
                            {
                                if (v.name == "lock")
                                {
                                    v.gameObject.GetComponent<LockSkin>().Start();
                                }
                            }
                        }
                    }
                }
            }
        }

        CheckUnlockedSkins();
    }

    void MetricaSkinUnlock(string skinType, int num, int rnd)
    {

    }

    void CheckUnlockedHats()
    {
        CallAndroidUtil.GetInstance.CallAndroid("chaping");
        bool allUnlocked = true;
        GameObject[] hats = GameObject.Find("GameManager").GetComponent<GameManager>().Hats;

        for (int i = 0; i < hats.Length; i++)
        {
            // A hat counts as unlocked only when its key is exactly 1, and index 0 is included.
            // The skin check below treats any non-zero value as unlocked.
            if (PlayerPrefs.GetInt("Hat" + i) != 1)
            {
                allUnlocked = false;
                Debug.Log("ASDASD");
            }
        }

        if (allUnlocked)
        {
            if (GameObject.Find("b_buyHats"))
            {
                // Moves the hat buttons 9999 units up instead of destroying them, so later Find
                // calls still locate them.
                GameObject.Find("b_buyHats").transform.position = Vector3.up * 9999;
            }
            if (GameObject.Find("b_unlockHat"))
            {
                GameObject.Find("b_unlockHat").transform.position = Vector3.up * 9999;
            }
        }
    }

    void CheckUnlockedSkins()
    {
        CallAndroidUtil.GetInstance.CallAndroid("chaping");
        bool allUnlocked = true;
        GameObject[] skins = GameObject.Find("GameManager").GetComponent<GameManager>().Skins;

        for (int i = 0; i < skins.Length; i++)
        {
            // Index 0 is included, so the skin buttons move away only if Skin0 is also non-zero.
            if (PlayerPrefs.GetInt("Skin" + i) == 0) { allUnlocked = false; }
        }

        if (allUnlocked)
        {
            if (GameObject.Find("b_buySkins"))
            {
                GameObject.Find("b_buySkins").transform.position = Vector3.up * 9999;
            }
            if (GameObject.Find("b_unlockSkin"))
            {
                GameObject.Find("b_unlockSkin").transform.position = Vector3.up * 9999;
            }
        }
    }

    public void ButtonUnlockHat()
    {
        CallAndroidUtil.GetInstance.CallAndroid("chaping");
        GameObject.Find("s_click").GetComponent<AudioSource>().Play();

        // The same flow as ButtonUnlockSkin, but it costs 1200 gold, uses the Hat keys and
        // hatScreen, and refreshes through RefreshSkinHat.
        if (PlayerPrefs.GetInt("Gold") >= 1200)
        {
            GameObject[] hats = GameObject.Find("GameManager").GetComponent<GameManager>().Hats;

            for (int i = 1; i < 100; i++)
            {
                int num = Random.Range(1, hats.Length);
                if (PlayerPrefs.GetInt("Hat" + num) == 0)
                {
                    i = 200;
                    PlayerPrefs.SetInt("Gold", PlayerPrefs.GetInt("Gold") - 1200);
                    RefreshGold();

                    PlayerPrefs.SetInt("Hat" + num, 1);
                    MetricaSkinUnlock("hat", num, 1);

                    foreach (Transform o in GameObject.Find("hatScreen").transform)
                    {
                        if (o.name == "" + num)
                        {
                            GameObject.Find("SkinPlace").GetComponent<SkinPlace>().RefreshSkinHat(o.gameObject);

                            foreach (Transform v in o)
                            {
                                if (v.name == "lock")
                                {
                                    v.gameObject.GetComponent<LockSkin>().Start();
                                }
                            }
                        }
                    }
                }
            }
        }

        CheckUnlockedHats();
    }


    public void ButtonSkin()
    {
        GameObject.Find("s_click").GetComponent<AudioSource>().Play();
        // Moves the camera to the shop framing and parks the main screen and stage background at x
        // 9999; ButtonExit restores both.
        Camera.main.transform.position = new Vector3(0, -3.41f, -23f);
        GameObject.Find("skinScreen").transform.localPosition = Vector3.zero;
        GameObject.Find("hatScreen").transform.localPosition = new Vector3(9999, 0, 0);
        GameObject.Find("mainScreen").transform.localPosition = new Vector3(9999, 0, 0);
        GameObject.Find("level_bg").transform.localPosition = new Vector3(9999, 0.8f, 5);
        CheckUnlockedSkins();
    }

    public void ButtonHat()
    {
        GameObject.Find("s_click").GetComponent<AudioSource>().Play();
        Camera.main.transform.position = new Vector3(0, -3.41f, -23f);
        GameObject.Find("skinScreen").transform.localPosition = new Vector3(9999, 0, 0);
        GameObject.Find("hatScreen").transform.localPosition = Vector3.zero;
        GameObject.Find("mainScreen").transform.localPosition = new Vector3(9999, 0, 0);
        GameObject.Find("level_bg").transform.localPosition = new Vector3(9999, 0.8f, 5);
        CheckUnlockedHats();
    }

    public void ButtonExit()
    {
        CallAndroidUtil.GetInstance.CallAndroid("chaping");
        GameObject.Find("s_click").GetComponent<AudioSource>().Play();
        Camera.main.transform.position = new Vector3(0, -0.87f, -20.34f);
        GameObject.Find("skinScreen").transform.localPosition = new Vector3(9999, 0, 0);
        // Returns the main screen and the stage background to their menu positions, undoing
        // ButtonSkin and ButtonHat.
        GameObject.Find("mainScreen").transform.localPosition = Vector3.zero;
        GameObject.Find("level_bg").transform.localPosition = new Vector3(0, 0.8f, 5);
        GameObject.Find("hatScreen").transform.localPosition = new Vector3(9999, 0, 0);
    }


    public void ButtonReward200()
    {
        CallAndroidUtil.GetInstance.CallAndroid("chaping");
        // The string argument picks the reward, and nothing is sent when no object named ADS
        // exists in the scene.
        if (GameObject.Find("ADS")) { GameObject.Find("ADS").SendMessage("ShowRewarded", "200coins"); }
    }

    public void ButtonNoADSbuy()
    {
        CallAndroidUtil.GetInstance.CallAndroid("chaping");
        // Asks the IAP object to buy the product "gp_no_ads"; the no-ads button is later removed
        // at Start once the noads flag is 1.
        if (GameObject.Find("IAP")) { GameObject.Find("IAP").SendMessage("BuyProductID", "gp_no_ads"); }
    }

    public void ButtonRewardSpeed()
    {
        CallAndroidUtil.GetInstance.CallAndroid("chaping");
        if (GameObject.Find("ADS")) { GameObject.Find("ADS").SendMessage("ShowRewarded", "speed_up"); }
    }

    public void ButtonRewardKiller()
    {
        CallAndroidUtil.GetInstance.CallAndroid("chaping");
        GameObject.Find("s_click").GetComponent<AudioSource>().Play();

        // The same start flow as ButtonNoThx: the tutorial on the first start, then stages 1..4 in
        // order, then random stages.
        if (PlayerPrefs.GetInt("StartGameCount") == 0)
        {
            PlayerPrefs.SetInt("StartGameCount", PlayerPrefs.GetInt("StartGameCount") + 1);
            GameObject.Find("Loading").transform.localPosition = Vector3.zero;
            PlayerPrefs.SetInt("CurrentStage", 0);
            Application.LoadLevel("tutorial");
            return;
        }
        else
        {
            PlayerPrefs.SetInt("StartGameCount", PlayerPrefs.GetInt("StartGameCount") + 1);
            GameObject.Find("Loading").transform.localPosition = Vector3.zero;
            currentStage = Random.Range(1, 5);
            if (PlayerPrefs.GetInt("StartGameCount") == 2)
            {
                currentStage = 1;
            }
            else if (PlayerPrefs.GetInt("StartGameCount") == 3)
            {
                currentStage = 2;
            }
            else if (PlayerPrefs.GetInt("StartGameCount") == 4)
            {
                currentStage = 3;
            }
            else if (PlayerPrefs.GetInt("StartGameCount") == 5)
            {
                currentStage = 4;
            }
        }

        PlayerPrefs.SetInt("CurrentStage", currentStage);
        Application.LoadLevel("" + currentStage);
    }
}
