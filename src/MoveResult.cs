/*
 * Value record of a move: the mover plus lists of target squares and directions. Copying the
 * struct shares the same lists.
 */
using System.Collections.Generic;
using UnityEngine;

public struct MoveResult
{
    public Ship mover;
    public List<Vector2> moveTargets;
    public List<Vector2> directionsAtMove;

    public MoveResult(Ship mover, List<Vector2> moveTargets, List<Vector2> directionsAtMove)
    {
        this.mover = mover;
        this.moveTargets = moveTargets;
        this.directionsAtMove = directionsAtMove;
    }
}
