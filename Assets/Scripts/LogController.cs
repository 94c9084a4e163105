using System.Text;
using UnityEngine;

/// <summary>
/// Writes game log lines to the console and keeps them for the support message.
/// </summary>
public static class LogController
{
    public enum LogType
    {
        Info,
        Warning,
        Error,
        Exception
    }

    private static readonly StringBuilder buffer = new StringBuilder();

    public static string LogBufffer
    {
        get { return buffer.ToString(); }
    }

    public static void Log(string message, LogType type)
    {
        buffer.Append(type).Append(": ").Append(message).Append('\n');
        if (type == LogType.Error || type == LogType.Exception)
            Debug.LogError(message);
        else
            Debug.Log(message);
    }
}
