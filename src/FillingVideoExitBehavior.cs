using UnityEngine;
/// <summary>
/// Tells VideoPromoteManager that the fill animation finished when its state is exited.
/// </summary>
public class FillingVideoExitBehavior : StateMachineBehaviour 
{
    //OnStateExit is called when a transition ends and the state machine finishes evaluating this state
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) 
    {
		VideoPromoteManager.FillingDone ();
	}
}
