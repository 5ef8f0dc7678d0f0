/*
 * A Debug class in the global namespace, which global-namespace code picks ahead of
 * UnityEngine.Debug. Through it, Log, LogError, LogWarning, DrawLine, DrawRay and Assert compile
 * but do nothing, while LogException and isDebugBuild pass through to Unity.
 */
using System;
using UnityEngine;

public static class Debug
{
    public static bool isDebugBuild { get { return UnityEngine.Debug.isDebugBuild; } }

    /// <summary>
    /// Passes a null context, so the logged exception is not linked to any object.
    /// </summary>
    public static void LogException(Exception exception)
    {
        UnityEngine.Debug.LogException(exception, null);
    }

    public static void Log(object message)
    {
    }

    public static void Log(object message, UnityEngine.Object context)
    {
    }

    public static void LogError(object message)
    {
    }

    public static void LogError(object message, UnityEngine.Object context)
    {
    }

    public static void LogWarning(object message)
    {
    }

    public static void LogWarning(object message, UnityEngine.Object context)
    {
    }

    public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0.0f, bool depthTest = true)
    {
    }

    public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0.0f, bool depthTest = true)
    {
    }

    /// <summary>
    /// Ignores the condition entirely, unlike the project's Assert class, which throws.
    /// </summary>
    public static void Assert(bool condition)
    {
    }
}
