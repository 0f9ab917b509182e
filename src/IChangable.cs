/// <summary>
/// Holds a string state that can be set and read back.
/// </summary>
public interface IChangable
{
    void Change(string state);
    string GetState();
}
