/*
 * Coroutine that reveals a message one character at a time after an initial delay.
 */
using UnityEngine;
using System.Collections;

public class Typer {

	public IEnumerator Type(UnityEngine.UI.Text textObject, string message, float startDelay, float typeDelay) {
		yield return new WaitForSeconds (startDelay);

		// The loop includes i = Length, so "Hi" shows "", "H", then "Hi", with a wait after each.
		for (int i = 0; i <= message.Length; i++) {
			textObject.text = message.Substring (0, i);
			
			yield return new WaitForSeconds (typeDelay);		
		}
	}
}
