using System;
using UnityEngine;

/// <summary>
/// The log channels of the team: each writes its lines, marked with the channel name, to the engine
/// log and to the on-screen debug panel when there is one. Print writes the line as it is.
/// </summary>
public static class Log
{
    // GameStart's log callback passes every engine log line back to Print; a line written while
    // one is being written is not written again, so the callback does not loop.
    [ThreadStatic]
    private static bool writing;

    public static void Cly(object message, string tag = "")
    {
        Write("[Cly] " + Text(message, tag));
    }

    public static void Fenmetro(object message)
    {
        Write("[Fenmetro] " + Text(message, string.Empty));
    }

    public static void Fenritia(object message, string tag = "")
    {
        Write("[Fenritia] " + Text(message, tag));
    }

    public static void Garnevik(object message)
    {
        Write("[Garnevik] " + Text(message, string.Empty));
    }

    public static void Wsy(object message)
    {
        Write("[Wsy] " + Text(message, string.Empty));
    }

    public static void Print(object message)
    {
        Write(Text(message, string.Empty));
    }

    private static string Text(object message, string tag)
    {
        string text = message == null ? "Null" : message.ToString();
        return string.IsNullOrEmpty(tag) ? text : text + " " + tag;
    }

    private static void Write(string text)
    {
        if (writing)
        {
            return;
        }
        writing = true;
        try
        {
            if (UITool.panel != null)
            {
                UITool.panel.AddLine(text);
            }
            Debug.Log(text);
        }
        finally
        {
            writing = false;
        }
    }
}
