/*
 * Moves a projectile from its spawn point to a randomly jittered point near the target cell over
 * duration. It shakes the target on arrival, optionally flies back, then destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BulletEffect : AttackEffect
{

    public float duration;
    public float impactAmount;
    public float offsetFromTarget;
    public bool returnToSender;

    protected override IEnumerator HandleAttack(Ship user, Ship target, Vector2 startGrid, Vector2 endGrid)
    {
        float timePassed = 0;
        Vector3 startPos = transform.position;
        Vector3 endPos = MapManager.instance.GetGridEntry(endGrid).transform.position;
        // Each shot gets its own jitter of up to offsetFromTarget on x and y, so a burst spreads
        // around the cell.
        endPos += new Vector3(Random.Range(-offsetFromTarget, offsetFromTarget), Random.Range(-offsetFromTarget, offsetFromTarget));
        while (timePassed < duration)
        {
            transform.position = Vector3.Lerp(startPos, endPos, timePassed / duration);
            timePassed += Time.deltaTime;
            yield return null;
        }
        if(target != null && target.GetComponentInChildren<Shake>() != null)
        {
            target.GetComponentInChildren<Shake>().AddShake(impactAmount);
        }
        if(returnToSender)
        {
            // Counting timePassed back down reuses the outbound lerp in reverse, ending near
            // startPos.
            while(timePassed > 0)
            {
                transform.position = Vector3.Lerp(startPos, endPos, timePassed / duration);
                timePassed -= Time.deltaTime;
                yield return null;
            }
        }
        Destroy(gameObject);
    }
}
