/*
 * Caches Animator hashes of the names below, computed once when the class loads, so callers can
 * pass ints instead of strings.
 */
using UnityEngine;

public static class AnimatorDefine
{
	public static readonly int Default = Animator.StringToHash("Default");
	public static readonly int MoveRight = Animator.StringToHash("MoveRight");
	public static readonly int MoveRightNegative = Animator.StringToHash("MoveRightNegative");
	public static readonly int MoveLeft = Animator.StringToHash("MoveLeft");
	public static readonly int MoveLeftNegative = Animator.StringToHash("MoveLeftNegative");
	
}
