// Stand-in for UnityEngine.Analytics.Analytics (Unity Analytics service): prints each custom event as one line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            var pairs = eventData.Select(p => p.Key + "=" + Convert.ToString(p.Value, CultureInfo.InvariantCulture));
            Console.WriteLine("Analytics: " + customEventName + " " + string.Join(", ", pairs));
        }
    }
}
