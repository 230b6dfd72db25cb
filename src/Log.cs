/*
 * Writes any object to the Unity console through one static call.
 */
using UnityEngine;

using ICSharpCode.SharpZipLib.Zip;

public class Log
{
    public Log() { }

    public static void Print(object sStr) { Debug.Log(sStr); }

}
