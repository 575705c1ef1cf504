// Stand-in for LeanTween: tweens advance once per frame by Time.deltaTime, set their values and call
// their callbacks; a tween whose GameObject is destroyed is dropped.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class LeanTween
{
	static readonly List<LTDescr> tweens = new List<LTDescr>();
	static bool hooked;

	public static void init()
	{
		Hook();
	}

	public static LTDescr scale(RectTransform rectTrans, Vector3 to, float time)
	{
		return scale(rectTrans.gameObject, to, time);
	}

	public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
	{
		Transform trans = gameObject.transform;
		Vector3 from = Vector3.zero;
		return Add(gameObject, time, () => from = trans.localScale, v => trans.localScale = from + (to - from) * v);
	}

	/// <summary>A RectTransform moves its anchored position, as LeanTween's canvas move does.</summary>
	public static LTDescr move(RectTransform rectTrans, Vector3 to, float time)
	{
		Vector2 from = Vector2.zero;
		Vector2 target = to;
		return Add(rectTrans.gameObject, time, () => from = rectTrans.anchoredPosition, v => rectTrans.anchoredPosition = from + (target - from) * v);
	}

	/// <summary>Moves the world position in x and y; z stays.</summary>
	public static LTDescr move(GameObject gameObject, Vector2 to, float time)
	{
		Transform trans = gameObject.transform;
		Vector3 from = Vector3.zero;
		Vector3 target = Vector3.zero;
		return Add(gameObject, time, () =>
		{
			from = trans.position;
			target = new Vector3(to.x, to.y, from.z);
		}, v => trans.position = from + (target - from) * v);
	}

	public static LTDescr rotateAroundLocal(GameObject gameObject, Vector3 axis, float add, float time)
	{
		Transform trans = gameObject.transform;
		Quaternion from = Quaternion.identity;
		return Add(gameObject, time, () => from = trans.localRotation, v => trans.localRotation = from * Quaternion.AngleAxis(add * v, axis));
	}

	/// <summary>A colour tween: each step hands the colour to its setOnUpdate callback, if any.</summary>
	public static LTDescr value(GameObject gameObject, Color from, Color to, float time)
	{
		LTDescr tween = null;
		tween = Add(gameObject, time, null, v => tween.onUpdateColor?.Invoke(Color.Lerp(from, to, v)));
		return tween;
	}

	public static LTDescr delayedCall(float delayTime, Action callback)
	{
		return Add(null, delayTime, null, null).setOnComplete(callback);
	}

	public static LTSeq sequence()
	{
		return new LTSeq();
	}

	public static LTSeq sequence(bool initSequence)
	{
		return new LTSeq();
	}

	/// <summary>Stops every tween of the object without calling their onComplete.</summary>
	public static void cancel(RectTransform rectTrans)
	{
		GameObject gameObject = rectTrans.gameObject;
		foreach (var tween in tweens)
			if (tween.gameObject == gameObject)
				tween.cancelled = true;
		tweens.RemoveAll(t => t.cancelled);
	}

	static LTDescr Add(GameObject gameObject, float time, Action start, Action<float> set)
	{
		Hook();
		var tween = new LTDescr(gameObject, time, start, set);
		tweens.Add(tween);
		return tween;
	}

	static void Hook()
	{
		if (hooked)
			return;
		hooked = true;
		Player.EarlyUpdate += Update;
		Player.Resetting += tweens.Clear;
	}

	/// <summary>Tweens added while updating (from an onComplete) start on the next frame.</summary>
	static void Update()
	{
		if (tweens.Count == 0)
			return;
		float dt = Time.deltaTime;
		foreach (var tween in tweens.ToArray())
		{
			if (!tween.cancelled && !tween.Step(dt))
				tween.cancelled = true;
		}
		tweens.RemoveAll(t => t.cancelled);
	}
}
