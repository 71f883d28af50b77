/*
 * Builds each scene's objects in code and registers that builder with UnityHost. Loading a scene
 * by name then destroys the root objects not kept across loads and runs Build; "menu" gives the
 * menu, and any other name gives an arena. Build brackets the work between BeginScene and
 * EndScene, so behaviours added meanwhile wake together once every object exists. Templates such
 * as characters, hats, weapon skins, effects, items, map icons and grid elements go through
 * UnityHost.MakePrefab, which takes them out of the scene, so only copies made by Instantiate run.
 * Start must come first: it installs the builder, sets the store prices and loads the menu.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scenes in code, as the Unity player loads them: the objects each scene holds,
/// blank art, and plain numbers that make a round play out. Engine scenes are not written.
/// </summary>
public static class Scenes
{
    /// <summary>Starts the game as the player does: the store's prices, then the menu.</summary>
    public static void Start()
    {
        // The builder must be set before LoadScene, because the scene load invokes sceneBuilder;
        // with it unset, the load would destroy the old objects and build nothing.
        UnityHost.sceneBuilder = Build;
        // Prices are keyed by product id; a product missing from this dictionary gets an empty
        // price string when the store initializes.
        UnityPurchasing.prices["buyallskins"] = "$1.99";
        UnityPurchasing.prices["buyallhats"] = "$2.99";
        UnityHost.LoadScene("menu");
    }

    public static void Build(string name)
    {
        // While loading, AddComponent does not wake behaviours. An Awake that looks up other
        // objects therefore finds them whatever order they were made in.
        UnityHost.BeginScene();
        if (name == "menu")
        {
            Menu();
        }
        else
        {
            // Every name other than "menu" builds an arena; Arena also turns on the tutorial flag
            // when the name is "tutorial".
            Arena(name);
        }
        UnityHost.EndScene();
    }

    /// <summary>An object by name, or by a path such as skinScreen/3.</summary>
    public static GameObject Find(string path)
    {
        // The first segment is looked up among active objects by name; each later segment selects
        // a child of the previous match. For "skinScreen/3/lock", the result is the lock child of
        // the child named 3 under skinScreen, or null as soon as a segment has no match.
        string[] names = path.Split('/');
        GameObject found = GameObject.Find(names[0]);
        for (int i = 1; i < names.Length && found; i++)
        {
            GameObject child = null;
            foreach (Transform t in found.transform)
            {
                // The loop keeps overwriting, so when several children share a name the last one
                // wins.
                if (t.name == names[i]) child = t.gameObject;
            }
            found = child;
        }
        return found;
    }

    static GameObject Make(string name, Transform parent = null, string tag = "Untagged")
    {
        GameObject o = new GameObject(name) { tag = tag };
        // Setting the parent keeps the world position, so a new object made under a moved parent
        // still sits at the world origin.
        o.transform.parent = parent;
        return o;
    }

    static T Add<T>(string name, Transform parent = null) where T : Component, new()
    {
        return Make(name, parent).AddComponent<T>();
    }

    static void Menu()
    {
        Make("firstStartSettings").AddComponent<firstStartSettings>();
        Manager(true);
        Menu menu = Add<Menu>("MenuManager");
        // Both arrays hold four entries.
        menu.Levels = new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite() };
        menu.LevelHeader = new[] { "THE YARD", "THE PARK", "THE ROOF", "THE PORT" };
        Make("Main Camera", null, "MainCamera").AddComponent<Camera>();
        foreach (string text in new[] { "t_gold", "t_stage", "t_description", "t_priceSkins", "t_priceHats" })
        {
            Add<Text>(text);
        }
        Add<SpriteRenderer>("level_bg");
        Add<SpriteRenderer>("level_lock");
        Transform play = Add<ButtonZfix>("b_Play").transform;
        Text playText = Add<Text>("t_play", play);
        playText.text = "开始";
        translateLanguages languages = playText.gameObject.AddComponent<translateLanguages>();
        languages.rus = "ИГРАТЬ";
        languages.France = "JOUER";
        languages.canvass = true;
        foreach (string button in new[] { "Loading", "b_buySkins", "b_buyHats", "b_noads", "b_unlockHat" })
        {
            Make(button);
        }
        Add<ButtonClickEffect>("b_unlockSkin");
        Add<AudioSource>("s_click");
        Add<InputField>("InputField");
        Make("mainScreen");
        skinFiller skins = Add<skinFiller>("skinScreen");
        // Each filler calls GridElement separately, so the skin grid and the hat grid get their
        // own templates.
        skins.gridElement = GridElement();
        skins.gridX = 3;
        hatFiller hats = Add<hatFiller>("hatScreen");
        hats.gridElement = GridElement();
        hats.gridX = 3;
        Add<SkinPlace>("SkinPlace");
        Add<IAP.InAppManager>("InAppManager");
        Add<ADS>("ADS");
        Add<yszc>("yszc");
        Add<CheckInternet>("CheckInternet").address = "http://127.0.0.1:5080/";
    }

    static GameObject GridElement()
    {
        // The template is a root with an Image and two children, skin_ico and lock. LockSkin on
        // the lock reads its grandparent's name to choose the Skin or Hat key and its parent's
        // name as the index. For example, a copy named 3 under hatScreen hides its lock once
        // PlayerPrefs Hat3 is 1.
        GameObject grid = Make("gridElement");
        grid.AddComponent<Image>();
        Add<Image>("skin_ico", grid.transform);
        Add<LockSkin>("lock", grid.transform);
        return UnityHost.MakePrefab(grid);
    }

    static GameManager Manager(bool inMenu)
    {
        GameManager gm = Add<GameManager>("GameManager");
        gm.inMenu = inMenu;
        gm.playerSpeed = 30;
        // One jetpack template is shared by all four characters. It lies outside their
        // hierarchies, so instantiated characters keep pointing at this same prefab.
        GameObject jetpack = UnityHost.MakePrefab(Make("jetpack"));
        gm.Skins = new GameObject[4];
        for (int i = 0; i < gm.Skins.Length; i++)
        {
            // Skins index i is skin i, and GameManager.Start indexes this array with the saved
            // CurSkin, so valid values are 0 to 3.
            gm.Skins[i] = Character(i, jetpack);
        }
        gm.Hats = new GameObject[5];
        for (int i = 0; i < gm.Hats.Length; i++)
        {
            gm.Hats[i] = Make("hat" + i);
            gm.Hats[i].AddComponent<OnHatIcon>().icon = new Sprite();
            // These objects are made while loading, so their behaviours have not woken yet.
            // MakePrefab removes them before EndScene, so only instantiated copies ever run Awake.
            UnityHost.MakePrefab(gm.Hats[i]);
        }
        gm.WeaponSkins = new GameObject[4];
        for (int i = 0; i < gm.WeaponSkins.Length; i++)
        {
            gm.WeaponSkins[i] = Make("weaponSkin" + i);
            SphereCollider blade = gm.WeaponSkins[i].AddComponent<SphereCollider>();
            blade.isTrigger = true;
            blade.radius = 1;
            UnityHost.MakePrefab(gm.WeaponSkins[i]);
        }
        gm.Effects = new[] { Make("effect_death"), Make("effect_flame"), Make("effect_shot") };
        // Only effect_death, at index 0, gets TranslateDown.
        gm.Effects[0].AddComponent<TranslateDown>();
        foreach (GameObject effect in gm.Effects)
        {
            UnityHost.MakePrefab(effect);
        }
        return gm;
    }

    /// <summary>A character prefab: skin > bone > box_hat > weapon, markers, bars and labels.</summary>
    static GameObject Character(int skinIndex, GameObject jetpack)
    {
        GameObject c = Make("character" + skinIndex, null, "Player");
        Controll controll = c.AddComponent<Controll>();
        controll.Icon = new Sprite();
        controll.attackDelay = 1.5f;
        controll.attackMoveMax = 0.4f;
        controll.bonusKillerTime = 0;
        controll.jetpackPlayer = jetpack;
        // The Rigidbody makes the character a body, so the physics step reports its overlaps. The
        // capsule keeps the default radius of 0.5, against the radius of 1 given to the weapon
        // skin blades.
        c.AddComponent<Rigidbody>();
        c.AddComponent<CapsuleCollider>();
        Transform skin = Add<Animator>("skin", c.transform).transform;
        Transform boxHat = Make("box_hat", Make("bone", skin).transform).transform;
        // This field points inside the prefab's own hierarchy. Instantiate remaps such references,
        // so each copy's weapon is its own box_hat child.
        controll.weapon = Add<Animation>("weapon", boxHat).gameObject;
        Make("deadAnim", c.transform);
        Make("texture", c.transform);
        Add<SpriteRenderer>("downCircle", c.transform);
        Make("effect_speed", c.transform);
        Add<TrailRenderer>("effect_slash", c.transform);
        Make("wayCircle", c.transform);
        GameObject playerName = Make("playerName", c.transform);
        GameObject label = Make("label", playerName.transform);
        label.AddComponent<TextMesh>();
        label.AddComponent<MeshRenderer>();
        label.AddComponent<OnTextLayer>();
        playerName.AddComponent<NameMoveToHero>();
        Add<RefreshSlash>("bar", Make("RefreshSlash", c.transform).transform);
        Add<RefreshKiller>("bar", Make("RefreshKiller", c.transform).transform);
        Make("shieldEffect", c.transform);
        return UnityHost.MakePrefab(c);
    }

    static GameObject Item(string name, Vector3 position)
    {
        GameObject item = Make(name, null, "Item");
        item.transform.position = position;
        item.AddComponent<SphereCollider>().isTrigger = true;
        item.AddComponent<Rotate>().RotVector3 = new Vector3(0, 90, 0);
        return item;
    }

    static void Arena(string name)
    {
        GameManager gm = Manager(false);
        gm.tutorial = name == "tutorial";
        // The order must match WeaponItems' indexing by attackType: 0 Knife, 1 Shotgun, 2
        // Flamegun, 3 Sawchain.
        string[] weapons = { "Knife", "Shotgun", "Flamegun", "Sawchain" };
        string[] items = { "Knife", "Shotgun", "Flamegun", "Sawchain", "Speed", "Cam", "Shield", "Jetpack" };
        gm.WeaponItems = new GameObject[weapons.Length];
        for (int i = 0; i < weapons.Length; i++)
        {
            // These templates are made at the origin and then removed from the scene; NewItem
            // places copies of them at pivots.
            gm.WeaponItems[i] = UnityHost.MakePrefab(Item(weapons[i], Vector3.zero));
        }
        for (int i = 0; i < items.Length; i++)
        {
            // Eight items are spaced 45 degrees apart on a ring of radius 5; Ring(2, 8, 5) gives
            // about (5, 0, 0).
            Item(items[i], Ring(i, items.Length, 5));
        }
        for (int i = 0; i < 6; i++)
        {
            // GameManager.Start spawns one character per active Respawn, so these six points give
            // six characters, the first of them the player.
            Make("Respawn", null, "Respawn").AddComponent<Respawn>().transform.position = Ring(i, 6, 8);
        }
        for (int i = 0; i < 8; i++)
        {
            GameObject pivot = Make("pivot", null, "Pivot");
            // These eight pivots are the spots where NewItem drops weapon copies.
            pivot.transform.position = Ring(i, 8, 10);
            pivot.AddComponent<MeshRenderer>();
            pivot.AddComponent<removeRender>();
        }
        GameObject wall = Make("wall");
        wall.layer = LayerMask.NameToLayer("Wall");
        wall.transform.position = new Vector3(0, 0, 12);
        // The collider counts as a circle of radius 2 on the ground, at distance 12 along z from
        // the centre, on the layer named Wall.
        wall.AddComponent<BoxCollider>().radius = 2;
        miniMap map = Add<miniMap>("map");
        map.imposter = MapIcon("icon_player");
        map.itm = MapIcon("icon_item");
        GameObject cam = Make("Main Camera", null, "MainCamera");
        cam.AddComponent<Camera>();
        cam.AddComponent<CameraMovement>().speed = 3;
        foreach (string sound in new[] { "s_steps", "s_slide", "s_getSword", "s_gunreload", "s_flame", "s_chainsaw", "s_speedUp", "s_iOther", "s_iShield", "s_kill", "s_death", "s_kickHit", "s_shotgun" })
        {
            Add<AudioSource>(sound);
        }
        Add<Text>("t_itemUp", Make("itemUp").transform);
        Add<Text>("t_doubleKill");
        // There is one row per spawned character: place p fills ResultRows[p - 1].
        gm.ResultRows = new GameObject[6];
        for (int i = 0; i < gm.ResultRows.Length; i++)
        {
            gm.ResultRows[i] = Make("placePlaneMenu");
            gm.ResultRows[i].AddComponent<Image>();
            gm.ResultRows[i].AddComponent<placePlaneMenu>();
            Add<Text>("t_num", gm.ResultRows[i].transform);
            Add<Text>("t_playerName", gm.ResultRows[i].transform);
            Add<Text>("t_playerKills", gm.ResultRows[i].transform);
        }
    }

    static GameObject MapIcon(string name)
    {
        GameObject icon = Make(name);
        icon.AddComponent<Image>();
        icon.AddComponent<miniMapPic>();
        return UnityHost.MakePrefab(icon);
    }

    static Vector3 Ring(int i, int count, float radius)
    {
        // The angle runs from +z toward +x: Ring(0, 6, 8) is (0, 0, 8), and Ring(3, 6, 8) is about
        // (0, 0, -8).
        float a = i * 2 * 3.14159f / count;
        return new Vector3(Mathf.Sin(a) * radius, 0, Mathf.Cos(a) * radius);
    }
}
