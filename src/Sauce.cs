using System.Linq;
using UnityEngine;

/// <summary>
/// A sauce bottle. Its info is its own tag ("Mustard", "Mayonnaise" or "Kepchuk", as Order names
/// them), added to the dish it is used on.
/// </summary>
public class Sauce : Item, IUsable
{
    /// <summary>
    /// Type names of the dishes it goes on, such as "UdonReady" and "Sushi".
    /// </summary>
    [SerializeField]
    private string[] usableOn = new string[0];

    public bool CanUse(Item item)
    {
        return usableOn.Contains(item.TypeName);
    }

    public void Use(Item item)
    {
        item.info = (item.info + " " + info).Trim();
    }
}
