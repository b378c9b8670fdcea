/*
 * When a collider tagged Player enters this object's trigger, it sends the PlayerController its
 * configured interaction and this object's transform. When that collider leaves, it sends None and
 * null instead.
 */
using UnityEngine;

public class EnvironmentInteraction : MonoBehaviour
{
// Serialized field
 [SerializeField]
 private Enums.ENVIRONMENT_INTERACTION interaction;

 // Auto property
 private Transform Source { get; set; }

 private void Start()
 {
  Source = transform;
 }

 // OnTriggerEnter method
 private void OnTriggerEnter(Collider other)
 {
  // Colliders without the Player tag neither start nor end an interaction.
  if (other.CompareTag("Player"))
  {
   PlayerController.Instance.DisplayEnvironmentInteraction(interaction, Source);
  }
 }

 private void OnTriggerExit(Collider other)
 {
  if (other.CompareTag("Player"))
  {
   PlayerController.Instance.DisplayEnvironmentInteraction(Enums.ENVIRONMENT_INTERACTION.None, null);
  }
 }
}
