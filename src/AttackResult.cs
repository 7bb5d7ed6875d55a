/*
 * Value record of one attack: the ship hit, the start and end grid squares, and the damage dealt.
 */
using UnityEngine;

public struct AttackResult
{
    public Ship hitShip;
    public Vector2 startSquare;
    public Vector2 endSquare;
    public int damageDone;

    public AttackResult(Ship hitShip, Vector2 startSquare, Vector2 endSquare, int damageDone)
    {
        this.hitShip = hitShip;
        this.startSquare = startSquare;
        this.endSquare = endSquare;
        this.damageDone = damageDone;
    }
}
