using UnityEngine;

/// <summary>
/// Resets the named animator parameter when this state exits, so the flag does not fire again on
/// the next pass.
/// </summary>
public class AnimEndTrigger : StateMachineBehaviour {
    [SerializeField] private string triggerName;
    [SerializeField] private bool isInt;

    /// <summary>
    /// Boolean parameters go back to false and integer parameters to 0.
    /// </summary>
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        if (!isInt)
            animator.SetBool(triggerName, false);
        else
            animator.SetInteger(triggerName, 0);
    }
}
