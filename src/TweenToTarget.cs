/*
 * Moves the object from start to target over duration, then destroys it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TweenToTarget : MonoBehaviour
{
    public float duration;
    public Vector3 target;
    public Vector3 start;

    public void Tween(Vector3 start, Vector3 target)
    {
        this.target = target;
        this.start = start;

        StartCoroutine(HandleTween());
    }

    IEnumerator HandleTween()
    {
        float timePassed = 0;
        while(timePassed < duration)
        {
            // Time advances before the lerp, so the last frame passes t = 1 and Lerp clamps it,
            // landing the object on target. A duration of 0 destroys the object without moving it.
            timePassed += Time.deltaTime;
            transform.position = Vector3.Lerp(start, target, timePassed / duration);
            yield return null;
        }
        Destroy(gameObject);
    }
}
