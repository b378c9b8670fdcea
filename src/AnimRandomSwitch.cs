/*
 * Sets a random integer animator parameter once the state has run a random number of updates;
 * entering the state resets the count and draws a new target.
 */
using UnityEngine;

public class AnimRandomSwitch : StateMachineBehaviour
{
    [SerializeField] private string varName;
    [SerializeField] private int variations;
    [SerializeField] private int minTime;
    [SerializeField] private int maxTime;
    [SerializeField] private int targetTime;
    [SerializeField] private int currentTime;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        currentTime = 0;
        // Integer Random.Range excludes maxTime, so 10 and 20 give a target of 10 to 19 updates.
        targetTime = Random.Range(minTime, maxTime);
    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        currentTime++;
        if(currentTime >= targetTime)
        {
            // With variations 3 this sets 1, 2 or 3, and it keeps doing so on every update after
            // the target is reached.
            animator.SetInteger(varName, Random.Range(0, variations) + 1);
        }
    }
}
