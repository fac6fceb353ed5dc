// Stand-in for the cross-promo / video ad data loader (an ad service that can't be reached):
// every listener is told at once that the data was not loaded.
using System;
using System.Collections.Generic;

public static class PromoDataLoader
{
    static readonly List<Action<bool>> listeners = new List<Action<bool>>();

    public static void AddOnLoadListener(Action<bool> listener)
    {
        if (listener == null) return;
        listeners.Add(listener);
        listener(false);
    }

    public static void RemoveOnLoadListener(Action<bool> listener) => listeners.Remove(listener);
}
