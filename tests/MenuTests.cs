/*
 * Exercises the main menu scene: first-start defaults, the nickname field, stage browsing and
 * unlocking, the routing of Play between the tutorial and numbered stages, skin and hat unlocks
 * paid with gold or bought, screen switching and button animation. Results are read from
 * PlayerPrefs, UI texts and object positions. Hidden screens and buttons are recognised by being
 * moved to 9999 rather than deactivated.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Game
{
    [Fact]
    public void FirstStartSetsDefaultsAndShowsGoldAndStage()
    {
        Assert.Equal(300, PlayerPrefs.GetInt("Gold"));
        Assert.Equal("我", PlayerPrefs.GetString("Nickname"));
        Assert.Equal("300", Text("t_gold"));
        Assert.Equal("STAGE 1", Text("t_stage"));
        Assert.Equal("THE YARD", Text("t_description"));
    }

    [Fact]
    public void FirstStartDefaultsAreNotAppliedTwice()
    {
        // Gold is changed and the menu reloaded, so a second first-start would show 300 instead of
        // 50.
        PlayerPrefs.SetInt("Gold", 50);
        Run("load menu");
        Assert.Equal("50", Text("t_gold"));
    }

    [Fact]
    public void NicknameIsSavedAndABlankOneRestoresTheOld()
    {
        Run("type InputField Bob", "tap MenuManager ChangedNickname");
        Assert.Equal("Bob", PlayerPrefs.GetString("Nickname"));

        // A whitespace-only name is rejected, and the previous name is written back into the
        // field.
        Run("type InputField    ", "tap MenuManager ChangedNickname");
        Assert.Equal("Bob", PlayerPrefs.GetString("Nickname"));
        Assert.Equal("Bob", GameObject.Find("InputField").GetComponent<InputField>().text);
    }

    [Fact]
    public void StagesBrowseAndUnlockEveryTenLevels()
    {
        // Stage 2 is locked at the starting level. Setting Level to 10 and stepping away and back
        // refreshes the display to an unlocked STAGE 2.
        Run("tap MenuManager ChangeLevel 1");
        Assert.Equal("LOCKED", Text("t_stage"));
        Assert.Equal("PLAY MORE GAMES TO UNLOCK", Text("t_description"));
        Assert.True(GameObject.Find("level_lock").GetComponent<SpriteRenderer>().enabled);

        PlayerPrefs.SetInt("Level", 10);
        Run("tap MenuManager ChangeLevel -1", "tap MenuManager ChangeLevel 1");
        Assert.Equal("STAGE 2", Text("t_stage"));
        Assert.False(GameObject.Find("level_lock").GetComponent<SpriteRenderer>().enabled);
    }

    [Fact]
    public void StagesWrapAroundBothWays()
    {
        // Stepping back from the first stage wraps to currentStage 4, and stepping forward again
        // shows STAGE 1.
        Run("tap MenuManager ChangeLevel -1");
        Assert.Equal(4, GameObject.Find("MenuManager").GetComponent<Menu>().currentStage);
        Run("tap MenuManager ChangeLevel 1");
        Assert.Equal("STAGE 1", Text("t_stage"));
    }

    [Fact]
    public void FirstPlayLoadsTheTutorialThenStagesInTurn()
    {
        // The first Play loads the tutorial. After that, each of the four buttons loads the next
        // numbered scene, "1" through "4", in turn.
        Run("tap MenuManager ButtonPlay");
        Assert.Equal("tutorial", Application.loadedLevelName);
        Assert.True(Manager.tutorial);

        string[] buttons = { "ButtonPlay", "ButtonNoThx", "ButtonRewardKiller", "ButtonPlay" };
        for (int i = 0; i < buttons.Length; i++)
        {
            Run("load menu", "tap MenuManager " + buttons[i]);
            Assert.Equal("" + (i + 1), Application.loadedLevelName);
            Assert.False(Manager.tutorial);
        }
    }

    [Fact]
    public void SkinsFillTheGridAndOneIsUnlockedFor600Gold()
    {
        // The grid holds one child per skin, named 0 to 3, and only skin 0 starts unlocked.
        Assert.Equal(new[] { "0", "1", "2", "3" }, Children(GameObject.Find("skinScreen").transform));
        Assert.False(Scenes.Find("skinScreen/0/lock").activeSelf);
        Assert.True(Scenes.Find("skinScreen/1/lock").activeSelf);

        // Exactly 600 gold is spent, leaving 0. A non-zero skin is unlocked, selected and shown in
        // the SkinPlace preview.
        PlayerPrefs.SetInt("Gold", 600);
        Run("tap MenuManager ButtonUnlockSkin");
        int skin = PlayerPrefs.GetInt("CurSkin");
        Assert.NotEqual(0, skin);
        Assert.Equal(0, PlayerPrefs.GetInt("Gold"));
        Assert.False(Scenes.Find("skinScreen/" + skin + "/lock").activeSelf);
        Controll shown = GameObject.Find("SkinPlace").GetComponentsInChildren<Controll>().Single();
        Assert.Same(Manager.Skins[skin].GetComponent<Controll>().Icon, shown.Icon);

        // Tapping tile 0 selects skin 0 again.
        Run("tap SkinPlace RefreshSkin skinScreen/0");
        Assert.Equal(0, PlayerPrefs.GetInt("CurSkin"));

        // Buying all skins unlocks tiles 1 to 3 and parks both skin buttons at y = 9999.
        Run("tap MenuManager ButtonBuySkins");
        Assert.All(new[] { 1, 2, 3 }, i => Assert.False(Scenes.Find("skinScreen/" + i + "/lock").activeSelf));
        Assert.Equal(9999, GameObject.Find("b_buySkins").transform.position.y);
        Assert.Equal(9999, GameObject.Find("b_unlockSkin").transform.position.y);
    }

    [Fact]
    public void SkinsNeed600GoldAndLockedOnesTakeNoTap()
    {
        // With only 300 gold the unlock does nothing, and tapping the locked tile 2 does not
        // select it.
        Run("tap MenuManager ButtonUnlockSkin", "tap SkinPlace RefreshSkin skinScreen/2");
        Assert.Equal(300, PlayerPrefs.GetInt("Gold"));
        Assert.Equal(0, PlayerPrefs.GetInt("CurSkin"));
        Assert.Equal(0, PlayerPrefs.GetInt("Skin1") + PlayerPrefs.GetInt("Skin2") + PlayerPrefs.GetInt("Skin3"));
        Assert.NotEqual(9999, GameObject.Find("b_unlockSkin").transform.position.y);
    }

    [Fact]
    public void AHatIsUnlockedFor1200AndWornByPreviewAndPlayer()
    {
        // 1299 − 1200 leaves 99, which is too little for a second unlock, so the gold stays at 99.
        PlayerPrefs.SetInt("Gold", 1299);
        Run("tap MenuManager ButtonUnlockHat");
        int hat = PlayerPrefs.GetInt("CurHat");
        Assert.NotEqual(0, hat);
        Assert.Equal(99, PlayerPrefs.GetInt("Gold"));
        Assert.False(Scenes.Find("hatScreen/" + hat + "/lock").activeSelf);
        Controll shown = GameObject.Find("SkinPlace").GetComponentsInChildren<Controll>().Single();
        Assert.Contains("hat" + hat + "(Clone)", Children(shown.weapon.transform.parent));

        Run("tap MenuManager ButtonUnlockHat");
        Assert.Equal(99, PlayerPrefs.GetInt("Gold"));

        // The unlocked hat is also worn by the player in the next round.
        Play();
        Assert.Contains("hat" + hat + "(Clone)", Children(Player.weapon.transform.parent));
    }

    [Fact]
    public void AllHatsUnlockedHidesTheHatButtons()
    {
        Run("tap MenuManager ButtonBuyHats");
        Assert.Equal(9999, GameObject.Find("b_buyHats").transform.position.y);
        Assert.Equal(9999, GameObject.Find("b_unlockHat").transform.position.y);
        Assert.All(new[] { 1, 2, 3, 4 }, i => Assert.False(Scenes.Find("hatScreen/" + i + "/lock").activeSelf));
    }

    [Fact]
    public void SkinHatAndMainScreens()
    {
        // Each screen button brings its screen to x = 0 and moves the previous one to 9999.
        Run("tap MenuManager ButtonSkin");
        Assert.Equal(0, GameObject.Find("skinScreen").transform.localPosition.x);
        Assert.Equal(9999, GameObject.Find("mainScreen").transform.localPosition.x);

        Run("tap MenuManager ButtonHat");
        Assert.Equal(0, GameObject.Find("hatScreen").transform.localPosition.x);
        Assert.Equal(9999, GameObject.Find("skinScreen").transform.localPosition.x);

        Run("tap MenuManager ButtonExit");
        Assert.Equal(0, GameObject.Find("mainScreen").transform.localPosition.x);
        Assert.Equal(9999, GameObject.Find("hatScreen").transform.localPosition.x);
    }

    [Fact]
    public void ButtonsAnimate()
    {
        // The Play button's scale changes over 30 frames, while b_unlockSkin has no
        // ButtonClickEffect and keeps a scale of 1.
        float play = GameObject.Find("b_Play").transform.localScale.x;
        Run("frames 30");
        Assert.NotEqual(play, GameObject.Find("b_Play").transform.localScale.x);
        Assert.Null(GameObject.Find("b_unlockSkin").GetComponent<ButtonClickEffect>());
        Assert.Equal(1, GameObject.Find("b_unlockSkin").transform.localScale.x);
    }
}
