/// <summary>
/// Held item applied to a target Item after CanUse approves it.
/// </summary>
public interface IUsable
{
    bool CanUse(Item item);
    void Use(Item item);
}
