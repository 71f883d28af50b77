/*
 * Checks the device-facing parts of the game through the same harness. Purchases go through
 * UnityPurchasing with its paid switch, rewarded-video buttons change prefs, Android calls are
 * recorded in UnityHost.androidCalls, ad callbacks are raised with SendMessage, text follows
 * Application.systemLanguage, and CheckInternet is tested against a local HttpListener. Log
 * captures Console output around an action so tests can assert on messages. Status polls because
 * the internet check answers in the background.
 */
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>The store, rewarded ads, the Android side, the device language and the internet check.</summary>
public class DeviceTests : Game
{
    static string Log(Action action)
    {
        // The previous writer is restored in finally, so a throwing action cannot leave Console
        // redirected for later code.
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }

    [Fact]
    public void StorePricesShownAndAPaidPurchaseUnlocks()
    {
        Assert.Equal("$1.99", Text("t_priceSkins"));
        Assert.Equal("$2.99", Text("t_priceHats"));

        // With paid set, the three taps buy no-ads, all skins and all hats. Each sets its prefs
        // and removes its button, and the no-ads button stays gone after the menu reloads.
        UnityPurchasing.paid = true;
        Run("tap MenuManager ButtonNoADSbuy", "tap IAP BuyProductID buyallskins", "tap IAP BuyProductID buyallhats");
        Assert.Equal(1, PlayerPrefs.GetInt("noads"));
        Assert.False(GameObject.Find("b_noads"));
        Assert.Equal(1, PlayerPrefs.GetInt("Skin3"));
        Assert.Equal(1, PlayerPrefs.GetInt("Hat4"));
        Assert.False(GameObject.Find("b_buySkins"));
        Assert.False(GameObject.Find("b_buyHats"));

        Run("load menu");
        Assert.False(GameObject.Find("b_noads"));
    }

    [Fact]
    public void AnUnpaidPurchaseIsRefused()
    {
        // Without paid set, the purchase fails, logs OnPurchaseFailed and leaves noads at 0 with
        // the button still present.
        string log = Log(() => Run("tap MenuManager ButtonNoADSbuy"));
        Assert.Contains("OnPurchaseFailed", log);
        Assert.Equal(0, PlayerPrefs.GetInt("noads"));
        Assert.True(GameObject.Find("b_noads"));
    }

    [Fact]
    public void RestoreRunsOnlyOnApplePlatforms()
    {
        Assert.Contains("Not supported on this platform", Log(() => Run("tap IAP RestorePurchases")));
        // Restore is refused on the default platform and proceeds only once the platform reports
        // IPhonePlayer.
        Application.platform = RuntimePlatform.IPhonePlayer;
        Assert.Contains("RestorePurchases continuing: False", Log(() => Run("tap IAP RestorePurchases")));
    }

    [Fact]
    public void RewardedVideosGiveCoinsAndASpeedBoostForOneRound()
    {
        Assert.Contains("Hide", UnityHost.androidCalls);

        // The reward adds 200 to the 300 starting gold, giving 500.
        Run("tap MenuManager ButtonReward200");
        Assert.Equal(500, PlayerPrefs.GetInt("Gold"));
        Assert.Equal("500", Text("t_gold"));

        // SpeedStart multiplies the next round's speed of 30 by 1.4, giving 42, and is cleared on
        // use, so the following round is back to 30.
        Run("tap MenuManager ButtonRewardSpeed");
        Assert.Equal(1, PlayerPrefs.GetInt("SpeedStart"));
        Play();
        Assert.Equal(30 * 1.4f, Player.speed, 3);
        Assert.Equal(0, PlayerPrefs.GetInt("SpeedStart"));

        Run("load menu", "tap MenuManager ButtonPlay", "frames 2");
        Assert.Equal(30, Player.speed);
    }

    [Fact]
    public void AndroidCallsReachTheActivity()
    {
        Run("tap yszc moreGame", "tap yszc yinsi", "tap MenuManager RefreshGold");
        AndroidTool.single.ShowInterstitialAd();
        AndroidTool.single.KeFu();
        AndroidTool.single.MoreGame();
        AndroidTool.single.QuitGame();
        // The three taps and the four direct calls must produce exactly these seven entries, in
        // this order, at the end of the list.
        Assert.Equal(new[] { "moreGame", "yinsi", "chaping", "ChaPing", "KeFu", "MoreGame", "QuitGame" }, UnityHost.androidCalls.GetRange(UnityHost.androidCalls.Count - 7, 7));
    }

    [Fact]
    public void AVideoCallbackWithNoListenerThrows()
    {
        GameObject android = AndroidTool.single.gameObject;
        // The callback receives the enum value as a decimal string. With no listener registered
        // for it, the call throws.
        Assert.Throws<Exception>(() => android.SendMessage("AdSuccessCallBack", "" + (int)AndroidToolEnum.LEVEL_COMPLETE));

        int calls = 0;
        AndroidTool.AdCallBack callBack = () => calls++;
        // CallAdEvent runs the callback once right away. After RemoveEvent, a callback for GET_GIF
        // throws as well.
        AndroidTool.single.CallAdEvent(AndroidToolEnum.GET_GIF, callBack);
        Assert.Equal(1, calls);
        AndroidTool.single.RemoveEvent(AndroidToolEnum.GET_GIF, callBack);
        Assert.Throws<Exception>(() => android.SendMessage("AdSuccessCallBack", "" + (int)AndroidToolEnum.GET_GIF));
    }

    [Fact]
    public void TextFollowsTheDeviceLanguage()
    {
        Assert.Equal("开始", Text("t_play"));
        Application.systemLanguage = SystemLanguage.Russian;
        Run("load menu");
        Assert.Equal("ИГРАТЬ", Text("t_play"));
        // Russian has its own text, while Arabic falls back to the same text as the default
        // language.
        Application.systemLanguage = SystemLanguage.Arabic;
        Run("load menu");
        Assert.Equal("开始", Text("t_play"));
    }

    /// <summary>The check answers in the background: waits until the status is the one hoped for.</summary>
    static async Task<bool> Status(CheckInternet check, bool hoped)
    {
        // Waits at most 100 × 50 ms, about 5 seconds, and returns whatever status holds at the
        // end.
        for (int i = 0; i < 100 && check.InternetStatus != hoped; i++)
        {
            await Task.Delay(50);
        }
        return check.InternetStatus;
    }

    [Fact]
    public async Task InternetCheckAgainstThisMachine()
    {
        using (var server = new HttpListener())
        {
            // The first page carries the schema.org WebPage marker and counts as online. The
            // second is a sign-in page and counts as offline.
            server.Prefixes.Add("http://127.0.0.1:5081/");
            server.Start();
            foreach (string page in new[] { "<html itemscope itemtype=\"http://schema.org/WebPage\"><title>here</title></html>", "<html><head><title>Sign in to this network</title></head></html>" })
            {
                CheckInternet check = new GameObject("check").AddComponent<CheckInternet>();
                check.address = "http://127.0.0.1:5081/";
                bool online = page.Contains("schema.org/WebPage");
                // The answer comes only once the game's frame is over: the check must not hold it.
                var frameOver = new TaskCompletionSource<bool>();
                Task answer = server.GetContextAsync().ContinueWith(t =>
                {
                    using (var writer = new StreamWriter(t.Result.Response.OutputStream))
                    {
                        // The page is written once frameOver is set, or an empty body is written
                        // after 2000 ms.
                        writer.Write(frameOver.Task.Wait(2000) ? page : "");
                    }
                });
                // The status is preset to the opposite of the expected answer, so only the
                // response can make it match.
                check.InternetStatus = !online;
                // One frame starts the request, and that frame must finish while the server is
                // still holding its answer.
                UnityHost.Frame();
                frameOver.SetResult(true);
                await answer;
                Assert.Equal(online, await Status(check, online));
            }
        }
    }

    [Fact]
    public async Task InternetCheckWithNoServerAnswering()
    {
        CheckInternet check = GameObject.Find("CheckInternet").GetComponent<CheckInternet>();
        check.InternetStatus = true;
        // The check from the scene keeps its own address. After 2500 frames with no answer, the
        // status must turn false.
        UnityHost.Frames(2500);
        Assert.False(await Status(check, false));
    }
}
