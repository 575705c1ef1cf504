// Stand-in for LeanTween's LTDescr (one tween and its options) and LTSeq (tweens run one after the other).
using System;
using UnityEngine;

public class LTDescr
{
	static int lastId;

	public readonly int id = ++lastId;

	internal readonly GameObject gameObject;
	internal bool cancelled;
	internal readonly float time;
	internal float delay;

	readonly bool hasGameObject;
	readonly Action start;
	readonly Action<float> set;
	Action onComplete;
	internal Action<Color> onUpdateColor;
	LeanTweenType ease = LeanTweenType.linear;
	LeanTweenType loopType = LeanTweenType.once;
	int loopCount;
	bool started;
	float passed;
	bool backwards;

	internal LTDescr(GameObject gameObject, float time, Action start, Action<float> set)
	{
		this.gameObject = gameObject;
		hasGameObject = gameObject != null;
		this.time = time;
		this.start = start;
		this.set = set;
	}

	public LTDescr setOnComplete(Action onComplete)
	{
		this.onComplete = onComplete;
		return this;
	}

	public LTDescr setOnUpdate(Action<Color> onUpdate)
	{
		onUpdateColor = onUpdate;
		return this;
	}

	public LTDescr setEase(LeanTweenType easeType)
	{
		ease = easeType;
		return this;
	}

	public LTDescr setDelay(float delay)
	{
		this.delay = delay;
		return this;
	}

	public LTDescr setLoopType(LeanTweenType loopType)
	{
		this.loopType = loopType;
		return this;
	}

	/// <summary>Back and forth for ever.</summary>
	public LTDescr setLoopPingPong()
	{
		loopType = LeanTweenType.pingPong;
		if (loopCount == 0)
			loopCount = -1;
		return this;
	}

	/// <summary>Back and forth the given number of times (-1: for ever).</summary>
	public LTDescr setLoopPingPong(int loops)
	{
		loopType = LeanTweenType.pingPong;
		loopCount = loops == -1 ? loops : loops * 2;
		return this;
	}

	public LTDescr setLoopClamp()
	{
		loopType = LeanTweenType.clamp;
		if (loopCount == 0)
			loopCount = -1;
		return this;
	}

	public LTDescr setRepeat(int repeat)
	{
		loopCount = repeat;
		if ((repeat > 1 || repeat < 0) && loopType == LeanTweenType.once)
			loopType = LeanTweenType.clamp;
		return this;
	}

	/// <summary>Advances the tween; false once it is done or its object is gone.</summary>
	internal bool Step(float dt)
	{
		if (hasGameObject && gameObject == null)
			return false;
		if (delay > 0f)
		{
			delay -= dt;
			if (delay > 0f)
				return true;
			dt = -delay;
			delay = 0f;
		}
		if (!started)
		{
			started = true;
			if (start != null)
				start();
		}
		passed += dt;
		if (passed < time)
		{
			Set(passed / time);
			return true;
		}
		Set(1f);
		if (loopType == LeanTweenType.once || loopCount == 1)
		{
			if (onComplete != null)
				onComplete();
			return false;
		}
		if (loopCount > 1)
			loopCount--;
		if (loopType == LeanTweenType.pingPong)
			backwards = !backwards;
		passed = 0f;
		return true;
	}

	void Set(float ratio)
	{
		if (set != null)
			set(Ease(backwards ? 1f - ratio : ratio));
	}

	float Ease(float t)
	{
		switch (ease)
		{
			case LeanTweenType.easeOutCirc:
				return Mathf.Sqrt(1f - (t - 1f) * (t - 1f));
			case LeanTweenType.easeSpring:
				return (Mathf.Sin(t * Mathf.PI * (0.2f + 2.5f * t * t * t)) * Mathf.Pow(1f - t, 2.2f) + t) * (1f + 1.2f * (1f - t));
			case LeanTweenType.easeShake:
				// Out to one side, over to the other and back to the start.
				if (t < 0.25f) return t * 4f;
				if (t < 0.75f) return 1f - (t - 0.25f) * 4f;
				return (t - 1f) * 4f;
			default:
				return t;
		}
	}
}

public class LTSeq
{
	float end;

	/// <summary>The tween starts when everything appended before it has finished.</summary>
	public LTSeq append(LTDescr tween)
	{
		tween.setDelay(end + tween.delay);
		end = tween.delay + tween.time;
		return this;
	}

	/// <summary>The tween starts where the next appended one would, alongside it.</summary>
	public LTSeq insert(LTDescr tween)
	{
		tween.setDelay(end + tween.delay);
		return this;
	}
}
