/*
 * Thin static wrappers that send info and error messages to the Unity console.
 */
using UnityEngine;

public class Log
{
    public const bool needPrintToConsole = true;

    public static void i(string str)
    {
        Debug.Log(str);
    }

    public static void e(string str)
    {
        Debug.LogError(str);
    }
}
