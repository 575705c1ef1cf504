/*
 * When the animator leaves the state this behaviour is attached to, it calls OnEndAnimation(false)
 * on the BasePanel of the same object.
 */
using UnityEngine;

public class OnAnimationExitBehaviour : StateMachineBehaviour
{
    public override void OnStateExit( Animator animator, AnimatorStateInfo stateInfo, int layerIndex )
    {
        animator.GetComponent<BasePanel>().OnEndAnimation( false );
    }
}
