/*
 * Defines an event-record result enum with explicit codes 0 to 5 and a four-value log level enum.
 */
namespace Analytics
{
    public enum EventRecordStatus
    {
        Failed = 0,

        Recorded = 1,

        UniqueCountExceeded = 2,

        ParamsCountExceeded = 3,

        LogCountExceeded = 4,

        LoggingDelayed = 5
    }
    public enum LogLevel
    {
        None,
        CriticalOnly,
        Debug,
        All
    }
}
