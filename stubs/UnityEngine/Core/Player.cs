// Stand-in for the Unity player's frame loop, run by the host and the tests: one frame per Step, with the
// engine's order (starts, EarlyUpdate hooks, FixedUpdate, Update, coroutines, LateUpdate, end of frame, destroys).
using System;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Player
	{
		/// <summary>Game time of one frame, in seconds.</summary>
		public static float FrameTime = 1f / 60f;

		/// <summary>Hooks run each frame before FixedUpdate (physics, animators, tweens, service callbacks of other stand-ins).</summary>
		public static event Action EarlyUpdate;

		/// <summary>Raised by Reset after the engine state is cleared (stand-ins clear their own state).</summary>
		public static event Action Resetting;

		public static bool HasQuit { get; private set; }

		internal static bool InFrame { get; private set; }

		public static void Step()
		{
			SceneManager.CompleteLoads();
			SceneManager.RunPending();
			InFrame = true;
			try
			{
				Time.Advance(FrameTime);
				Engine.RunStarts();
				Raise(EarlyUpdate);
				Engine.RunMessage("FixedUpdate");
				Engine.RunMessage("Update");
				Coroutines.Tick();
				Engine.RunMessage("LateUpdate");
				Coroutines.EndOfFrame();
				Engine.ProcessDestroys();
			}
			finally
			{
				InFrame = false;
			}
			SceneManager.RunPending();
			Engine.Compact();
		}

		/// <summary>Runs frames for that much game time (unscaled frames of FrameTime).</summary>
		public static void Run(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
			for (int i = 0; i < frames && !HasQuit; i++) Step();
		}

		/// <summary>Builds objects as a scene file would: Awake/OnEnable only once the whole build is done.</summary>
		public static void Build(Action build)
		{
			Engine.BeginDefer();
			try
			{
				build();
			}
			finally
			{
				Engine.EndDefer();
			}
		}

		public static void Quit()
		{
			if (HasQuit) return;
			Engine.Broadcast("OnApplicationQuit", null);
			HasQuit = true;
			Application.RaiseQuitting();
		}

		public static void Pause(bool paused)
		{
			Engine.Broadcast("OnApplicationPause", paused);
		}

		/// <summary>For tests: destroys every live object, clears scenes, coroutines and time.</summary>
		public static void Reset()
		{
			Engine.Reset();
			Coroutines.Reset();
			SceneManager.Reset();
			Time.Reset();
			HasQuit = false;
			Raise(Resetting);
		}

		internal static void LogException(Exception e)
		{
			Debug.LogError(e);
		}

		internal static void Raise(Action hooks)
		{
			if (hooks == null) return;
			foreach (Action a in hooks.GetInvocationList())
			{
				try
				{
					a();
				}
				catch (Exception e)
				{
					LogException(e);
				}
			}
		}
	}
}
