using System.Collections;
using UnityEngine;
using UnityEngine.AI;

public class MainMenuPlayer : MonoBehaviour
{
    [SerializeField] Animator animator;
    [SerializeField] Vector3 offset;
    [SerializeField] Vector2 spacing;
    [SerializeField] int width;
    [SerializeField] int length;

    NavMeshAgent agent;

    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        StartCoroutine(AnimLoop());
    }

    IEnumerator AnimLoop()
    {
        // Loops until the object is destroyed, which also stops the coroutine.
        while (gameObject)
        {
            //Selects a random destination within the designated bounds and moves to it
            Vector3 dest = new Vector3((Random.Range(0,width) * spacing.x), 1, (Random.Range(0, length) * spacing.y)) + offset;
            agent.SetDestination(dest);
            //Enables walking animations
            animator.SetBool("isWalking", true);

            //Waits until the agent has arrived to walk to its destination
            bool walking = true;
            while (walking)
            {
                // pathPending is checked first because remainingDistance is not valid until a path
                // is computed.
                if (!agent.pathPending && agent.remainingDistance <= agent.stoppingDistance)
                {
                    // Requiring no path or zero speed stops an agent still braking inside
                    // stoppingDistance from counting as arrived.
                    if (!agent.hasPath || agent.velocity.sqrMagnitude == 0f)
                    {
                        walking = false;
                        //Agent has arrived, break the loop
                        break;
                    }
                }

                yield return new WaitForSeconds(0.1f);
                //Check path every 0.1 seconds to avoid wasting resources every frame
            }

            //Stops walking anims
            animator.SetBool("isWalking", false);
            //Turns to a random direction
            int action = Random.Range(0, 3);
            // Faces one of the diagonals 45, 135, 225 or 315 degrees.
            transform.rotation = Quaternion.Euler(0f, (Random.Range(0, 4) * 90) + 45, 0f);
            //Picks and performs a random action - planting, harvesting, and watering.
            switch (action)
            {
                case 0:
                    animator.SetBool("plant", true);
                    animator.SetTrigger("action");
                    // The animator must clear this bool itself when the action ends; if it never
                    // does, this loop waits forever.
                    while (animator.GetBool("plant"))
                    {
                        yield return new WaitForSeconds(0.5f);
                        //Wait until animation stops looping, causing it to break.
                    }
                    break;
                case 1:
                    animator.SetBool("harvest", true);
                    animator.SetTrigger("action");
                    while (animator.GetBool("harvest"))
                    {
                        yield return new WaitForSeconds(0.5f);
                        //Wait until animation stops looping, causing it to break.
                    }
                    break;
                case 2:
                    animator.SetBool("water", true);
                    animator.SetTrigger("action");
                    while (animator.GetBool("water"))
                    {
                        yield return new WaitForSeconds(0.5f);
                        //Wait until animation stops looping, causing it to break.
                    }
                    break;
            }

            //Idles for a number of seconds to give time for players to see.
            yield return new WaitForSeconds(Random.Range(2, 6));
        }

        yield return null;
    }
}
