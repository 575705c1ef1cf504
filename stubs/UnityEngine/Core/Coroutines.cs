// Stand-in for Unity's coroutine scheduler and yield instructions (Coroutine, WaitForSeconds, WaitForEndOfFrame,
// WaitForSecondsRealtime, WaitUntil/WaitWhile, CustomYieldInstruction, AsyncOperation) and MonoBehaviour.Invoke timers.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		internal int frame;
		internal double until;
		internal bool endOfFrame;
		internal bool waiting;
		internal AsyncOperation operation;
		internal Coroutine child;
		internal readonly List<Coroutine> waiters = new List<Coroutine>();

		internal Coroutine()
		{
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current { get { return null; } }

		public bool MoveNext()
		{
			return keepWaiting;
		}

		public virtual void Reset()
		{
		}
	}

	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		readonly double end;

		public WaitForSecondsRealtime(float time)
		{
			end = Time.unscaledD + time;
		}

		public override bool keepWaiting { get { return Time.unscaledD + 1e-6 < end; } }
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> predicate;

		public WaitUntil(Func<bool> predicate)
		{
			this.predicate = predicate;
		}

		public override bool keepWaiting { get { return !predicate(); } }
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> predicate;

		public WaitWhile(Func<bool> predicate)
		{
			this.predicate = predicate;
		}

		public override bool keepWaiting { get { return predicate(); } }
	}

	/// <summary>An operation that finishes later (scene load, ResourceRequest); a coroutine yielding it waits until isDone.</summary>
	public class AsyncOperation : YieldInstruction
	{
		/// <summary>
		/// Only isDone and progress exist here, and progress stays 0 until Complete sets it to 1.
		/// Unity's AsyncOperation reports progress in steps and also has allowSceneActivation,
		/// priority and a completed event.
		/// </summary>
		public bool isDone { get; private set; }

		public float progress { get; private set; }

		protected internal void Complete()
		{
			isDone = true;
			progress = 1f;
		}
	}

	internal static class Coroutines
	{
		sealed class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public double due;
			public float repeat;
		}

		static readonly List<Coroutine> running = new List<Coroutine>();
		static readonly List<Invocation> invokes = new List<Invocation>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			var co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			running.Add(co);
			Advance(co);
			return co;
		}

		// Runs a coroutine up to its next yield and records what it waits for.
		static void Advance(Coroutine co)
		{
			while (!co.done)
			{
				object current;
				try
				{
					if (!co.routine.MoveNext())
					{
						Finish(co);
						return;
					}
					current = co.routine.Current;
				}
				catch (Exception e)
				{
					Player.LogException(e);
					Finish(co);
					return;
				}
				if (co.done) return;
				co.frame = Time.frame;
				co.until = 0;
				co.operation = null;
				co.child = null;
				if (current is WaitForSeconds w) co.until = Time.timeD + w.seconds;
				else if (current is WaitForEndOfFrame) co.endOfFrame = true;
				else if (current is AsyncOperation op) co.operation = op;
				else if (current is Coroutine other)
				{
					if (other.done) continue;
					WaitFor(co, other);
				}
				else if (current is IEnumerator nested)
				{
					Coroutine inner = Start(co.owner, nested, null);
					if (inner.done) continue;
					co.child = inner;
					WaitFor(co, inner);
				}
				return;
			}
		}

		static void WaitFor(Coroutine co, Coroutine other)
		{
			co.waiting = true;
			other.waiters.Add(co);
		}

		static void Finish(Coroutine co)
		{
			co.done = true;
			foreach (Coroutine w in co.waiters.ToArray())
			{
				if (w.done) continue;
				w.waiting = false;
				if (Alive(w)) Advance(w);
				else Kill(w);
			}
			co.waiters.Clear();
		}

		static void Kill(Coroutine co)
		{
			co.done = true;
			if (co.child != null) Kill(co.child);
		}

		internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (Coroutine co in running.ToArray())
				if (co.owner == (object)owner && !co.done && which(co)) Kill(co);
		}

		static bool Alive(Coroutine co)
		{
			return !co.owner.destroyed && co.owner.owner.activeInHierarchy;
		}

		/// <summary>The frame's coroutine step (after Update): resumes every coroutine whose wait is over.</summary>
		internal static void Tick()
		{
			foreach (Coroutine co in running.ToArray())
			{
				if (co.done) continue;
				if (!Alive(co))
				{
					Kill(co);
					continue;
				}
				if (co.waiting || co.endOfFrame || co.frame >= Time.frame) continue;
				if (co.operation != null && !co.operation.isDone) continue;
				if (co.until > 0 && Time.timeD + 1e-6 < co.until) continue;
				Advance(co);
			}
			running.RemoveAll(co => co.done);
			foreach (Invocation inv in invokes.ToArray())
			{
				if (inv.owner.destroyed)
				{
					invokes.Remove(inv);
					continue;
				}
				if (Time.timeD + 1e-6 < inv.due) continue;
				if (inv.repeat > 0) inv.due += inv.repeat;
				else invokes.Remove(inv);
				Engine.Send(inv.owner, inv.method);
			}
		}

		/// <summary>Resumes the coroutines waiting for the end of the frame.</summary>
		internal static void EndOfFrame()
		{
			foreach (Coroutine co in running.ToArray())
			{
				if (co.done || !co.endOfFrame) continue;
				co.endOfFrame = false;
				if (Alive(co)) Advance(co);
				else Kill(co);
			}
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			invokes.Add(new Invocation { owner = owner, method = method, due = Time.timeD + time, repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(inv => inv.owner == (object)owner && (method == null || inv.method == method));
		}

		internal static void Reset()
		{
			foreach (Coroutine co in running) co.done = true;
			running.Clear();
			invokes.Clear();
		}
	}
}
