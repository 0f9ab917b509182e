/// <summary>
/// Cooking contract passing Recipe objects: check, query current, begin cooking.
/// </summary>
public interface ICooker
{
    Recipe CanCook();
    Recipe IsCooking();
    void BeginCook(Recipe recipe);
}
