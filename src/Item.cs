using UnityEngine;

/// <summary>
/// Anything the player can look at: a handable thing, or a fixed one such as a table or the shop.
/// info holds tags separated by spaces, which CheckOrder scores.
/// </summary>
public class Item : MonoBehaviour, IHandable, ISelectable
{
    [SerializeField]
    private string typeName;
    public string info = "";
    [SerializeField]
    private bool isHandable = true;
    /// <summary>
    /// Index 0 glows when no action is possible, index 1 when one is.
    /// </summary>
    [SerializeField]
    private GameObject[] glowObjects = new GameObject[0];
    private bool isInHand = false;

    public IContainer CurrentContainer { get; set; }

    public string TypeName
    {
        get
        {
            return typeName;
        }
    }

    public bool CanPick()
    {
        return isHandable && (CurrentContainer == null || CurrentContainer.IsAllowedToPick());
    }

    /// <summary>
    /// The collider is off while held, so the player's ray passes the item.
    /// </summary>
    public void Pick(Transform handTransform)
    {
        if (CurrentContainer != null)
            CurrentContainer.RemoveObject(this);
        transform.SetParent(handTransform, false);
        transform.localPosition = Vector3.zero;
        GetComponent<Collider>().enabled = false;
        isInHand = true;
    }

    public void Drop(IContainer container)
    {
        container.PlaceObject(this);
        GetComponent<Collider>().enabled = true;
        isInHand = false;
    }

    public void Select(bool isSelected, int selectType = 1)
    {
        for (int i = 0; i < glowObjects.Length; i++)
        {
            glowObjects[i].SetActive(isSelected && i == selectType);
        }
    }

    /// <summary>
    /// The player's hand is freed only when this is the item in it.
    /// </summary>
    public void Destroy()
    {
        if (CurrentContainer != null)
            CurrentContainer.RemoveObject(this);
        Destroy(gameObject);
        if (isInHand)
            EventManager.TriggerEvent("ItemDestroyed");
    }
}
