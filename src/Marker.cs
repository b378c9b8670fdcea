/*
 * Destroys its own object a set time after it starts, one second by default.
 */
using UnityEngine;

public class Marker : MonoBehaviour
{
    [SerializeField] private float duration = 1f;
    
    private void Start()
    {
        Destroy(gameObject, duration);
    }
}
