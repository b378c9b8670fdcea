using UnityEngine;
using UnityEngine.AI;

public class DogBehavior : MonoBehaviour
{
 // Serialized field
 [SerializeField]
 private float followDistance;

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
  // If player is far away, move toward player
  if (Vector3.Distance(transform.position, player.position) > followDistance)
  {
   // The destination is set every frame so it tracks the player's current position.
   agent.SetDestination(player.position);
  }
  // Otherwise stay in place
  else
  {
   agent.ResetPath();
  }
 }
}
