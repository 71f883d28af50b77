/*
 * Drives whole arena rounds through the shared Game harness and checks the gameplay rules:
 * spawning, joystick movement and slides, pushes and stuns, bot wandering, fleeing and pathing,
 * pickups, kills, result placing and HUD elements. The constructor writes a skin and hat choice to
 * PlayerPrefs and then calls Play, so every test starts inside a live round with the player and
 * five bots. Most tests call FreezeBots before acting. Input is scripted through Run with "stick",
 * "release" and "frames" commands, and contacts are staged with Touch on a target and a toucher,
 * with optional numeric offsets.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ArenaTests : Game
{
    public ArenaTests()
    {
        // The prefs must be written before Play so the round spawns with them. Skin 2 and hat 1
        // are what the first test checks against Manager.Skins[2] and "hat1(Clone)".
        PlayerPrefs.SetInt("CurSkin", 2);
        PlayerPrefs.SetInt("CurHat", 1);
        Play();
    }

    [Fact]
    public void RoundStartsWithThePlayerAndABotAtEachMarker()
    {
        // The icon is compared by reference, so the player must have been built from skin prefab 2
        // itself.
        Assert.Same(Manager.Skins[2].GetComponent<Controll>().Icon, Player.Icon);
        Assert.False(Player.Bot);
        // The hat is searched for among the children of the weapon's parent, beside the weapon.
        Assert.Contains("hat1(Clone)", Children(Player.weapon.transform.parent));
        Assert.Equal(GameObject.FindGameObjectsWithTag("Respawn")[0].transform.position, Player.transform.position);
        Assert.Equal(5, Bots.Length);
        // Every Controll in the scene, player and bots alike, must be enabled and have startPlay
        // set.
        Assert.All(Object.FindObjectsOfType<Controll>(), c => Assert.True(c.enabled && c.startPlay));
        Assert.Same(Player.gameObject, Camera.main.GetComponent<CameraMovement>().hero);
    }

    [Fact]
    public void JoystickMovesAndTurnsAndReleaseSlides()
    {
        FreezeBots();
        Vector3 start = Player.transform.position;
        // Fifty frames of stick along +x must carry the player more than 3 units and turn it to a
        // yaw of 90 degrees. Precision 0 compares the angle rounded to whole degrees.
        Run("stick 1 0", "frames 50");
        Vector3 moved = Player.transform.position;
        Assert.True(moved.x - start.x > 3);
        Assert.Equal(90, Player.transform.eulerAngles.y, 0);

        // Release starts a slide. One frame later the rigidbody mass is 10. After 30 more frames
        // the player has slid more than another 3 units, and the mass is back to 2.
        Run("release", "frames 1");
        Assert.True(Player.GetComponent<Rigidbody>().mass == 10);
        Run("frames 30");
        Assert.True(Player.transform.position.x - moved.x > 3);
        Assert.Equal(2, Player.GetComponent<Rigidbody>().mass);
    }

    [Fact]
    public void ASlidePushesAndStunsOnlyAfterThePreviousStun()
    {
        FreezeBots();
        Controll bot = Bots[0];
        // A 5-frame run followed by a release leaves the player mid-slide when the bot is touched.
        Run("stick 1 0", "frames 5", "release", "frames 1");
        Touch(bot.gameObject, Player, 0.8f);
        Assert.True(bot.skin().GetBool("Stun"));
        // The push travels along the slide direction, so the bot gains positive x velocity.
        Assert.True(bot.GetComponent<Rigidbody>().velocity.x > 1);

        // Velocity is zeroed so the next check sees only a second push. The bot is still stunned,
        // so TakePush leaves its velocity at 0.
        bot.GetComponent<Rigidbody>().velocity = Vector3.zero;
        bot.TakePush(Player.gameObject);
        Assert.Equal(0, bot.GetComponent<Rigidbody>().velocity.x);

        // A slide still pushes once a gun hunt is over.
        Touch(Item("Shotgun"), Player);
        // The 450 frames outlast the 400 after which other tests see the hunter tag dropped. A
        // fresh slide is then started against a second bot.
        Run("frames 450", "stick 1 0", "frames 5", "release", "frames 1");
        Touch(Bots[1].gameObject, Player, 0.8f);
        Assert.True(Bots[1].skin().GetBool("Stun"));
    }

    [Fact]
    public void ASlideWaitsForAttackDelay()
    {
        FreezeBots();
        // The second slide starts only 30 frames after the first and does not set Attack. A later
        // slide, after a 50-frame run, does.
        Run("stick 1 0", "frames 5", "release", "frames 30", "stick 1 0", "frames 5", "release", "frames 1");
        Assert.False(Player.skin().GetBool("Attack"));
        Run("stick 1 0", "frames 50", "release", "frames 1");
        Assert.True(Player.skin().GetBool("Attack"));
    }

    [Fact]
    public void BotsWanderAndTakeNearItems()
    {
        // No FreezeBots here, so the bots move on their own.
        Controll bot = Bots[0];
        Vector3 start = bot.transform.position;
        GameObject shield = Item("Shield");
        // The shield sits 3 units from the bot. Within 60 frames the item must be gone, which
        // Unity's bool operator reports as false for destroyed objects, and bot.Shield must be
        // set.
        shield.transform.position = start + new Vector3(3, 0, 0);
        Run("frames 60");
        Assert.False(shield);
        Assert.True(bot.Shield);
        Run("frames 200");
        Assert.All(Bots, b => Assert.NotNull(b.botTarget));
    }

    [Fact]
    public void BotsFleeAHunterNearby()
    {
        FreezeBots();
        Controll bot = Bots[0];
        bot.speed = 30;
        Touch(Item("Knife"), Player);
        // Every item is moved far off, so the only thing nearby is the knife-holding player.
        foreach (GameObject item in GameObject.FindGameObjectsWithTag("Item"))
        {
            item.transform.position = new Vector3(100, 0, 100);
        }
        Player.transform.position = Vector3.zero;
        Touch(bot.gameObject, Player, 3, 0);
        // The bot is pinned at x = 3, three units from the player at the origin, for up to 300
        // frames until it targets the player. Once released, it must pass x = 4 within 10 frames,
        // moving away from the hunter.
        for (int i = 0; i < 300 && bot.botTarget != Player.gameObject; i++)
        {
            bot.transform.position = new Vector3(3, 0, 0);
            UnityHost.Frame();
        }
        Assert.Same(Player.gameObject, bot.botTarget);
        Run("frames 10");
        Assert.True(bot.transform.position.x > 4);
    }

    [Fact]
    public void BotsChooseAPivotWithNoWallInTheWay()
    {
        FreezeBots();
        Controll bot = Bots[0];
        // The bot stands at z = 8.5 and is given a pivot beyond z = 9.9. Within 41 frames it must
        // drop that pivot for another.
        bot.transform.position = new Vector3(0, 0, 8.5f);
        GameObject behindWall = GameObject.FindGameObjectsWithTag("Pivot").First(p => p.transform.position.z > 9.9f);
        bot.botTarget = behindWall;
        bot.speed = 30;
        Run("frames 1");
        for (int i = 0; i < 40 && bot.botTarget == behindWall; i++)
        {
            Run("frames 1");
        }
        Assert.NotSame(behindWall, bot.botTarget);
    }

    [Fact]
    public void PickupsMakeAHunterOrGiveSpeedViewShieldAndJetpack()
    {
        FreezeBots();
        // A knife tags the player "Enemy", sets iAttack to 8 at one decimal of precision, shows
        // the weapon and fills the t_itemUp pop-up.
        Touch(Item("Knife"), Player);
        Assert.Equal("Enemy", Player.tag);
        Assert.Equal(8, Player.iAttack, 1);
        Assert.True(Player.weapon.activeSelf);
        Assert.Equal("现在你是敌人", Text("t_itemUp"));

        // A second weapon pickup replaces the first: attackType becomes 3 and the weapon skin
        // instance is weaponSkin3.
        Touch(Item("Sawchain"), Player);
        Assert.Equal(3, Player.attackType);
        Assert.Equal("weaponSkin3(Clone)", Player.weaponSkin.name);

        Touch(Item("Speed"), Player);
        Touch(Item("Shield"), Player);
        Touch(Item("Jetpack"), Player);
        // The Cam pickup widens the orthographic size to 18. After 400 frames every effect has
        // lapsed: the tag is back to "Player", the shield is off, the jetpack is removed and the
        // size is 16.
        Touch(Item("Cam"), Player, 0, 50);
        Assert.True(Player.iSpeed > 0 && Player.Shield);
        Assert.Contains("jetpack(Clone)", Children(Player.weapon.transform.parent));
        Assert.Equal(18, Camera.main.orthographicSize);

        Run("frames 400");
        Assert.Equal("Player", Player.tag);
        Assert.False(Player.Shield);
        Assert.DoesNotContain("jetpack(Clone)", Children(Player.weapon.transform.parent));
        Assert.Equal(16, Camera.main.orthographicSize);
    }

    [Fact]
    public void PickupsWaitForTheRoundToBegin()
    {
        // Scene "1" is reloaded directly and the knife is placed on the spawn marker. The pickup
        // is not applied on the first frame, only on the second.
        UnityHost.LoadScene("1");
        GameObject knife = Item("Knife");
        knife.transform.position = GameObject.FindGameObjectsWithTag("Respawn")[0].transform.position;
        UnityHost.Frame();
        Assert.Equal("Player", Player.tag);
        UnityHost.Frame();
        Assert.Equal("Enemy", Player.tag);
    }

    [Fact]
    public void AHunterKillsAndTheHuntEndsWithANewWeapon()
    {
        FreezeBots();
        Controll bot = Bots[0];
        string name = bot.name;
        Touch(Item("Knife"), Player);
        // The kill destroys the Controll, so bot tests false. An object with the bot's name
        // remains, with its tag set to "Untagged".
        Touch(bot.gameObject, Player, 0.8f);
        Assert.False(bot);
        Assert.Equal("Untagged", GameObject.Find(name).tag);
        Assert.Equal(1, Player.killCount);
        Assert.Equal("x1 击败", Text("t_doubleKill"));

        Touch(Bots[0].gameObject, Player, 0.8f);
        Assert.Equal("x2 击败", Text("t_doubleKill"));

        // When the hunt ends, the current streak resets to 0 while the best streak of 2 is kept. A
        // new weapon item lies more than 9 units from the origin.
        Run("frames 400");
        Assert.Equal("Player", Player.tag);
        Assert.Equal(0, Player.killCountRowCur);
        Assert.Equal(2, Player.killCountRowMax);
        Assert.Contains(GameObject.FindGameObjectsWithTag("Item"), i => new[] { "Knife", "Shotgun", "Flamegun", "Sawchain" }.Contains(i.name) && i.transform.position.magnitude > 9);
    }

    [Fact]
    public void NoKillOfAShieldedTargetOrAnotherHunter()
    {
        FreezeBots();
        Controll shielded = Bots[0], hunter = Bots[1];
        // The first bot is protected by its shield and iShield. The second is hand-tagged as
        // another hunter and is touched from the opposite side at -0.8. Both must survive with
        // killCount still 0.
        shielded.Shield = true;
        shielded.iShield = 8;
        hunter.tag = "Enemy";
        Touch(Item("Knife"), Player);
        Touch(shielded.gameObject, Player, 0.8f);
        Touch(hunter.gameObject, Player, -0.8f);
        Assert.True(shielded && hunter);
        Assert.Equal(0, Player.killCount);
    }

    [Fact]
    public void AGunKillsThroughItsWeaponTrigger()
    {
        FreezeBots();
        Controll bot = Bots[0];
        Touch(Item("Shotgun"), Player);
        // The gun kills at a 1.2 offset, further than the 0.8 used for the knife, and spawns a
        // shot effect.
        Touch(bot.gameObject, Player, 1.2f);
        Assert.False(bot);
        Assert.Equal(1, Player.killCount);
        Assert.NotNull(GameObject.Find("effect_shot(Clone)"));
    }

    [Fact]
    public void DeathsArePlacedAndTheLastStandingIsFirst()
    {
        FreezeBots();
        Touch(Item("Knife"), Player);
        // Names are captured first because the destroyed bots can no longer be read. Kills follow
        // array order, so the first victim takes place 6 and names[6 - place] maps place 6 to
        // names[0] and place 2 to names[4], leaving place 1 for the player.
        string[] names = Bots.Select(b => b.name).ToArray();
        foreach (Controll bot in Bots)
        {
            Touch(bot.gameObject, Player, 0.8f);
        }
        GameObject[] rows = Manager.ResultRows;
        for (int place = 6; place >= 1; place--)
        {
            Text[] texts = rows[place - 1].GetComponentsInChildren<Text>();
            Assert.Equal("" + place, texts[0].text);
            Assert.Equal(place == 1 ? Player.name : names[6 - place], texts[1].text);
        }
        // The winner's row shows 5 kills and a black highlight colour, and Level is raised to 2.
        Assert.Equal("5", rows[0].GetComponentsInChildren<Text>()[2].text);
        Assert.Equal(new Color(0, 0, 0, 1), rows[0].GetComponent<Image>().color);
        Assert.Equal(2, PlayerPrefs.GetInt("Level"));
    }

    [Fact]
    public void ThePlayerPlacedOnDeathRaisesLevelOnce()
    {
        FreezeBots();
        Controll hunter = Bots[0];
        // Here a bot hunts the player. The player's death fills the last row with place 6, and
        // Level ends at 2.
        Touch(Item("Knife"), hunter);
        Touch(Player.gameObject, hunter, 0.8f);
        Assert.Equal("6", Manager.ResultRows[5].GetComponentsInChildren<Text>()[0].text);
        Assert.Equal(2, PlayerPrefs.GetInt("Level"));
    }

    [Fact]
    public void NicknamesBarsMinimapCameraAndPopUps()
    {
        FreezeBots();
        Assert.Equal(PlayerPrefs.GetString("Nickname"), Player.name);
        // Each of the five bots has a minimap marker flagged Impostor.
        Assert.Equal(5, GameObject.Find("map").GetComponentsInChildren<miniMapPic>().Count(p => p.Impostor));
        Assert.True(Vector3.Distance(Camera.main.transform.position, Player.transform.position + new Vector3(0, 30, -15)) < 30);
        Assert.NotEqual(0, Item("Speed").transform.eulerAngles.y);

        GameObject slashBar = GameObject.Find("RefreshSlash");
        // The slash bar stays parked at x = 999 until a slide, then sits on the player.
        Assert.Equal(999, slashBar.transform.localPosition.x);
        Run("stick 1 0", "frames 2", "release", "frames 2");
        Assert.Equal(Player.transform.position, slashBar.transform.position);

        Touch(Item("Knife"), Player);
        Touch(Bots[0].gameObject, Player, 0.8f);
        // After a kill, RefreshKiller moves onto the player and itemUp gains a textInfo. 250
        // frames later the kill text is cleared, the textInfo is gone and one fewer Impostor
        // marker remains.
        Assert.Equal(Player.transform.position, GameObject.Find("RefreshKiller").transform.position);
        Assert.NotNull(GameObject.Find("itemUp").GetComponent<textInfo>());
        Run("frames 250");
        Assert.Equal("", Text("t_doubleKill"));
        Assert.Null(GameObject.Find("itemUp").GetComponent<textInfo>());
        Assert.Equal(4, GameObject.Find("map").GetComponentsInChildren<miniMapPic>().Count(p => p.Impostor));
    }
}

static class ControllExtensions
{
    /// <summary>
    /// Walks the direct children of the transform and returns the Animator of the one named "skin".
    /// First throws if there is none.
    /// </summary>
    public static Animator skin(this Controll c) => c.transform.Cast<Transform>().First(t => t.name == "skin").GetComponent<Animator>();
}
