/*
 * Has no behavior yet; Unity calls Start and Update, which do nothing.
 */
using UnityEngine;

public class GoatBehavior : MonoBehaviour
{
 private void Start()
 {
 }

 private void Update()
 {
 }
}
