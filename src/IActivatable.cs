/// <summary>
/// Activated with an empty hand once CanActivate approves it.
/// </summary>
public interface IActivatable
{
    bool CanActivate();
    void Activate();
}
