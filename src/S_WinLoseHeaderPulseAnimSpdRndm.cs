/*
 * On Start, sets a random uniform scale between 0.6 and 1.2 and a random animator speed between
 * 0.3 and 2.
 */
using UnityEngine;

public class S_WinLoseHeaderPulseAnimSpdRndm : MonoBehaviour
{
    public Animator mAnimator;

    void Start()
    {
        transform.localScale = Vector3.one * Random.Range( 0.6f, 1.2f );
        mAnimator.speed = Random.Range( 0.3f, 2f );
    }
}
