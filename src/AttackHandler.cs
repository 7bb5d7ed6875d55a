/*
 * Plays a ship's attack. If a turret is set, it first turns toward the target cell, then spawns
 * projectiles from the fire point at a set interval and hands each one to its AttackEffect. A
 * caller yielding on FireWeapon waits out the whole pauseAmount window, and that window includes
 * the swivel time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AttackHandler : MonoBehaviour
{
    public GameObject projectile;
    public Transform turret;

    public float swivelTime;
    public Transform firePoint;
    public float amountToFire;
    public float delayBetweenShots;
    public float pauseAmount;

    public IEnumerator FireWeapon(Ship user, GridEntry target)
    {
        Vector3 direction = (target.transform.position - user.transform.position).normalized;
        float timePassed = 0;
        if(turret != null)
        {
            timePassed += swivelTime;
            yield return StartCoroutine(SwivelTurret(direction, swivelTime));
        }
        float timeBetweenRounds = 0;
        int amountFired = 0;

        // Shots fire only inside the pauseAmount window. With pauseAmount 1, swivelTime 0.3,
        // delayBetweenShots 0.1 and amountToFire 3, this loop runs about 0.7 s and fires near 0.1,
        // 0.2 and 0.3 s into it. A shorter window fires fewer shots, and one no longer than
        // swivelTime fires none.
        while (timePassed < pauseAmount)
        {
            timeBetweenRounds += Time.deltaTime;
            if (timeBetweenRounds >= delayBetweenShots && amountFired < amountToFire)
            {
                GameObject shot = Instantiate(projectile, firePoint.transform.position, Quaternion.identity);
                shot.GetComponent<AttackEffect>().ShowAttack(user, target.occupier, target);
                timeBetweenRounds = 0;
                amountFired++;
            }
            timePassed += Time.deltaTime;
            yield return null;
        }
    }

    IEnumerator SwivelTurret(Vector3 direction, float swivelTime)
    {
        float timePassed = 0;
        Vector3 startDirection = turret.forward;
        while (timePassed < swivelTime)
        {
            RotateTurret(Vector3.Lerp(startDirection, direction, timePassed / swivelTime));
            timePassed += Time.deltaTime;
            yield return null;
        }
        // The last loop frame stops short of t = 1, so the turret is snapped to the exact
        // direction here. A swivelTime of 0 comes straight here.
        RotateTurret(direction);
    }

    void RotateTurret(Vector3 direction)
    {
        // Keeps z on world forward and points the turret's up axis along direction.
        turret.transform.rotation = Quaternion.LookRotation(Vector3.forward, direction);
    }

    public void ResetTurret()
    {
        if(turret != null)
        {
            turret.localRotation = Quaternion.Euler(Vector3.zero);
        }
    }
}
