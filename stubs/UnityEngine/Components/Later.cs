// Part of the Unity stand-in: runs a stand-in service's answer on a later frame of the frame loop,
// as the real services answer asynchronously (never inside the call).
using System;

namespace UnityEngine
{
	internal static class Later
	{
		/// <summary>Runs the action at the start of the first frame at least the given seconds of
		/// unscaled time from now (0: the next frame).</summary>
		public static void Run(float seconds, Action action)
		{
			float due = Time.unscaledTime + seconds;
			Action tick = null;
			tick = () =>
			{
				if (Time.unscaledTime < due) return;
				Player.EarlyUpdate -= tick;
				action();
			};
			Player.EarlyUpdate += tick;
		}
	}
}
