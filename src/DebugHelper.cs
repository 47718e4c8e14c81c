/*
 * Logs messages prefixed with the channel, as in "Achievements: ..."; LogFormat fills in the
 * format with string.Format first.
 */
using UnityEngine;

public static class DebugHelper
{
    public static void Log(DebugName channel, string message)
    {
        Debug.Log(channel + ": " + message);
    }

    public static void LogFormat(DebugName channel, string format, params object[] args)
    {
        Log(channel, string.Format(format, args));
    }
}
