using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// An item that holds others: order and client tables, the handable tray, the sushi "Plate", the
/// shop's tray.
/// </summary>
public class Tray : Item, IContainer
{
    [SerializeField]
    private int capacity = 1;
    /// <summary>
    /// Type names it accepts; none listed accepts any.
    /// </summary>
    [SerializeField]
    private string[] allowedTypes = new string[0];
    [SerializeField]
    private bool canPickItems = true;
    private List<Item> items = new List<Item>();

    public bool IsFull()
    {
        return items.Count >= capacity;
    }

    public bool IsAllowedToDrop(Item item)
    {
        return item != this && (allowedTypes.Length == 0 || allowedTypes.Contains(item.TypeName));
    }

    public bool IsAllowedToPick()
    {
        return canPickItems;
    }

    public void PlaceObject(Item item)
    {
        items.Add(item);
        item.CurrentContainer = this;
        item.transform.SetParent(transform, false);
        Stack();
    }

    public void RemoveObject(Item item)
    {
        items.Remove(item);
        if (item.CurrentContainer == (IContainer)this)
            item.CurrentContainer = null;
        Stack();
    }

    /// <summary>
    /// Items stand one above the other in placing order.
    /// </summary>
    private void Stack()
    {
        for (int i = 0; i < items.Count; i++)
        {
            items[i].transform.localPosition = Vector3.up * (0.25f * (i + 1));
        }
    }

    public Item[] GetContainedItems()
    {
        return items.ToArray();
    }
}
