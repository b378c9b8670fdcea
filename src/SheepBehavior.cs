/*
 * Contributes no behavior; its Start and Update bodies are empty.
 */
using UnityEngine;

public class SheepBehavior : MonoBehaviour
{
 private void Start()
 {
 }

 private void Update()
 {
 }
}
