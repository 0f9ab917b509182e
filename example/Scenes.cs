// The start's scenes, built in code from the game's classes as Unity's loader would: objects made,
// their serialized fields set, and only then activated. Prefabs wait under an inactive holder.
// Art and sound are blank placeholders named after what they show.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Name of the last scene opened; Program's screen command prints it.
    /// </summary>
    public static string current;
    /// <summary>
    /// Every parentless object that Make creates in the scene being built; Open activates them all
    /// together.
    /// </summary>
    private static List<GameObject> roots;

    /// <summary>
    /// Tutorial steps, index for index with helpArt: both hold 18 entries.
    /// </summary>
    private static readonly string[] helpTexts =
    {
        "Turn on the water for the udon.", "Put the noodles into the water.", "Take an egg.",
        "Take a fish.", "Cut the egg.", "Slice the fish.", "Add the sauce to the udon.",
        "The udon is ready. Go to the stove.", "Pour water into the pan.", "Put the rice into the pan.",
        "Turn on the stove.", "Take the cooked rice.", "Slice a tomato.", "Slice a fish.",
        "Add the sauce to the sushi.", "Take a nori sheet.", "Roll the sushi.", "Serve the order."
    };
    /// <summary>
    /// A null entry gives that step no sprite; any other entry becomes a sprite named "Help" plus
    /// the entry, such as "HelpWater".
    /// </summary>
    private static readonly string[] helpArt =
    {
        "Water", "Noodles", "Egg", "Fish", "EggCut", "FishCut", "Sauce", null, "WaterPan", "RicePan",
        "Stove", "Rice", "TomatoCut", "FishCut", "Sauce", "Nori", "Sushi", null
    };

    public static void Register()
    {
        // Engine.RunFrame calls the builder named in a pending load after destroying every root
        // that is not kept.
        Engine.Scenes["Menu"] = Menu;
        Engine.Scenes["Game"] = Game;
    }

    private static void Menu()
    {
        // A fresh list, so Open activates only this scene's roots.
        roots = new List<GameObject>();
        Audio();
        GameObject prefabs = Prefabs();
        // Parented to the inactive prefab holder, the location stays inactive; MenuManager gets it
        // as its prefab.
        GameObject location = Make("Location", prefabs);
        location.tag = "Location";
        GameObject canvas = Make("Canvas");
        GameObject loadingPanel = Panel("LoadingPanel", canvas);
        // The same loading panel goes to both managers.
        Set(Make("LoadingManager").AddComponent<LoadingManager>(), "loadingPanel", loadingPanel);
        Set(Make("MenuManager").AddComponent<MenuManager>(), "loadingPanel", loadingPanel, "locationPrefab", location, "musicName", "MenuMusic");
        MakeButton("Play", canvas, () => LoadingManager.Instance.LoadSceneAsync("Game"));
        Open("Menu");
    }

    private static void Game()
    {
        roots = new List<GameObject>();
        Audio();
        GameObject prefabs = Prefabs();
        GameObject canvas = Make("Canvas");
        GameManager manager = Make("GameManager").AddComponent<GameManager>();

        Tray trayPrefab = MakeItem<Tray>("Tray", prefabs, 0f, "Tray", true);
        Set(trayPrefab, "capacity", 3, "allowedTypes", new[] { "Drink0", "Drink1", "Drink2", "Drink3", "Drink4", "Plate", "UdonReady" });
        GameObject drinkPrefab = MakeItem<Item>("Drink", prefabs, 0f, "Drink0", true).gameObject;
        GameObject floatingText = Make("FloatingText", prefabs);
        // The label sits on the FloatingText object itself, so a copy made by Instantiate points
        // at its own label.
        Set(floatingText.AddComponent<FloatingText>(), "label", floatingText.AddComponent<Text>());

        GameObject player = Make("Player");
        // The MainCamera tag makes Camera.main, and so Program's look command, find the player.
        player.tag = "MainCamera";
        player.AddComponent<Camera>();
        GameObject hand = Make("HandPosition", player);
        // The hand sits one unit below the camera, which stays at the origin.
        hand.transform.localPosition = new Vector3(0f, -1f, 0f);
        Set(player.AddComponent<PlayerController>(), "handPosition", hand.transform);

        // Tables stand around the camera at these angles. Table drops the last character of each
        // name for its typeName, so both order tables are "OrderTable".
        Tray[] orderTables = { Table("OrderTable0", 120f, true), Table("OrderTable1", 160f, true) };
        Tray[] clientTables = { Table("ClientTable0", 200f, false), Table("ClientTable1", 240f, false) };
        BotController[] bots = { Make("Bot0").AddComponent<BotController>(), Make("Bot1").AddComponent<BotController>() };

        // Parentless, so these are scene roots, placed at angles 0, 40 and 80 degrees.
        ShopMini shop = MakeItem<ShopMini>("Shop", null, 0f, "Shop", false);
        Tray shopTray = MakeItem<Tray>("ShopTray", null, 40f, "ShopTray", false);
        Set(shopTray, "capacity", 2, "allowedTypes", new[] { "Drink0" });
        // Pairs for Set: the drink prefab, a price of 10, the price label made under the shop, the
        // tray it fills and a count of 1.
        Set(shop, "prefab", drinkPrefab, "price", 10, "priceText", Make("ShopPrice", shop.gameObject).AddComponent<Text>(), "tray", shopTray, "initialCount", 1);
        Tray shelf = MakeItem<Tray>("Shelf", null, 80f, "Shelf", false);
        Set(shelf, "capacity", 3, "allowedTypes", new[] { "Sauce" });
        Sauce mustard = MakeItem<Sauce>("Mustard", null, 0f, "Sauce", true);
        Set(mustard, "info", "Mustard", "usableOn", new[] { "UdonReady", "Sushi" });
        // Placing reparents the bottle under the shelf and stacks it 0.25 up, replacing the
        // position MakeItem gave it. It stays in roots, so Open still activates it after the
        // shelf.
        shelf.PlaceObject(mustard);

        Set(Make("TestActivator").AddComponent<TestActivator>(), "testObjects", new[] { Make("TestCube") });
        // Each scene builds its own LoadingManager with its own loading panel.
        Set(Make("LoadingManager").AddComponent<LoadingManager>(), "loadingPanel", Panel("LoadingPanel", canvas));

        GameObject orderPanel = Make("OrderPanel", canvas);
        orderPanel.AddComponent<Animator>();
        Make("ContainerPanel", orderPanel);
        MakeButton("OrderClose", orderPanel, () => manager.ShowOrderPanel(false));
        GameObject helpPanel = Make("HelpPanel", canvas);
        helpPanel.AddComponent<Animator>();
        Text helpText = Make("HelpText", helpPanel).AddComponent<Text>();
        Image helpImage = Make("HelpImage", helpPanel).AddComponent<Image>();
        MakeButton("HelpClose", helpPanel, () => manager.ShowHelpPanel(false));
        GameObject losePanel = Make("LosePanel", canvas);
        Make("LoseText", losePanel).AddComponent<Text>().text = "The customers have gone. You lose.";
        MakeButton("PlayAgain", losePanel, () => LoadingManager.Instance.LoadSceneAsync("Game"));
        MakeButton("MainMenu", losePanel, () => LoadingManager.Instance.LoadSceneAsync("Menu"));
        // The lose panel starts hidden under the active canvas.
        losePanel.SetActive(false);

        // Every field GameManager needs, as name and value pairs; the manager's Awake has not run
        // yet because its root is still inactive. Pictures under the prefab holder stay inactive
        // as templates. The five drink sprites, Drink0 to Drink4, match the tray's allowed drink
        // types.
        Set(manager,
            "buttonShowOrder", MakeButton("ReopenOrder", canvas, () => manager.ShowOrderPanel(true), false),
            "orderTimerText", Make("OrderTimer", canvas).AddComponent<Text>(),
            "orderPanel", orderPanel.transform,
            "helpPanel", helpPanel.transform,
            "helpText", helpText,
            "helpImage", helpImage,
            "helpButton", MakeButton("HelpButton", canvas, () => manager.ShowHelpPanel(true), false),
            "emptyImage", Picture("EmptyImage", prefabs, null).gameObject,
            "bigImage", Picture("BigImage", prefabs, null).gameObject,
            "smallImage", Picture("SmallImage", prefabs, null).gameObject,
            "udonSprite", Art("Udon"), "sushiSprite", Art("Sushi"), "fishSprite", Art("Fish"),
            "eggSprite", Art("Egg"), "tomatoSprite", Art("Tomato"),
            "sauceSprites", new[] { Art("Mustard"), Art("Kepchuk"), Art("Mayonnaise") },
            "drinkSprites", Enumerable.Range(0, 5).Select(i => Art("Drink" + i)).ToArray(),
            "moodImage", Picture("Mood", canvas, null),
            "moodSprites", new[] { Art("MoodFurious"), Art("MoodAngry"), Art("MoodNeutral"), Art("MoodGlad"), Art("MoodHappy") },
            "moneyText", Make("Money", canvas).AddComponent<Text>(),
            "floatingTextSpawnpoint", Make("FloatingTextSpawn", canvas).transform,
            "floatingTextPrefab", floatingText,
            "buttonHand", MakeButton("Hand", canvas, manager.ButtonHand, false),
            "buttonUse", MakeButton("Use", canvas, manager.ButtonUse, false),
            "handableTrayPrefab", trayPrefab.gameObject,
            "orderTables", orderTables,
            "tutorialTexts", helpTexts,
            "tutorialSprites", helpArt.Select(art => art == null ? null : Art("Help" + art)).ToArray(),
            "bots", bots,
            "clientTables", clientTables,
            "losePanel", losePanel);
        MakeButton("Pause", canvas, () => manager.ButtonPause(true));
        MakeButton("Resume", canvas, () => manager.ButtonPause(false));
        // Opened last, so each behaviour's Awake and OnEnable run only after every field above is
        // set.
        Open("Game");
    }

    // A scene root starts inactive and is activated with the others once the scene is filled.
    private static GameObject Make(string name, GameObject parent = null)
    {
        GameObject made = new GameObject(name);
        if (parent == null)
        {
            // Only roots start inactive; a child stays active itself and waits on its root.
            made.SetActive(false);
            roots.Add(made);
        }
        else
        {
            // Passing false keeps the child's local position at zero under its parent.
            made.transform.SetParent(parent.transform, false);
        }
        return made;
    }

    private static void Open(string scene)
    {
        current = scene;
        foreach (GameObject root in roots)
            root.SetActive(true);
    }

    private static GameObject Prefabs()
    {
        // Made without Make, so the holder is not in roots and Open never activates it. What lies
        // under it stays inactive, while Instantiate copies keep the children's own active state.
        GameObject holder = new GameObject("Prefabs");
        holder.SetActive(false);
        return holder;
    }

    private static GameObject Audio()
    {
        // Each scene builds its own Audio; once the old one is destroyed, AudioManager's cached
        // instance compares equal to null, so it finds this one.
        GameObject audio = Make("Audio");
        string[] clips = { "MenuMusic", "GameMusic", "Pick", "Drop", "Buy", "Denied" };
        // The first AudioSource added becomes the music source, the second the sound source.
        Set(audio.AddComponent<AudioManager>(), "clips", clips.Select(clip => new AudioClip { name = clip }).ToArray(),
            "musicSource", audio.AddComponent<AudioSource>(), "soundSource", audio.AddComponent<AudioSource>());
        return audio;
    }

    // Sets serialized fields, private ones of base classes too, from name and value pairs.
    public static void Set(object target, params object[] fields)
    {
        // Steps two at a time: fields[i] is a field name, fields[i + 1] its value.
        for (int i = 0; i < fields.Length; i += 2)
        {
            FieldInfo field = null;
            // Climbs from the runtime type through its base types until one declares the field,
            // since GetField does not return private fields of a base class. A name that no type
            // declares leads to an exception once the climb passes object.
            for (Type type = target.GetType(); field == null; type = type.BaseType)
                field = type.GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // The value must fit the field's type, such as int for capacity and string[] for
            // allowedTypes, or SetValue throws.
            field.SetValue(target, fields[i + 1]);
        }
    }

    private static Sprite Art(string name)
    {
        // A blank sprite that carries only a name, which the screen command prints.
        return new Sprite { name = name };
    }

    private static Image Picture(string name, GameObject parent, string art)
    {
        Image image = Make(name, parent).AddComponent<Image>();
        image.sprite = art == null ? null : Art(art);
        return image;
    }

    private static GameObject Panel(string name, GameObject parent)
    {
        // Every loading panel shows the "Loading" sprite and starts hidden.
        GameObject panel = Picture(name, parent, "Loading").gameObject;
        panel.SetActive(false);
        return panel;
    }

    private static GameObject MakeButton(string name, GameObject parent, Action onClick, bool active = true)
    {
        GameObject button = Make(name, parent);
        button.AddComponent<Button>().onClick = onClick;
        // Passing false hides the button, so click cannot reach it and screen does not list it
        // until it is activated.
        button.SetActive(active);
        return button;
    }

    // Things the player looks at stand around the camera, one unit away, at the given angle.
    private static T MakeItem<T>(string name, GameObject parent, float angle, string typeName, bool handable) where T : Item, new()
    {
        GameObject thing = Make(name, parent);
        // Degrees to radians, then a point on the unit circle around the origin: angle 0 gives (0,
        // 0, 1), and angle 90 gives (1, 0, 0).
        float radians = angle * (float)Math.PI / 180f;
        thing.transform.localPosition = new Vector3((float)Math.Sin(radians), 0f, (float)Math.Cos(radians));
        // The player's ray hits things through this small sphere; Item.Pick and Drop turn it off
        // and on.
        thing.AddComponent<SphereCollider>().radius = 0.1f;
        GameObject[] glow = { Make("Glow0", thing), Make("Glow1", thing) };
        // Both glow children start off; Item.Select turns on at most one.
        glow[0].SetActive(false);
        glow[1].SetActive(false);
        T item = thing.AddComponent<T>();
        Set(item, "typeName", typeName, "isHandable", handable, "glowObjects", glow);
        return item;
    }

    // An order table takes one tray that may be picked; a client table takes one and keeps it.
    private static Tray Table(string name, float angle, bool canPick)
    {
        // The typeName drops the name's last character: "ClientTable1" becomes "ClientTable".
        Tray table = MakeItem<Tray>(name, null, angle, name.Substring(0, name.Length - 1), false);
        // Tables accept only trays, one each by Tray's default capacity; only order tables let a
        // tray be picked back up.
        Set(table, "allowedTypes", new[] { "Tray" }, "canPickItems", canPick);
        return table;
    }
}
