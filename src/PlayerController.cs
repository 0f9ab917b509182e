/*
 * Each frame raycasts from the main camera and works out which hand and use actions the object in
 * view allows. It highlights that object and shows or hides the matching buttons through
 * EventManager. Button presses only set the isTaking or isUsing flags through events; Update acts
 * on them for the current target and then clears them. itemInHand carries the held object between
 * frames.
 */
using System;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Flags, so Hand (value 2) and Use (value 256) can both be set in one frame.
    /// </summary>
    [Flags]
    enum ActionType
    {
        None = 0,
        Hand = 1 << 1,
        Use = 1 << 8
    }

    [SerializeField]
    private Transform handPosition;

    /// <summary>
    /// Null means an empty hand. It is set by picking and cleared by dropping or by
    /// "ItemDestroyed".
    /// </summary>
    private IHandable itemInHand;

    /// <summary>
    /// One-frame requests raised by the button events. A press with no valid target is discarded at
    /// the end of Update.
    /// </summary>
    private bool isUsing = false;
    private bool isTaking = false;
    private ISelectable lastSelected = null;

    void OnEnable()
    {
        EventManager.StartListening("HandClicked", Take);
        EventManager.StartListening("UseClicked", Use);
        EventManager.StartListening("ItemDestroyed", ItemDestroyed);
    }

    void OnDisable()
    {
        EventManager.StopListening("HandClicked", Take);
        EventManager.StopListening("UseClicked", Use);
        EventManager.StopListening("ItemDestroyed", ItemDestroyed);
    }

    void Start()
    {
    }
    
    /// <summary>
    /// Each frame casts a ray 1.5 units from the main camera. glowType 0 means nothing was hit
    /// and nothing glows. 2 means something was hit but no action is possible, so it glows with
    /// select type 0. 1 means an action is available, so it glows with select type 1.
    /// </summary>
    void Update()
    {
        ActionType actionType = ActionType.None;
        int glowType = 0;
        ISelectable selectedObject = null;
        Transform currentCamera = Camera.main.transform;
        RaycastHit hit;
        if (Physics.Raycast(currentCamera.position, currentCamera.forward, out hit, 1.5f))
        {
            Item item = hit.transform.GetComponent<Item>();
            IHandable handableObject = hit.transform.GetComponent<IHandable>();
            IContainer container = hit.transform.GetComponent<IContainer>();
            IActivatable activatableObject = hit.transform.GetComponent<IActivatable>();
            selectedObject = hit.transform.GetComponent<ISelectable>();

            glowType = 2;
            actionType = ActionType.None;
            // Handable
            if (handableObject != null && handableObject.CanPick() && itemInHand == null)
            {
                // Picking needs an empty hand. Clearing isTaking here keeps the container branch
                // below from also dropping on the same press.
                glowType = 1;
                actionType |= ActionType.Hand;
                // A press acts on this frame's target only; the end of Update clears it.
                if (isTaking)
                {
                    isTaking = false;
                    itemInHand = handableObject;
                    itemInHand.Pick(handPosition);
                    AudioManager.PlaySound("Pick", 1f);
                }
            }

            // Container
            if (container != null && itemInHand != null && container.IsFull() == false && container.IsAllowedToDrop(itemInHand as Item))
            {
                // Dropping needs a held item, room in the container and the container's approval
                // of that item.
                glowType = 1;
                actionType |= ActionType.Hand;
                if (isTaking)
                {
                    isTaking = false;
                    itemInHand.Drop(container);
                    itemInHand = null;
                    AudioManager.PlaySound("Drop", 1f);
                }
            }

            // Activatable
            if (activatableObject != null && itemInHand == null && activatableObject.CanActivate())
            {
                // Activation is offered only with an empty hand.
                glowType = 1;
                actionType |= ActionType.Use;
                if (isUsing)
                {
                    isUsing = false;
                    activatableObject.Activate();
                }
            }

            // Usable
            if (item != null && itemInHand is IUsable && ((IUsable)itemInHand).CanUse(item))
            {
                // The held item must implement IUsable and approve the Item in view.
                glowType = 1;
                actionType |= ActionType.Use;
                if (isUsing)
                {
                    isUsing = false;
                    (itemInHand as IUsable).Use(item);
                }
            }
        }

        // The show and hide events fire every frame, even when nothing changed.
        AvailableAction(actionType, selectedObject, glowType);
        isTaking = false;
        isUsing = false;
    }

    private void ItemDestroyed()
    {
        // Forgets a held item that was destroyed elsewhere.
        itemInHand = null;
    }

    private void AvailableAction(ActionType action, ISelectable selectable, int glowType)
    {
        if ((action & ActionType.Hand) == ActionType.Hand)
        {
            EventManager.TriggerEvent("ActionHandShow");
        }
        else
        {
            EventManager.TriggerEvent("ActionHandHide");
        }

        if ((action & ActionType.Use) == ActionType.Use)
        {
            EventManager.TriggerEvent("ActionUseShow");
        }
        else
        {
            EventManager.TriggerEvent("ActionUseHide");
        }

        // glowType 0 clears the highlight, 2 highlights with select type 0, and 1 with select type
        // 1.
        Glow((glowType == 0) ? null : selectable, glowType != 2);
    }

    private void Glow(ISelectable selection, bool isRight = true)
    {
        // The previous target is deselected only when the target changed and its component is
        // still alive, which Unity's overloaded null check on the MonoBehaviour cast detects.
        if (lastSelected != null && lastSelected != selection && lastSelected as MonoBehaviour != null)
        {
            lastSelected.Select(false, 1);
            lastSelected = selection;
        }
        if (selection != null)
        {
            lastSelected = selection;
            selection.Select(true, isRight ? 1 : 0);
        }
    }

    private void Use()
    {
        isUsing = true;
    }

    private void Take()
    {
        isTaking = true;
    }
}
