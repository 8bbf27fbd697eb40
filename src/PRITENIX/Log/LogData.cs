/*
 * Defines three log entry levels, LevelLow to LevelHigh, numbered 0 to 2 by position.
 */
namespace PRITENIX.Log
{
    public enum LogEntry_Level
    {
        LevelLow,
        LevelMiddle,
        LevelHigh,
    }
}
