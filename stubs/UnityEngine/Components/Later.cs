// Part of the Unity stand-in: runs a stand-in service's answer on a later frame of the frame loop,
// as the real services answer asynchronously (never inside the call). Player.Reset drops pending answers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class Later
	{
		static readonly List<KeyValuePair<float, Action>> pending = new List<KeyValuePair<float, Action>>();

		static Later()
		{
			Player.EarlyUpdate += Tick;
			Player.Resetting += pending.Clear;
		}

		/// <summary>Runs the action at the start of the first frame at least the given seconds of
		/// unscaled time from now (0: the next frame).</summary>
		public static void Run(float seconds, Action action)
		{
			pending.Add(new KeyValuePair<float, Action>(Time.unscaledTime + seconds, action));
		}

		static void Tick()
		{
			var due = pending.FindAll(p => Time.unscaledTime >= p.Key);
			foreach (var p in due)
			{
				pending.Remove(p);
				try
				{
					p.Value();
				}
				catch (Exception e)
				{
					Player.LogException(e);
				}
			}
		}
	}
}
