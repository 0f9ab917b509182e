/*
 * Drives the menu and game scenes through the inherited helpers and checks the results. Load runs
 * a scene for one frame, Do sends player commands such as look, click and wait, and Screen returns
 * only the text that the screen command appends to the captured console log. Each test starts from
 * a fresh scene load. It sets up what it needs through static fields, Ordered, Make or reflection,
 * and then asserts on that log text or on live scene objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests : Play
{
    /// <summary>
    /// Assertions append this to a value so it must match a whole log line, for example a timer
    /// text without a trailing " (red)".
    /// </summary>
    private static readonly string NL = Environment.NewLine;

    [Fact]
    public void MenuHidesItsLoadingPanelPlaysMusicAndKeepsOneLocation()
    {
        Load("Menu");
        // Taken before the round trip to Game and back, so the later check can tell whether the
        // menu made a second Location.
        GameObject location = GameObject.FindGameObjectWithTag("Location");
        Load("Game");
        Load("Menu");

        Assert.Null(GameObject.Find("LoadingPanel"));
        Assert.Contains("Audio: music MenuMusic (loop)", log.ToString());
        // Uses != rather than Assert.NotNull, so the GameObject type's own equality operator
        // decides.
        Assert.True(location != null);
        // Hiding the first Location leaves FindGameObjectWithTag able to see only another one, and
        // it is shown again before the assertion whichever way the check goes.
        location.SetActive(false);
        bool another = GameObject.FindGameObjectWithTag("Location") != null;
        location.SetActive(true);
        Assert.False(another);
    }

    [Fact]
    public void LoadingASceneShowsItsPanelThenFindsTheNewManager()
    {
        Load("Menu");
        // Kept so the manager found after the switch can be shown to be a different instance.
        LoadingManager menuLoader = LoadingManager.Instance;
        menuLoader.LoadSceneAsync("Game");
        // The panel is checked right after the call, before any frame runs.
        Assert.NotNull(GameObject.Find("LoadingPanel"));
        Engine.RunFrame(Program.FrameLength);

        Assert.Null(GameObject.Find("Play"));
        Assert.True(GameManager.Instance != null);
        Assert.True(LoadingManager.Instance != null && LoadingManager.Instance != menuLoader);
    }

    [Fact]
    public void GameStartsNeutralWithTraysHelpAndTheFirstCustomerAtTable0()
    {
        // Money and time scale are set to other values first, so the asserts below show the game
        // scene resets them to 0 and 1.
        GameManager.Money = 7;
        Time.timeScale = 0f;
        Load("Game");
        string screen = Screen();

        Assert.Contains("Image Mood: MoodNeutral", screen);
        Assert.Contains("Text Money: 0", screen);
        Assert.Contains("Text HelpText: Turn on the water for the udon.", screen);
        Assert.Contains("Image HelpImage: HelpWater", screen);
        Assert.Equal(1f, Time.timeScale);
        Assert.Contains("Audio: music GameMusic (loop)", log.ToString());
        Assert.Single(TrayOf("OrderTable0").GetContainedItems());
        Assert.Single(TrayOf("OrderTable1").GetContainedItems());
        Assert.Null(GameObject.Find("TestCube"));
        // No order exists until three seconds have been waited.
        Assert.Null(GameManager.Instance.currentOrder);
        Do("wait 3");
        Assert.NotNull(GameManager.Instance.currentOrder);
        // A tray on table 1 produces no "Match" line, while one on table 0 does, which shows the
        // first customer sits at table 0.
        TrayOf("ClientTable1").PlaceObject(Make<Tray>("Tray", ""));
        Do("wait 1");
        Assert.DoesNotContain("Match", log.ToString());
        TrayOf("ClientTable0").PlaceObject(Make<Tray>("Tray", ""));
        Do("wait 1");
        Assert.Contains("Match = 0", log.ToString());
    }

    [Fact]
    public void NewOrderShowsItsDishesAndTheTimerCountsDownToZero()
    {
        Load("Game");
        // This is called before any order exists, and the help text asserted below is still the
        // first step's.
        Tutorial.Instance.UpdateHelp("UdonWater");
        Do("wait 3");
        Order order = GameManager.Instance.currentOrder;
        Transform panel = GameObject.Find("ContainerPanel").transform;
        // Each child of the order panel yields its sprite name, or "-" when it has no sprite, so
        // blank separators show in the sequence.
        IEnumerable<string> shown = Enumerable.Range(0, panel.childCount)
            .Select(i => panel.GetChild(i).GetComponent<Image>().sprite)
            .Select(sprite => sprite == null ? "-" : sprite.name);
        string screen = Screen();

        // Expected layout: drink sprite, blank, Udon header and its ingredients, blank, Sushi
        // header and its ingredients.
        Assert.Equal(new[] { "Drink" + order.drink, "-", "Udon" }.Concat(order.udon).Concat(new[] { "-", "Sushi" }).Concat(order.sushi), shown);
        Assert.Contains("Animator OrderPanel: Open", log.ToString());
        Assert.Contains("Text OrderTimer: Time: 07:01" + NL, screen);
        Assert.Contains("Text HelpText: Turn on the water for the udon.", screen);
        Assert.Contains("Button HelpButton", screen);
        // 07:01 is 421 seconds, and after 390 more seconds it reads 00:31, still not red.
        Do("wait 390");
        Assert.Contains("Text OrderTimer: Time: 00:31" + NL, Screen());
        Do("wait 1");
        // One second later, at 00:30, the text turns red.
        Assert.Contains("Text OrderTimer: Time: 00:30 (red)", Screen());
        // Forty more seconds would pass zero, but the timer is expected to stay at 00:00.
        Do("wait 40");
        Assert.Contains("Text OrderTimer: Time: 00:00 (red)", Screen());
    }

    [Fact]
    public void ServingScoresPaysRecyclesTheOtherTableAndBringsTheNextCustomer()
    {
        Load("Game");
        Do("wait 3");
        Ordered(0, new[] { "Fish" }, new[] { "Tomato", "Mustard" });
        // Takes a drink from the shop and puts it in the tray on order table 0, picks that tray
        // up, and places it on client table 0.
        Do("look ShopTray/Drink(Clone)", "click Hand", "look OrderTable0/Tray(Clone)", "click Hand", "click Hand",
            "look ClientTable0", "click Hand", "wait 0.5");
        string screen = Screen();

        // Both lines must be adjacent in the log.
        Assert.Contains("Match = 1" + NL + "Mistakes = 3", log.ToString());
        Assert.Contains("Text Money: 55", screen);
        Assert.Contains("Text FloatingText(Clone): 55" + NL, screen);
        Assert.Contains("Image Mood: MoodNeutral", screen);
        Assert.Contains("Animator OrderPanel: Close", log.ToString());
        Assert.DoesNotContain("Button ReopenOrder", screen);
        // Half a second after serving, the tray is still on the client table.
        Assert.Single(TrayOf("ClientTable0").GetContainedItems());
        Do("wait 1");
        // One second later the order timer text is empty.
        Assert.Contains("Text OrderTimer: " + NL, Screen());
        Do("wait 5");
        Assert.NotNull(GameManager.Instance.currentOrder);
        // Serving the second customer clears the order. It also empties client table 0 and returns
        // a tray to order table 0.
        Do("look OrderTable1/Tray(Clone)", "click Hand", "look ClientTable1", "click Hand");
        Assert.Null(GameManager.Instance.currentOrder);
        Assert.Empty(TrayOf("ClientTable0").GetContainedItems());
        Assert.Single(TrayOf("OrderTable0").GetContainedItems());
        Assert.Single(TrayOf("ClientTable1").GetContainedItems());
    }

    [Fact]
    public void OnlyTheFirstDrinkPlateAndUdonCountAndAWrongTagIsAMistake()
    {
        Load("Game");
        Do("wait 3");
        Ordered(2, new[] { "Egg" }, new[] { "Fish", "Mustard" });
        // Holds two drinks, two plates and two bowls, where each first one differs from the second
        // only where the test name says the extras are ignored.
        TrayOf("ClientTable0").PlaceObject(Make<Tray>("Tray", "",
            Make<Item>("Drink2", ""), Make<Item>("Drink2", ""),
            Make<Tray>("Plate", "", Make<Item>("Sushi", "Fish Mayonnaise")),
            Make<Tray>("Plate", "", Make<Item>("Sushi", "Fish Mustard")),
            Make<Item>("UdonReady", "Egg"), Make<Item>("UdonReady", "Egg")));
        Do("wait 0.1");

        Assert.Contains("Match = 3" + NL + "Mistakes = 1", log.ToString());
    }

    [Theory]
    [InlineData(8, "perfect", "MoodHappy", 50)]
    [InlineData(2, "perfect", "MoodGlad", 45)]
    [InlineData(-2, "drink", "MoodNeutral", 40)]
    [InlineData(-3, "drink", "MoodAngry", 35)]
    [InlineData(-9, "drink", "MoodFurious", 30)]
    [InlineData(0, "empty", "MoodNeutral", 0)]
    public void MoodBandGivesItsBonusInThePrice(int mood, string serve, string sprite, int price)
    {
        Load("Game");
        Do("wait 3");
        Ordered(0, new[] { "Egg" }, new[] { "Tomato" });
        // The private field is set by its name, so renaming mood in GameManager breaks this test.
        typeof(GameManager).GetField("mood", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(GameManager.Instance, mood);
        List<Item> served = new List<Item>();
        // "empty" serves a bare tray, "drink" serves only Drink0, and "perfect" adds the ordered
        // sushi plate and udon bowl.
        if (serve != "empty")
            served.Add(Make<Item>("Drink0", ""));
        if (serve == "perfect")
            served.AddRange(new Item[] { Make<Tray>("Plate", "", Make<Item>("Sushi", "Tomato")), Make<Item>("UdonReady", "Egg") });
        TrayOf("ClientTable0").PlaceObject(Make<Tray>("Tray", "", served.ToArray()));
        Do("wait 0.5");
        string screen = Screen();

        Assert.Contains("Image Mood: " + sprite, screen);
        Assert.Equal(price, GameManager.Money);
        // A price of zero or less is shown in red.
        Assert.Contains("Text FloatingText(Clone): " + price + (price <= 0 ? " (red)" : "") + NL, screen);
        // Of these rows, only mood -9 is expected to bring up the lose panel.
        Assert.Equal(mood == -9, GameObject.Find("LosePanel") != null);
    }

    [Fact]
    public void LoseEventShowsThePanelStopsTimeAndShowsTheAd()
    {
        Load("Game");
        // Fires the event directly, without playing to a loss.
        EventManager.TriggerEvent("Lose");

        Assert.NotNull(GameObject.Find("LosePanel"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("Ad: lose", log.ToString());
    }

    [Fact]
    public void HandsPickDropAndUseOnlyWhereAllowedWithButtonsAndGlow()
    {
        Load("Game");
        // The shop tray's first item is the drink that the look commands aim at.
        Item drink = TrayOf("ShopTray").GetContainedItems()[0];
        Do("look ShopTray/Drink(Clone)");
        string screen = Screen();
        Assert.True(Glows(drink, 1));
        Assert.Contains("Button Hand", screen);
        Assert.DoesNotContain("Button Use", screen);
        // Hand pressed as the view turns away: the press is not kept for a later look.
        GameManager.Instance.ButtonHand();
        Do("look Shop", "look ShopTray/Drink(Clone)");
        // The press happened before the look, so the drink stays in the shop.
        Assert.Equal(TrayOf("ShopTray"), drink.CurrentContainer);
        Do("look Shop");
        Assert.False(Glows(drink, 1));
        Do("look ShopTray/Drink(Clone)", "click Hand");
        Assert.Equal("HandPosition", drink.transform.parent.name);

        // A client table takes no drink, and a full order table no tray.
        Do("look ClientTable0", "click Hand");
        // Glow 0 on a refusing target, with no Hand button, while the drink stays in the hand.
        Assert.True(Glows(TrayOf("ClientTable0"), 0));
        Assert.DoesNotContain("Button Hand", Screen());
        Assert.Equal("HandPosition", drink.transform.parent.name);
        // Puts the drink into the tray on order table 0 and picks the tray up, but order table 1
        // already holds a tray and refuses it.
        Do("look OrderTable0/Tray(Clone)", "click Hand", "click Hand", "look OrderTable1", "click Hand");
        Tray tray = (Tray)drink.CurrentContainer;
        Assert.Equal("HandPosition", tray.transform.parent.name);
        // Order table 0 is now empty, so it accepts the tray back.
        Do("look OrderTable0", "click Hand");
        Assert.Equal(TrayOf("OrderTable0"), tray.CurrentContainer);

        Item bowl = Make<Item>("UdonReady", "Egg");
        bowl.transform.position = new Vector3(-1f, 0f, 0f);
        // Holding Mustard while looking at a drink offers no Use button.
        Do("look Shelf/Mustard", "click Hand", "look OrderTable0/Tray(Clone)/Drink(Clone)");
        Assert.DoesNotContain("Button Use", Screen());
        Do("look UdonReady");
        Assert.Contains("Button Use", Screen());
        Do("click Use");
        // Using Mustard on the bowl adds it to the bowl's info after "Egg".
        Assert.Equal("Egg Mustard", bowl.info);
    }

    [Fact]
    public void ShopPlacesItsStockFreeAndBuysOnlyWithMoneyAndRoom()
    {
        Load("Game");
        Tray shopTray = TrayOf("ShopTray");
        Do("look Shop", "click Use");
        // The starting stock item is there at no cost, with money still 0.
        Assert.Single(shopTray.GetContainedItems());
        Assert.Equal(0, GameManager.Money);
        // A purchase with no money plays the Denied sound and logs no analytics.
        Assert.Contains("Audio: sound Denied", log.ToString());
        Assert.DoesNotContain("Analytics", log.ToString());

        GameManager.Money = 15;
        Do("click Use");
        // At 15, one purchase leaves 5, so the item costs 10.
        Assert.Equal(5, GameManager.Money);
        Assert.Contains("Analytics: Buy Item" + NL + "Audio: sound Buy", log.ToString());
        Assert.Equal(2, shopTray.GetContainedItems().Length);
        GameManager.Money = 15;
        Do("click Use");
        // With two items on the tray, the purchase is refused even with money, and nothing is
        // spent.
        Assert.Equal(15, GameManager.Money);
        Assert.Equal(2, shopTray.GetContainedItems().Length);
    }

    [Theory]
    [InlineData("Fish", "", "Tomato", "Mustard",
        "UdonWater 1 Rice 1 Noodles 3 FishSolid 5 FishSliced 7 Stove 8 WaterPan 9 RicePan 10 Stove 11 Rice 12 TomatoSliced 14 Mustard 15 Nori 16 Sushi 17 None 0")]
    [InlineData("Egg", "Kepchuk", "Fish", "",
        "UdonWater 1 Noodles 2 Egg 4 Stove 4 EggCutted 6 Kepchuk 7 Stove 8 WaterPan 9 RicePan 10 Stove 11 Rice 13 FishSliced 15")]
    public void TutorialAdvancesOnlyOnTheExpectedStepForTheOrder(string udon, string udonSauce, string sushi, string sushiSauce, string steps)
    {
        Load("Game");
        Do("wait 3");
        // Empty sauce names are dropped, so the order lists only real ingredients.
        Ordered(0, new[] { udon, udonSauce }.Where(s => s != "").ToArray(), new[] { sushi, sushiSauce }.Where(s => s != "").ToArray());
        Tutorial tutorial = Tutorial.Instance;
        // Pairs of help event and expected step. An event that is not the one the current step
        // expects leaves the step unchanged, for example "Rice 1" right after "UdonWater 1".
        string[] pairs = steps.Split(' ');
        for (int i = 0; i < pairs.Length; i += 2)
        {
            tutorial.UpdateHelp(pairs[i]);
            int step = int.Parse(pairs[i + 1]);
            Assert.Equal(step, tutorial.currentStep);
            Assert.Equal(tutorial.tutorialTexts[step], tutorial.helpText.text);
            Sprite sprite = tutorial.tutorialSprites[step];
            // The help image is shown only when the step has a sprite.
            Assert.Equal(sprite != null, tutorial.helpImage.gameObject.activeSelf);
            Assert.True(sprite == null || tutorial.helpImage.sprite == sprite);
        }
    }

    [Fact]
    public void PanelsOpenAndCloseAndPauseStopsTheTimer()
    {
        Load("Game");
        // Closing with no order yet offers no reopen button.
        Do("click OrderClose");
        Assert.Null(GameObject.Find("ReopenOrder"));
        Do("wait 3", "click OrderClose");
        Assert.Contains("Animator OrderPanel: Close", log.ToString());
        Do("click ReopenOrder");
        Assert.Null(GameObject.Find("ReopenOrder"));
        // One Open comes from the order's arrival and one from the reopen.
        Assert.Equal(2, Regex.Matches(log.ToString(), "OrderPanel: Open").Count);
        Do("click HelpButton", "click HelpClose");
        Assert.Contains("Animator HelpPanel: Open" + NL + "Animator HelpPanel: Close", log.ToString());

        Do("click Pause");
        string paused = Screen();
        Do("wait 5");
        // While paused, five seconds change nothing on screen.
        Assert.Equal(paused, Screen());
        Do("click Resume", "wait 2");
        Assert.NotEqual(paused, Screen());
    }
}
