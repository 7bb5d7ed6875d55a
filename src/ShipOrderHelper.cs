/*
 * Static rules for ship orders. Attack and move outcomes are computed on the grid as result
 * objects without changing anything, and the Process methods apply them afterwards. Attacks travel
 * in a straight line relative to the ship's facing. Moves turn and then step once per entry,
 * stopping at the first blocked square.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShipOrderHelper
{
    /// <summary>
    /// Range is the absolute value of damage, and the last square of the path is the target. Unless
    /// noDamageDegrade is set, damage moves one step toward zero for each square past the first.
    /// Example: damage 3 over 3 squares does 1; damage -2 over 2 squares does -1.
    /// </summary>
    public static AttackResult DetermineAttackResult(Ship attacker, ShipConfig.Direction direction)
    {
        Vector2 startLoc = attacker.gridLocation.location;
        Vector2 attackDirection = ShipConfig.DetermineDirection(attacker.direction, direction);
        List<Vector2> attackPath = GetAttackPath(startLoc, attackDirection, Mathf.Abs(attacker.shipData.damage), attacker);

        Ship hitShip = null;
        Vector2 endLoc = startLoc;
        if (attackPath.Count > 0)
        {
            endLoc = attackPath[attackPath.Count - 1];
            hitShip = MapManager.instance.GetGridEntry(attackPath[attackPath.Count - 1]).occupier;
            // The attacker standing on its own last square, or a ship already dead, is not counted as
            // a hit.
            if(hitShip == attacker || (hitShip != null && hitShip.dead))
            {
                hitShip = null;
            }
        }
        
        AttackResult attackResult = new AttackResult(hitShip, startLoc, endLoc, 
            attacker.shipData.damage - (attacker.shipData.damage > 0 ? 1 : -1) * (attacker.shipData.noDamageDegrade ? 0 : ( attackPath.Count - 1 )));

        return attackResult;
    }

    /// <summary>
    /// Stops at the grid edge, after maxDistance squares, or on the first living ship other than
    /// the attacker. That ship's square is included as the last entry. The attacker and dead ships
    /// are passed through, and a maxDistance of 0 gives an empty path.
    /// </summary>
    public static List<Vector2> GetAttackPath(Vector2 startLoc, Vector2 direction, int maxDistance, Ship attacker)
    {
        List<Vector2> attackPath = new List<Vector2>();

        Vector2 currentLoc = startLoc;
        Vector2 moveLoc = currentLoc;
        int moveCount = maxDistance;
        bool outOfBounds = false;
        Ship hitShip = null;
        while (!outOfBounds && hitShip == null && moveCount > 0)
        {
            Vector2 checkLoc = moveLoc + direction;

            outOfBounds = !MapManager.instance.CheckInBounds(checkLoc);

            if (!outOfBounds)
            {
                moveLoc = checkLoc;

                Ship checkShip = MapManager.instance.GetOccupier(moveLoc);

                bool hitOtherShip = checkShip != null && checkShip != attacker && !checkShip.dead;
                if (hitOtherShip)
                {
                    hitShip = checkShip;
                }

                moveCount--;
                attackPath.Add(moveLoc);
            }
        }
        
        return attackPath;

    }

    public static void ProcessAttackResult(AttackResult attackResult)
    {
        if (attackResult.hitShip != null)
        {
            attackResult.hitShip.ApplyDamage(attackResult.damageDone);
        }
    }

    /// <summary>
    /// Any occupier other than the mover blocks a step, with no dead check, and every entry after a
    /// blocked step is dropped. Each completed step records its square and its direction.
    /// </summary>
    public static MoveResult DetermineMoveResult(Vector2 currentPos, Vector2 currentFacing, List<ShipConfig.Direction> movement, Ship mover)
    {
        Vector2 currentLoc = currentPos;
        Vector2 currentDir = currentFacing;

        bool collision = false;
        int iter = 0;

        List<Vector2> moveTargets = new List<Vector2>();
        List<Vector2> directionsAtMove = new List<Vector2>();

        while (!collision && iter < movement.Count)
        {
            currentDir = ShipConfig.DetermineDirection(currentDir, movement[iter]);
            collision = !MapManager.instance.CheckInBounds(currentLoc + currentDir);

            if (!collision)
            {
                Ship checkShip = MapManager.instance.GetOccupier(currentLoc + currentDir);
                collision = checkShip != null && checkShip != mover;
            }

            if (!collision)
            {
                currentLoc += currentDir;
                moveTargets.Add(currentLoc);
                directionsAtMove.Add(currentDir);
                iter++;
            }
        }

        MoveResult moveResult = new MoveResult(mover, moveTargets, directionsAtMove);
        return moveResult;
    }

    /// <summary>
    /// Only the final square and facing are committed to the grid; an empty move changes nothing.
    /// </summary>
    public static void ProcessMoveResult(MoveResult moveResult)
    {
        if(moveResult.moveTargets.Count > 0)
        {
            MapManager.instance.SetShipLocationAndRotation(moveResult.mover, moveResult.moveTargets[moveResult.moveTargets.Count - 1], moveResult.directionsAtMove[moveResult.directionsAtMove.Count - 1]);
        }
    }
}
