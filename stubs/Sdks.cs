// Stand-ins for the outside SDKs that the game calls: the ad SDK (GBNHZinit, GBNHZshow), the
// analytics SDK (LANRIDORFlurry) and the Adman types that src/Adman.cs names. There is no ad or
// analytics server here: they only print.
using System;
using UnityEngine;

public static class GBNHZinit
{
    // No ad server: each listener is told at once that the load finished and failed.
    public static void AddOnLoadListener(Action<bool> listener)
    {
        listener(false);
    }

    public static void RemoveOnLoadListener(Action<bool> listener) { }
}

public class GBNHZshow
{
    public static readonly GBNHZshow Instance = new GBNHZshow();

    public void Show(string placement)
    {
        Debug.Log("Ad: " + placement);
    }
}

public class LANRIDORFlurry
{
    public static readonly LANRIDORFlurry Instance = new LANRIDORFlurry();

    public void pSetEventStr(string eventName)
    {
        Debug.Log("Analytics: " + eventName);
    }
}

namespace Adman
{
    public class AdmanData { }

    public class AdmanId { }

    public class UserId { }
}
