using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A customer at one client table. The waits run as coroutines in scaled time, so nothing here
/// orders or leaves inside GameManager.CheckOrder.
/// </summary>
public class BotController : MonoBehaviour
{
    public Tray table;
    public event Action<Item[]> checkOrderEvent;
    /// <summary>
    /// More than 1 second, so the last order's timer has ended before the next order starts.
    /// </summary>
    [SerializeField]
    private float walkTime = 3f;
    private bool isWaiting = false;

    /// <summary>
    /// The customer walks in, orders and waits for a tray on the table.
    /// </summary>
    public void Spawn()
    {
        StartCoroutine(Come());
    }

    /// <summary>
    /// The customer goes, and the next one comes to this table.
    /// </summary>
    public void Leave()
    {
        isWaiting = false;
        StartCoroutine(Go());
    }

    private IEnumerator Come()
    {
        yield return new WaitForSeconds(walkTime);
        EventManager.TriggerEvent("MakeOrder");
        isWaiting = true;
    }

    private IEnumerator Go()
    {
        yield return new WaitForSeconds(walkTime);
        Spawn();
    }

    /// <summary>
    /// The served tray is checked once, with what it holds.
    /// </summary>
    void Update()
    {
        Item[] served = table.GetContainedItems();
        if (isWaiting && served.Length > 0)
        {
            isWaiting = false;
            checkOrderEvent((served[0] as Tray).GetContainedItems());
        }
    }
}
