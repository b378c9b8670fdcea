/*
 * Plays its sound over and over at random intervals between minTime and maxTime seconds, for as
 * long as the object exists.
 */
using System.Collections;
using UnityEngine;

public class TimedEffect : AudioPlayer
{
    [SerializeField] private float minTime;
    [SerializeField] private float maxTime;

    void Awake()
    {
        StartCoroutine(TimeEffect());
    }

    private IEnumerator TimeEffect()
    {
        while(gameObject)
        {
            yield return new WaitForSeconds(Random.Range(minTime, maxTime));
            // Play is ignored while the base delay is still running.
            Play();
        }
    }
}
