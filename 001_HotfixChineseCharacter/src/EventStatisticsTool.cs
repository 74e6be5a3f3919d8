/*
 * Static guards in front of the analytics calls: a counted event with up to two optional
 * descriptions, and a begin/end pair for timed events.
 */
using Babybus.Evo.Product.Analytics;
using XPI;

public static class EventStatisticsTool
{
    public static void EventStatisticsCount(string id, string desc1 = null, string desc2 = null)
    {
        // A null or empty id only logs a warning and sends nothing, while the descriptions may be
        // null.
        if (string.IsNullOrEmpty(id))
        {
            Log.Warning("EventStatisticsCount failed, because id is null.");
            return;
        }

        Aiolos.Event(id, desc1, desc2, null);
    }

    public static void EventStatisticsTimeBegin(string id)
    {
        if (string.IsNullOrEmpty(id))
        {
            Log.Warning("EventStatisticsTimeBegin failed, because id is null.");
            return;
        }

        Aiolos.StartEvent(id, null, null);
    }

    public static void EventStatisticsTimeEnd(string id)
    {
        if (string.IsNullOrEmpty(id))
        {
            Log.Warning("EventStatisticsTimeEnd failed, because id is null.");
            return;
        }

        Aiolos.EndEvent(id);
    }
}
