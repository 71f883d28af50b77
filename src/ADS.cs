/*
 * Keeps a single ADS object alive across scene loads and turns its messages into Android ad calls.
 * HideBanner hides the banner. ShowRewarded with "200coins" adds 200 Gold and refreshes the menu
 * once the ad's callback runs; with "speed_up" it sets SpeedStart to 1; any other reward does
 * nothing.
 */
using UnityEngine;

/// <summary>
/// The "ADS" object: banner and rewarded videos through the Android side, kept across scene loads.
/// </summary>
public class ADS : MonoBehaviour
{
    static ADS single;

    void Awake()
    {
        // A later ADS, for instance one built when the menu reloads, destroys its own object, so
        // the first one stays the only one.
        if (single)
        {
            Destroy(gameObject);
            return;
        }
        single = this;
        DontDestroyOnLoad(gameObject);
    }

    void HideBanner()
    {
        AndroidTool.single.Hide();
    }

    void ShowRewarded(string reward)
    {
        if (reward == "200coins")
        {
            AndroidTool.single.CallAdEvent(AndroidToolEnum.ADD_GOLD, Reward200Coins);
        }
        if (reward == "speed_up")
        {
            AndroidTool.single.CallAdEvent(AndroidToolEnum.START_GAME, RewardSpeedUp);
        }
    }

    void Reward200Coins()
    {
        PlayerPrefs.SetInt("Gold", PlayerPrefs.GetInt("Gold") + 200);
        GameObject.Find("MenuManager").GetComponent<Menu>().RefreshGold();
    }

    void RewardSpeedUp()
    {
        PlayerPrefs.SetInt("SpeedStart", 1);
    }
}
