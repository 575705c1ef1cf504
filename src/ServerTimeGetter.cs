/*
 * Keeps one persistent instance that fetches a time from a web endpoint and then derives the
 * current time locally. IEnGetServerTime must run as a coroutine before the getters. It stores the
 * fetched time, or DateTime.UtcNow if the request or parsing fails, together with the realtime
 * clock reading at that moment. The getters add the seconds elapsed since then.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;
using System;

public class ServerTimeGetter : MonoBehaviour
{
	public static ServerTimeGetter singleton { get; private set; }

	public bool serverTimeReceived { get; private set; }

	private string TIME_URL = "http://timeserver.example/GetTime.php";

	private DateTime appStartTime;
	private float timeLapsed;

	void Awake(){
		InitialiseSingleton ();
	}

	/// <summary>
	/// The first instance becomes the singleton and survives scene loads; any later copy destroys
	/// its own GameObject.
	/// </summary>
	private void InitialiseSingleton(){
		if (singleton == null) {
			singleton = this;
			DontDestroyOnLoad (this.gameObject);
		} else if (singleton != this) {
			Destroy (this.gameObject);
		}
	}

	public DateTime GetCurrentDateTime(){
		// Example: if the fetch finished at realtime 12.0 s with a time of 10:00:00, a call at
		// realtime 42.5 s returns 10:00:30.5.
		return appStartTime.AddSeconds (Time.realtimeSinceStartup - timeLapsed);
	}

	public DateTime GetCurrentDateTimeInUTC8(){
		DateTime thisTime = appStartTime.AddSeconds (Time.realtimeSinceStartup - timeLapsed);
		thisTime = thisTime.AddHours (8);
		return thisTime;
	}

	public string GetCurrentDateTimeInUTC8String(){
		DateTime thisTime = appStartTime.AddSeconds (Time.realtimeSinceStartup - timeLapsed);
		thisTime = thisTime.AddHours (8);
		// Fields are unpadded and slash-separated, in year/month/day/hour/minute/second order, the
		// same layout TryParseServerTime accepts.
		return string.Format("{0}/{1}/{2}/{3}/{4}/{5}",thisTime.Year,thisTime.Month,thisTime.Day,thisTime.Hour,thisTime.Minute,thisTime.Second);
	}

	public IEnumerator IEnGetServerTime(Action _onSuccess = null, Action _onFail = null){
		serverTimeReceived = false;

		WWW serverUrl = new WWW(TIME_URL);

		yield return serverUrl;

		DateTime parsedServerTime;
		if (serverUrl.error != null || !TryParseServerTime (serverUrl.text, out parsedServerTime)){
			appStartTime =  DateTime.UtcNow;
			serverTimeReceived = false;
			if(_onFail != null){
				_onFail ();
			}
		}else{
			appStartTime = parsedServerTime;
			serverTimeReceived = true;

			if(_onSuccess != null){
				_onSuccess ();
			}
		}
		// Set on both paths, so elapsed time is measured from when this response arrived.
		timeLapsed = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// Needs at least six slash-separated integer fields; any extra fields are ignored. The range
	/// checks reject impossible values before the DateTime constructor, which would otherwise
	/// throw, for example on day 30 of month 2.
	/// </summary>
	private static bool TryParseServerTime(string text, out DateTime time){
		time = default(DateTime);
		if (string.IsNullOrEmpty (text)) {
			return false;
		}
		var result = text.Split ('/');
		if (result.Length < 6) {
			return false;
		}
		int[] parts = new int[6];
		for (int i = 0; i < parts.Length; i++) {
			if (!int.TryParse (result [i], out parts [i])) {
				return false;
			}
		}
		if (parts [0] < 1 || parts [0] > 9999 || parts [1] < 1 || parts [1] > 12) {
			return false;
		}
		if (parts [2] < 1 || parts [2] > DateTime.DaysInMonth (parts [0], parts [1])) {
			return false;
		}
		if (parts [3] < 0 || parts [3] > 23 || parts [4] < 0 || parts [4] > 59 || parts [5] < 0 || parts [5] > 59) {
			return false;
		}
		time = new DateTime (parts [0], parts [1], parts [2], parts [3], parts [4], parts [5]);
		return true;
	}
		
}
