/*
 * Wrappers over Unity's Debug logging whose calls the compiler removes, argument evaluation
 * included, unless the LOG symbol is defined.
 */
using System.Diagnostics;
using UnityEngine;

public static class Log 
{
	[Conditional ("LOG") ]
	public static void DebugNormal (object logMsg)
	{
		UnityEngine.Debug.Log(logMsg);
	}
	
	[Conditional ("LOG") ]
	public static void Error (object logMsg)
	{
		UnityEngine.Debug.LogError(logMsg);
	}
	
	[Conditional ("LOG") ]
	public static void Warning (object logMsg)
	{
		UnityEngine.Debug.LogWarning(logMsg);
	}
}
