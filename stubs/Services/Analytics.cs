// Stand-in for the analytics service (AnalyticsPack): nothing is sent, each event is logged.
using UnityEngine;

namespace AnalyticsPack
{
    public class Analytics
    {
        static Analytics instance;
        public static Analytics Instance => instance ??= new Analytics();

        public readonly EventGroups events = new EventGroups();

        public class EventGroups
        {
            public readonly MainEvents main = new MainEvents();
        }

        public class MainEvents
        {
            public void BuyItem(int category, int item) => Debug.Log("Analytics: BuyItem(" + category + ", " + item + ")");
        }
    }
}
