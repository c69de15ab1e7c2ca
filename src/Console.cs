/*
 * Logs its arguments joined by single spaces at Unity's info, warning or error level; a null array
 * prints "Null" and null elements print as empty.
 */
using System;
using UnityEngine;

public class Console 
{
    public static void Log(params object[] args)
    {
        Debug.Log(Join(args));
    }

    public static void Warn(params object[] args)
    {
        Debug.LogWarning(Join(args));
    }

    public static void Error(params object[] args)
    {
        Debug.LogError(Join(args));
    }

    static string Join(object[] args)
    {
        return args == null ? "Null" : string.Join(" ", args);
    }
}
