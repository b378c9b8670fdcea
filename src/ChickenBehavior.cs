using UnityEngine;
using UnityEngine.AI;

public class ChickenBehavior : MonoBehaviour
{
 // Serialized field
 [SerializeField]
 private float fleeDistance;

 // Private fields
 private NavMeshAgent agent;

 private Transform player;

 private void Start()
 {
  agent = GetComponent<NavMeshAgent>();
  player = PlayerController.Instance.transform;
 }

 private void Update()
 {
  // If player is near, move away from player
  if (Vector3.Distance(transform.position, player.position) < fleeDistance)
  {
   // The flee vector's length equals the current distance, so the target lies as far beyond the
   // chicken as the player is from it.
   var fleeDirection = transform.position - player.position;
   var fleePosition = transform.position + fleeDirection;
   agent.SetDestination(fleePosition);
  }
  // Otherwise stay in place
  else
  {
   // Clears the path so the chicken stops once the player is at least fleeDistance away.
   agent.ResetPath();
  }
 }
}
