// Stand-in for the OneSignal push service SDK: the log levels the game's OneSignalPlatform names, and
// IdsAvailable, which delivers a generated player id and push token.
using System;

public class OneSignal
{
    public enum LOG_LEVEL { NONE, FATAL, ERROR, WARN, INFO, DEBUG, VERBOSE }

    public delegate void IdsAvailableCallback(string playerID, string pushToken);

    static readonly string playerId = Guid.NewGuid().ToString();
    static readonly string pushToken = Guid.NewGuid().ToString("N") + Guid.NewGuid().ToString("N");

    public static void IdsAvailable(IdsAvailableCallback inIdsAvailableDelegate)
    {
        inIdsAvailableDelegate(playerId, pushToken);
    }
}
