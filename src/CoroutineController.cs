/*
 * Empty MonoBehaviour whose registered instance runs the coroutines that CoroutineUtils.Chain
 * starts.
 */
using UnityEngine;

public class CoroutineController : MonoBehaviour
{
}
