/// <summary>
/// Holds Items: reports capacity and pick or drop rules, and places, removes and lists them.
/// </summary>
public interface IContainer
{
    bool IsFull();
    bool IsAllowedToDrop(Item item);
    bool IsAllowedToPick();
    void PlaceObject(Item item);
    void RemoveObject(Item item);
    Item[] GetContainedItems();
}
