/*
 * Draws a two-line laser from the spawn point to a jittered point near the target cell. Over
 * duration it scales both widths along their curves and shakes the target, then destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LaserEffect : AttackEffect
{

    public float duration;

    public AnimationCurve centerLaserWidth;
    public AnimationCurve outerLaserWidth;

    public LineRenderer centerLaser;
    public LineRenderer outsideLaser;
    public float impactAmount;

    public float offsetFromTarget;
    private LineRenderer laserLine;
    protected override IEnumerator HandleAttack(Ship user, Ship target, Vector2 startGrid, Vector2 endGrid)
    {
        float timePassed = 0;
        Vector3 startPos = transform.position;
        Vector3 endPos = MapManager.instance.GetGridEntry(endGrid).transform.position;
        endPos += new Vector3(Random.Range(-offsetFromTarget, offsetFromTarget), Random.Range(-offsetFromTarget, offsetFromTarget));
        // The base widths are captured once, so each frame scales the original width instead of
        // compounding the previous frame's value.
        float startCenter = centerLaser.startWidth;
        float startOuter = outsideLaser.startWidth;
        centerLaser.SetPositions(new Vector3[] { startPos, endPos });
        outsideLaser.SetPositions(new Vector3[] {startPos, endPos });
        while (timePassed < duration)
        {
            centerLaser.startWidth = startCenter * centerLaserWidth.Evaluate(timePassed / duration);
            outsideLaser.startWidth = startOuter * outerLaserWidth.Evaluate(timePassed / duration);
            if (target != null && target.GetComponentInChildren<Shake>() != null)
            {
                // Scaling by deltaTime spreads impactAmount per second; for example, impactAmount
                // 2 over a 0.5 s duration adds about 1 in total.
                target.GetComponentInChildren<Shake>().AddShake(impactAmount*Time.deltaTime);
            }
            timePassed += Time.deltaTime;
            yield return null;
        }
        Destroy(gameObject);
    }
}
