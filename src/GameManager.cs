/*
 * Runs one round of the kitchen game. It subscribes to EventManager events for new orders, the
 * hand and use button visibility, UI refresh and losing, and unsubscribes on disable. CreateOrder
 * makes a random Order, draws it into the order panel and starts the OrderTimer coroutine.
 * CheckOrder receives what the two alternating bots hand in, grades it against currentOrder,
 * changes Mood and pays out. Mood is clamped to -10..10 and sets the mood sprite and a price
 * bonus; reaching -10 ends the game through Lose. Money is static and each assignment raises
 * "UpdateUI".
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    private static GameManager instance;
    /// <summary>
    /// Found by a scene search on first access and cached. It stays null while no GameManager
    /// exists in the scene.
    /// </summary>
    public static GameManager Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType<GameManager>();
            return instance;
        }
    }
    [SerializeField]
    private GameObject buttonShowOrder;
    [SerializeField]
    private Text orderTimerText;
    [SerializeField]
    private Transform orderPanel;
    public Order currentOrder = null;
    private bool orderPanelVisible = false;
    [SerializeField]
    private Transform helpPanel;
    private bool helpPanelVisible = false;
    [SerializeField]
    private Text helpText;
    [SerializeField]
    private Image helpImage;
    [SerializeField]
    private GameObject helpButton;
    [SerializeField]
    private GameObject emptyImage;
    [SerializeField]
    private GameObject bigImage;
    [SerializeField]
    private GameObject smallImage;
    [SerializeField]
    private Sprite udonSprite;
    [SerializeField]
    private Sprite sushiSprite;
    [SerializeField]
    private Sprite fishSprite;
    [SerializeField]
    private Sprite eggSprite;
    [SerializeField]
    private Sprite tomatoSprite;
    [SerializeField]
    private Sprite[] sauceSprites;
    [SerializeField]
    private Sprite[] drinkSprites;
    [SerializeField]
    private Image moodImage;
    [SerializeField]
    private Sprite[] moodSprites;
    [SerializeField]
    private Text moneyText;
    [SerializeField]
    private Transform floatingTextSpawnpoint;
    [SerializeField]
    private GameObject floatingTextPrefab;
    [SerializeField]
    private GameObject buttonHand;
    [SerializeField]
    private GameObject buttonUse;
    [SerializeField]
    private GameObject handableTrayPrefab;
    [SerializeField]
    private Tray[] orderTables;
    /// <summary>
    /// Seconds left on the current order. OrderTimer counts it down from 422 and holds it at zero,
    /// and CheckOrder reads it to reward or punish speed.
    /// </summary>
    private int orderTimer;
    [Header("Туториал")]
    [SerializeField]
    private string[] tutorialTexts;
    [SerializeField]
    private Sprite[] tutorialSprites;
    private int currentStep;
    [Header("Боты")]
    [SerializeField]
    private BotController[] bots;
    [SerializeField]
    private Tray[] clientTables;
    /// <summary>
    /// Index 0 or 1 into bots, toggled modulo 2 on every hand-in.
    /// </summary>
    private int currentBot;
    [SerializeField]
    private GameObject losePanel;

    /// <summary>
    /// Price adjustment chosen by the Mood setter: -10, -5, 0, 5 or 10.
    /// </summary>
    private int bonusForMood = 0;

    private int mood;
    /// <summary>
    /// The setter sorts the value into five buckets. At or below -10 it clamps to -10 with sprite 0
    /// and bonus -10, and calls Lose. From -9 to -4 it uses sprite 1 and bonus -5. From -3 to 3 it
    /// uses sprite 2 and bonus 0. From 4 to 9 it uses sprite 3 and bonus 5. At 10 or above it
    /// clamps to 10 with sprite 4 and bonus 10. For example, 2 followed by -5 gives -3, which lands
    /// in the neutral bucket. moodSprites therefore needs at least five entries.
    /// </summary>
    private int Mood
    {
        get
        {
            return mood;
        }
        set
        {
            mood = value;
            if (mood <= -10)
            {
                mood = -10;
                moodImage.sprite = moodSprites[0];
                bonusForMood = -10;
                // Lose runs again on each later assignment that lands at the floor.
                Lose();
            }
            else if (mood < -3)
            {
                moodImage.sprite = moodSprites[1];
                bonusForMood = -5;
            }
            else if (mood < 4)
            {
                moodImage.sprite = moodSprites[2];
                bonusForMood = 0;
            }
            else if (mood < 10)
            {
                moodImage.sprite = moodSprites[3];
                bonusForMood = 5;
            }
            else
            {
                mood = 10;
                moodImage.sprite = moodSprites[4];
                bonusForMood = 10;
            }
        }
    }

    /// <summary>
    /// Static, so the value outlives this component and is zeroed only by Start.
    /// </summary>
    private static int money = 0;
    public static int Money
    {
        get
        {
            return money;
        }
        set
        {
            money = value;
            // Every change, including ShopMini subtracting a price, raises UpdateUI so the money
            // text stays current.
            EventManager.TriggerEvent("UpdateUI");
        }
    }

    private void OnEnable()
    {
        EventManager.StartListening("MakeOrder", CreateOrder);
        EventManager.StartListening("ActionHandShow", ShowHandButton);
        EventManager.StartListening("ActionUseShow", ShowUseButton);
        EventManager.StartListening("ActionHandHide", HideHandButton);
        EventManager.StartListening("ActionUseHide", HideUseButton);
        EventManager.StartListening("UpdateUI", UpdateUi);
        EventManager.StartListening("Lose", Lose);

        // Only bots 0 and 1 are wired to grading, and the array must hold at least two entries by
        // the time this runs.
        bots[0].checkOrderEvent += CheckOrder;
        bots[1].checkOrderEvent += CheckOrder;
    }

    private void OnDisable()
    {
        EventManager.StopListening("MakeOrder", CreateOrder);
        EventManager.StopListening("ActionHandShow", ShowHandButton);
        EventManager.StopListening("ActionUseShow", ShowUseButton);
        EventManager.StopListening("ActionHandHide", HideHandButton);
        EventManager.StopListening("ActionUseHide", HideUseButton);
        EventManager.StopListening("UpdateUI", UpdateUi);
        EventManager.StopListening("Lose", Lose);

        bots[0].checkOrderEvent -= CheckOrder;
        bots[1].checkOrderEvent -= CheckOrder;
    }

    void Start()
    {
        // Assigning through the properties also sets the neutral mood sprite and bonus and
        // refreshes the money text.
        Mood = 0;
        Money = 0;

        // Restores normal time, which Lose or ButtonPause may have left at zero.
        Time.timeScale = 1;

        AudioManager.PlayMusic("GameMusic", 0.5f);

        for(int i = 0; i < orderTables.Length; i++)
        {
            // Each order table starts with one fresh tray.
            GameObject tray = Instantiate(handableTrayPrefab);
            orderTables[i].PlaceObject(tray.GetComponent<Item>());
        }
        
        // Bots and client tables are paired by index; CheckOrder clears the paired table when a
        // bot is served.
        bots[0].table = clientTables[0];
        bots[1].table = clientTables[1];
        currentBot = 0;
        bots[currentBot].Spawn();

        // Tutorial is a plain singleton with no scene references of its own, so these must be
        // assigned before UpdateHelp indexes its arrays.
        Tutorial.Instance.tutorialSprites = tutorialSprites;
        Tutorial.Instance.tutorialTexts = tutorialTexts;
        Tutorial.Instance.helpImage = helpImage;
        Tutorial.Instance.helpText = helpText;
        Tutorial.Instance.currentStep = 0;
        Tutorial.Instance.UpdateHelp("None");
    }
    
    void Update()
    {

    }

    private void UpdateUi()
    {
        moneyText.text = money.ToString();
    }

    /// <summary>
    /// Raised by "MakeOrder". It replaces any current order and rebuilds the panel in this order:
    /// drink, spacer, udon with its topping and optional sauce, spacer, then sushi with its filling
    /// and optional sauce.
    /// </summary>
    private void CreateOrder()
    {
        currentOrder = new Order();
        currentOrder.GenerateRandom();

        Transform panel = orderPanel.Find("ContainerPanel");
        // Destroy takes effect at the end of the frame, so childCount stays fixed during the loop
        // and every index stays valid.
        for (int i = 0; i < panel.childCount; i++)
        {
            Destroy(panel.GetChild(i).gameObject);
        }
        GameObject orderView = Instantiate(bigImage);
        // drink is 0..4, so drinkSprites needs five entries.
        orderView.GetComponent<Image>().sprite = drinkSprites[currentOrder.drink];
        orderView.transform.SetParent(panel, false);

        orderView = Instantiate(emptyImage);
        orderView.transform.SetParent(panel, false);
        orderView = Instantiate(bigImage);
        orderView.GetComponent<Image>().sprite = udonSprite;
        orderView.transform.SetParent(panel, false);
        orderView = Instantiate(smallImage);
        // Any topping other than "Egg" is drawn with the fish sprite.
        orderView.GetComponent<Image>().sprite = currentOrder.udon[0] == "Egg" ? eggSprite : fishSprite;
        orderView.transform.SetParent(panel, false);
        if(currentOrder.udon.Count > 1)
        {
            orderView = Instantiate(smallImage);
            // "Mustard" maps to sauce sprite 0 and "Kepchuk" to 1; any other sauce, such as
            // "Mayonnaise", maps to 2.
            orderView.GetComponent<Image>().sprite = currentOrder.udon[1] == "Mustard" ? sauceSprites[0] : (currentOrder.udon[1] == "Kepchuk" ? sauceSprites[1] : sauceSprites[2]);
            orderView.transform.SetParent(panel, false);
        }

        orderView = Instantiate(emptyImage);
        orderView.transform.SetParent(panel, false);
        orderView = Instantiate(bigImage);
        orderView.GetComponent<Image>().sprite = sushiSprite;
        orderView.transform.SetParent(panel, false);
        orderView = Instantiate(smallImage);
        // Any filling other than "Tomato" is drawn with the fish sprite.
        orderView.GetComponent<Image>().sprite = currentOrder.sushi[0] == "Tomato" ? tomatoSprite : fishSprite;
        orderView.transform.SetParent(panel, false);
        if (currentOrder.sushi.Count > 1)
        {
            orderView = Instantiate(smallImage);
            orderView.GetComponent<Image>().sprite = currentOrder.sushi[1] == "Mustard" ? sauceSprites[0] : (currentOrder.sushi[1] == "Kepchuk" ? sauceSprites[1] : sauceSprites[2]);
            orderView.transform.SetParent(panel, false);
        }
        ShowOrderPanel(true);
        // The countdown runs until CheckOrder sets currentOrder to null.
        StartCoroutine(OrderTimer());
        Tutorial.Instance.UpdateHelp("None");
        helpButton.SetActive(true);
    }

    /// <summary>
    /// Starts at 7*60+2 = 422 and decrements before the first display, so it first shows 421 as
    /// "07:01". WaitForSeconds uses scaled time, so pausing freezes the clock. The text turns red
    /// at 30 seconds or less and stays at 00:00 until the order is served.
    /// </summary>
    IEnumerator OrderTimer()
    {
        orderTimer = 7 * 60 + 2;
        while (currentOrder != null)
        {
            orderTimer--;

            if(orderTimer < 0)
            {
                orderTimer = 0;
            }
            orderTimerText.color = orderTimer <= 30 ? Color.red : Color.white;
            orderTimerText.text = "Time: " + (orderTimer / 60).ToString("00") + ":" + (orderTimer % 60).ToString("00");
            yield return new WaitForSeconds(1f);
        }
        // Reached once the order is cleared; the timer text is blanked.
        orderTimerText.text = string.Empty;
    }

    private void ShowHandButton()
    {
        buttonHand.SetActive(true);
    }

    private void HideHandButton()
    {
        buttonHand.SetActive(false);
    }

    private void ShowUseButton()
    {
        buttonUse.SetActive(true);
    }

    private void HideUseButton()
    {
        buttonUse.SetActive(false);
    }

    /// <summary>
    /// The animation plays only when visibility actually changes. The reopen button shows only
    /// while the panel is hidden and an order is open.
    /// </summary>
    public void ShowOrderPanel(bool show)
    {
        if (orderPanelVisible != show)
        {
            orderPanel.GetComponent<Animator>().Play(show ? "Open" : "Close");
            orderPanelVisible = show;
        }
        buttonShowOrder.SetActive(!show && currentOrder != null);
    }

    public void ShowHelpPanel(bool show)
    {
        if (helpPanelVisible != show)
        {
            helpPanel.GetComponent<Animator>().Play(show ? "Open" : "Close");
            helpPanelVisible = show;
        }
    }

    public void ButtonPause(bool pause)
    {
        // A scale of zero also stops OrderTimer, because it waits in scaled time.
        Time.timeScale = pause ? 0f : 1f;
    }

    /// <summary>
    /// Non-positive amounts get red floating text. The text is parented to the spawn point, and its
    /// local position and scale are reset.
    /// </summary>
    public void AddMoney(int amount)
    {
        Money += amount;
        FloatingText floatingText = Instantiate(floatingTextPrefab, floatingTextSpawnpoint).GetComponent<FloatingText>();
        floatingText.transform.localPosition = Vector3.zero;
        floatingText.transform.localScale = Vector3.one;
        floatingText.isRed = amount <= 0;
        floatingText.text = amount.ToString();
        AudioManager.PlaySound("Buy", 1f);
    }

    public void ButtonHand()
    {
        // The button only raises an event; PlayerController turns it into a flag that its next
        // Update consumes.
        EventManager.TriggerEvent("HandClicked");
    }

    public void ButtonUse()
    {
        EventManager.TriggerEvent("UseClicked");
    }

    /// <summary>
    /// Grades a hand-in. Each of drink, sushi and udon counts once, using the first qualifying
    /// item. A drink matches when its TypeName is "Drink" plus the ordered index. A "Plate" with
    /// contents is checked through its first contained item's space-separated info. An "UdonReady"
    /// item is checked through its own info. Each ordered entry found in the info words adds one
    /// match.
    /// </summary>
    void CheckOrder(Item[] items)
    {
        int match = 0;
        bool isEmpty = false;
        bool foundDrink = false;
        bool foundUdon = false;
        bool foundSushi = false;

        // Nothing was handed in, which later forces the price to zero.
        if (items.Length < 1)
        {
            // Отдано пустое блюдо
            isEmpty = true;
        }

        for (int i = 0; i < items.Length; i++)
        {
            if (items[i].TypeName == "Drink" + currentOrder.drink && foundDrink == false)
            {
                match++;
                foundDrink = true;
            }
            else if (items[i].TypeName == "Plate" && ((items[i] as Tray).GetContainedItems().Length > 0) && foundSushi == false)
            {
                Item sushiItem = (items[i] as Tray).GetContainedItems()[0];
                string[] resultInfos = sushiItem.info.Split(' ');
                foreach (string info in currentOrder.sushi)
                {
                    if (resultInfos.Contains(info))
                        match++;
                }
                foundSushi = true;
            }
            else if (items[i].TypeName == "UdonReady" && foundUdon == false)
            {
                string[] resultInfos = items[i].info.Split(' ');
                foreach (string info in currentOrder.udon)
                {
                    if (resultInfos.Contains(info))
                        match++;
                }
                foundUdon = true;
            }
            
        }
        // The maximum is 1 plus the sushi and udon entry counts, so 3 to 5. For example, with
        // sushi [Fish, Mustard] and udon [Egg], the maximum is 4. A correct drink, a sushi info
        // containing both words and no udon give 3 matches and 1 mistake.
        int mistake = (1 + currentOrder.sushi.Count + currentOrder.udon.Count) - match;
        Debug.Log("Match = " + match);
        Debug.Log("Mistakes = " + mistake);
        // Toggles the bot index first, so the table and bot used below are those at the new index.
        currentBot = (currentBot + 1) % 2;
        // If that table holds an item, the first one is removed and destroyed, and one new tray
        // goes onto the first order table that is not full.
        Item[] tableItems = bots[currentBot].table.GetContainedItems();
        if (tableItems.Length > 0)
        {
            Item tableItem = tableItems[0];
            bots[currentBot].table.RemoveObject(tableItem);
            tableItem.Destroy();
            for (int i = 0; i < orderTables.Length; i++)
            {
                if (orderTables[i].IsFull() == false)
                {
                    GameObject tray = Instantiate(handableTrayPrefab);
                    orderTables[i].PlaceObject(tray.GetComponent<Item>());
                    break;
                }
            }
        }

        bots[currentBot].Leave();

        // Adds -1 if the timer ran out and +1 otherwise, then +1 for no mistakes or minus the
        // mistake count. On time with 2 mistakes, the net change is -1.
        Mood += (orderTimer <= 0) ? -1 : 1;
        Mood += (mistake <= 0) ? 1 : -mistake; 

        // Base 10. Each dish adds 20 if its first entry is fish and 15 otherwise, plus 10 if it
        // has a sauce. The total is priced from the order, not from what was delivered, and adds
        // the bonus already updated by the Mood lines above. For sushi [Fish, Mustard], udon [Egg]
        // and bonus 5: 10+20+10+15+5 = 60.
        int price = 10;
        if (!isEmpty)
        {
            price += (currentOrder.sushi.Contains("Fish")) ? 20 : 15;
            price += (currentOrder.sushi.Count > 1) ? 10 : 0;
            price += (currentOrder.udon.Contains("Fish")) ? 20 : 15;
            price += (currentOrder.udon.Count > 1) ? 10 : 0;
            price += bonusForMood;
        } else
        {
            // An empty hand-in pays nothing, regardless of mood.
            price = 0;
        }

        AddMoney(price);
        
        // Cleared after pricing, which reads it, and before the panel closes, so that the reopen
        // button stays hidden. This also ends OrderTimer on its next tick.
        currentOrder = null;
        ShowOrderPanel(false);
    }

    /// <summary>
    /// Shows the lose panel and freezes time before calling GBNHZshow with "lose".
    /// </summary>
    private void Lose()
    {
        losePanel.SetActive(true);
        Time.timeScale = 0f;
        GBNHZshow.Instance.Show("lose");
    }
}
