/*
 * Static Log passes its string straight to Unity's Debug.Log.
 */
using UnityEngine;

public class LogsLc
{
    public static void Log(string str)
    {
        Debug.Log(str);
    }
}
