// Stand-in for the Flurry analytics adapter (an analytics service): prints each event with its parameters.
using System;
using System.Collections.Generic;
using System.Linq;

public class FlurryAdapter
{
    public static FlurryAdapter Instance { get; } = new FlurryAdapter();

    public void LogEvent(string eventName)
    {
        Console.WriteLine("[analytics] " + eventName);
    }

    public void LogEventWithParams(string eventName, Dictionary<string, string> parameters)
    {
        Console.WriteLine("[analytics] " + eventName + " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}");
    }
}
