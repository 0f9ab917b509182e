/*
 * Shop counter item. Activating it while its tray has room subtracts price from GameManager.Money
 * and spawns the prefab onto the tray; without enough money it plays a denied sound instead. Start
 * fills the tray with initialCount items at no cost.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopMini : Item, IActivatable
{
    [SerializeField]
    private GameObject prefab;
    [SerializeField]
    private int price;
    [SerializeField]
    private Text priceText;
    [SerializeField]
    private Tray tray;
    [SerializeField]
    private int initialCount;

    private void Start()
    {
        priceText.text = price.ToString();
        // Calls Buy directly, skipping both the money check and the tray-full check.
        for(int i = 0; i < initialCount; i++)
        {
            Buy();
        }
    }

    public bool CanActivate()
    {
        return tray.IsFull() == false;
    }

    public void Activate()
    {
        // Money equal to the price is enough.
        if (GameManager.Money >= price)
        {
            GameManager.Money -= price;
            LANRIDORFlurry.Instance.pSetEventStr("Buy Item");
            AudioManager.PlaySound("Buy", 1f);
            Buy();
        } else
        {
            AudioManager.PlaySound("Denied", 1f);
        }
    }

    private void Buy()
    {
        Item obj = Instantiate(prefab).GetComponent<Item>();
        tray.PlaceObject(obj);
        obj.CurrentContainer = tray;
    }
}
