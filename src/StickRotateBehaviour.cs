using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Relays animator state entry and exit to callbacks; either may be left unassigned.
/// </summary>
public class StickRotateBehaviour : StateMachineBehaviour {

    public UnityAction onStateEnter;
    public UnityAction onStateExit;

	void Start () {
		
	}

    /// <summary>
    /// Fires on each entry into the animator state this behaviour is attached to.
    /// </summary>
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (onStateEnter != null)
            onStateEnter.Invoke();
    }

    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (onStateExit != null)
            onStateExit.Invoke();
    }
}
