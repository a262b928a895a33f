/*
 * Destroys the animated object when its animator leaves this state.
 */
using UnityEngine;

public class DisAppearBehavior : StateMachineBehaviour
{
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Destroy(animator.gameObject); 
    }
}
