/*
 * Builds small IEnumerator coroutines for delays, end-of-frame waits and sequencing; Chain starts
 * each step on Locator.CoroutineController and waits for it to finish before starting the next, so
 * that controller must be provided first.
 */
using System;
using System.Collections;
using UnityEngine;

public static class CoroutineUtils {

	public static IEnumerator Chain(params IEnumerator[] actions)
	{
		foreach (var action in actions)
		{
			yield return Locator.CoroutineController.StartCoroutine (action);
		}
	}

	public static IEnumerator DelaySeconds(Action action, float delay)
	{
		yield return new WaitForSeconds (delay);
		action ();
	}

	public static IEnumerator DelayEndOfFrame(Action action)
	{
		yield return new WaitForEndOfFrame ();
		action ();
	}

	public static IEnumerator WaitEndOfFrame()
	{
		yield return new WaitForEndOfFrame ();
	}

	public static IEnumerator WaitForSeconds(float time)
	{
		yield return new WaitForSeconds (time);
	}
	
	/// <summary>
	/// Runs the action synchronously on the first step, then yields once before finishing.
	/// </summary>
	public static IEnumerator Do(Action action)
	{
		action();
		yield return 0;
	}
}
