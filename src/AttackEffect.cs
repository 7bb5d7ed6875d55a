/*
 * Base for attack visuals. ShowAttack starts the subclass's HandleAttack coroutine on this object,
 * and the grid-entry overload takes its start cell from the user's current grid location.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class AttackEffect : MonoBehaviour
{
    public void ShowAttack(Ship user, Ship target, Vector2 startGrid, Vector2 endGrid)
    {
        StartCoroutine(HandleAttack(user, target, startGrid, endGrid));
    }
    public void ShowAttack(Ship user, Ship target, GridEntry targetGrid)
    {
        ShowAttack(user, target, user.gridLocation.location, targetGrid.location);
    }
    protected abstract IEnumerator HandleAttack(Ship user, Ship target, Vector2 startGrid, Vector2 endGrid);
}
