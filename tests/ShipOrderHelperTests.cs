/*
 * Tests the static order helper that works out attacks and moves on the grid, along with the
 * prediction and card handling that use it, on a match with its asteroids lifted off the board.
 * Board wraps the harness with a loader that sets the player count and with helpers that put a
 * ship facing up, read a cell and find a card by name. Attack and move results are only computed
 * at first and change the board once processed or once a card is handled.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Dir = ShipConfig.Direction;

/// <summary>
/// The match's own ships placed on a board cleared of asteroids. The first fleet faces up (0,1);
/// columns 0-8 and rows 10-14 hold no ships at the start.
/// </summary>
static class Board
{
    public static void Match(int players = 2)
    {
        Harness.Load(1);
        // The count is set after the scene loads but before its first second of frames, so set-up
        // builds that many players.
        PlayerConfig.instance.playerCount = players;
        PadInput.Wait(1);
        // Clearing each asteroid's grid location stops it from blocking paths or moves.
        foreach (Ship rock in MapManager.instance.mapTerrain) rock.SetGridLocation(null);
    }

    public static Ship Put(Ship ship, int x, int y)
    {
        // Facing up, (0,1), makes Forward point to +y.
        Harness.Place(ship, x, y, Vector2.up);
        return ship;
    }

    public static GridEntry Cell(int x, int y)
    {
        return MapManager.instance.grid[x, y];
    }

    public static CardData Card(string name)
    {
        // List.Find gives null when no card has that name.
        return CardConfig.instance.deckToUse.Find(c => c.name == name);
    }
}

public class ShipOrderHelperTests
{
    /// <summary>
    /// Frigate: 3 at distance 3 loses 1 for each of 2 squares past the first, leaving 1; tender: -2
    /// at distance 2 moves 1 toward zero, to -1.
    /// </summary>
    [Theory]
    [InlineData("frigate", 3, 1)]  // 3 loses one a square past the first
    [InlineData("lancer", 4, 5)]   // noDamageDegrade keeps its full 5
    [InlineData("tender", 2, -1)]  // a repair of 2 falls off toward zero
    public void DamageFallsOffPerSquareUnlessNoDamageDegrade(string type, int distance, int damage)
    {
        Board.Match();
        Ship attacker = Board.Put(Harness.Ship(0, type), 5, 10);
        Ship target = Board.Put(Harness.Ship(1, "frigate"), 5, 10 + distance);

        AttackResult result = ShipOrderHelper.DetermineAttackResult(attacker, Dir.Forward);

        Assert.Same(target, result.hitShip);
        Assert.Equal(new Vector2(5, 10 + distance), result.endSquare);
        Assert.Equal(damage, result.damageDone);
    }

    [Fact]
    public void AttackPathStopsAtTheEdgeTheRangeOrTheFirstLiveShip()
    {
        Board.Match();
        Board.Put(Harness.Ship(1, "scout"), 5, 13).dead = true;
        Board.Put(Harness.Ship(1, "frigate"), 5, 15);
        Board.Put(Harness.Ship(1, "gunship"), 5, 16);

        // From (2,12), going left with range 5, only (1,12) and (0,12) exist before the edge.
        List<Vector2> toEdge = ShipOrderHelper.GetAttackPath(new Vector2(2, 12), Vector2.left, 5, null);
        List<Vector2> toRange = ShipOrderHelper.GetAttackPath(new Vector2(5, 12), Vector2.right, 2, null);
        // Range 9 upward ends at the frigate on (5,15), its own square included; the gunship
        // behind it is never reached.
        List<Vector2> toShip = ShipOrderHelper.GetAttackPath(new Vector2(5, 12), Vector2.up, 9, null);

        Assert.Equal(new List<Vector2> { new Vector2(1, 12), new Vector2(0, 12) }, toEdge);
        Assert.Equal(new List<Vector2> { new Vector2(6, 12), new Vector2(7, 12) }, toRange);
        // The dead scout is passed; the frigate stops the shot.
        Assert.Equal(new List<Vector2> { new Vector2(5, 13), new Vector2(5, 14), new Vector2(5, 15) }, toShip);
    }

    [Fact]
    public void MoveStopsBeforeAnOccupiedOrOffMapSquare()
    {
        Board.Match();
        Ship mover = Board.Put(Harness.Ship(0, "frigate"), 5, 12);
        Board.Put(Harness.Ship(1, "frigate"), 4, 13);
        // Each direction turns relative to the current facing before the step.
        var forwardRightForward = new List<Dir> { Dir.Forward, Dir.Right, Dir.Forward };

        // Right of up is (-1,0), into the enemy frigate: the later steps are dropped too.
        MoveResult blocked = ShipOrderHelper.DetermineMoveResult(new Vector2(5, 12), Vector2.up, forwardRightForward, mover);
        // From (1,12) facing left, the second Forward would leave column 0, so it is dropped.
        MoveResult atEdge = ShipOrderHelper.DetermineMoveResult(new Vector2(1, 12), Vector2.left, new List<Dir> { Dir.Forward, Dir.Forward }, mover);
        // The mover's own square does not block it.
        MoveResult backHome = ShipOrderHelper.DetermineMoveResult(new Vector2(5, 12), Vector2.up, new List<Dir> { Dir.Forward, Dir.Back }, mover);

        Assert.Equal(new List<Vector2> { new Vector2(5, 13) }, blocked.moveTargets);
        Assert.Equal(new List<Vector2> { new Vector2(0, 12) }, atEdge.moveTargets);
        Assert.Equal(new List<Vector2> { new Vector2(5, 13), new Vector2(5, 12) }, backHome.moveTargets);
        // Back turns the ship round, so after the second step it faces down.
        Assert.Equal(new List<Vector2> { Vector2.up, Vector2.down }, backHome.directionsAtMove);

        // Processing a result moves the occupier on the grid and sets its facing.
        ShipOrderHelper.ProcessMoveResult(backHome);
        Assert.Same(mover, Board.Cell(5, 12).occupier);
        Assert.Equal(Vector2.down, mover.direction);
        // The blocked result was computed from (5,12), where the mover is again, so it moves to
        // (5,13) and frees the old cell.
        ShipOrderHelper.ProcessMoveResult(blocked);
        Assert.Same(mover, Board.Cell(5, 13).occupier);
        Assert.Null(Board.Cell(5, 12).occupier);
    }

    [Fact]
    public void OnlyShootForwardSkipsSideShotsAndDoubleTapFiresTwice()
    {
        Board.Match();
        // A hand-made card holding one attack order, left then forward.
        var attack = ScriptableObject.CreateInstance<TransmissionData_Attack>();
        attack.Type = TransmissionData.TransmissionType.Attack;
        attack.Attacks = new List<Dir> { Dir.Left, Dir.Forward };
        CardData card = ScriptableObject.CreateInstance<CardData>();
        card.transmissionData = new List<TransmissionData> { attack };
        Ship front = Board.Put(Harness.Ship(1, "frigate"), 5, 13);   // shield 2, health 4
        Ship side = Board.Put(Harness.Ship(1, "gunship"), 6, 12);    // left of up is (1,0); shield 1, health 3

        Ship lancer = Board.Put(Harness.Ship(0, "lancer"), 5, 12);
        // The lancer shoots only forward, so only the forward cell is marked.
        UIManager.instance.CreatePrediction(lancer, card);
        Assert.True(Board.Cell(5, 13).attackPrediction.activeSelf);
        Assert.False(Board.Cell(6, 12).attackPrediction.activeSelf);
        Assert.True(ShipManager.instance.HandleCard(card, lancer));
        PadInput.Wait(3);
        // Lancer damage 5 at distance 1: the front shield of 2 takes the whole hit, leaving 0 and
        // 4, and the side ship is untouched at 1 and 3.
        Assert.Equal(new[] { 0, 4, 1, 3 }, new[] { front.currentShield, front.currentHealth, side.currentShield, side.currentHealth });

        // The lancer moves away to leave (5,12) for the gunship, and the front shield is reset to
        // 2.
        Board.Put(lancer, 1, 1);
        front.currentShield = 2;
        Ship gunship = Board.Put(Harness.Ship(0, "gunship"), 5, 12);   // damage 2, twice in each direction
        Assert.True(ShipManager.instance.HandleCard(card, gunship));
        PadInput.Wait(4);
        // Front: 2 strips the shield, then 2 takes health from 4 to 2; side: 2 strips its 1 shield
        // without overflow, then 2 takes health from 3 to 1.
        Assert.Equal(new[] { 0, 2, 0, 1 }, new[] { front.currentShield, front.currentHealth, side.currentShield, side.currentHealth });
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void PredictionAddsTheScoutsFreeMoveAndStopsAtTheBandwidthLeft()
    {
        Board.Match();
        CardData strafe = Board.Card("Strafing Run");   // move forward, attack forward
        Ship scout = Board.Put(Harness.Ship(0, "scout"), 5, 10);   // bandwidth 2, range 2
        Ship target = Board.Put(Harness.Ship(1, "frigate"), 5, 14);

        UIManager.instance.CreatePrediction(scout, strafe);
        // The scout's free move and the card's move mark (5,11) and (5,12); the attack from (5,12)
        // with range 2 marks (5,13) and (5,14).
        Assert.True(Board.Cell(5, 11).movePrediction.activeSelf && Board.Cell(5, 12).movePrediction.activeSelf);
        Assert.True(Board.Cell(5, 13).attackPrediction.activeSelf && Board.Cell(5, 14).attackPrediction.activeSelf);

        UIManager.instance.ClearPrediction();
        // With 1 of its 2 bandwidth used, the moves still show but no attack is predicted.
        scout.bandwidthUsed = 1;
        UIManager.instance.CreatePrediction(scout, strafe);
        Assert.True(Board.Cell(5, 11).movePrediction.activeSelf && Board.Cell(5, 12).movePrediction.activeSelf);
        Assert.False(Board.Cell(5, 13).attackPrediction.activeSelf);

        // Resolving agrees: the free move, the card's move, and no bandwidth left to fire.
        Assert.True(ShipManager.instance.HandleCard(strafe, scout));
        PadInput.Wait(3);
        Assert.Same(scout, Board.Cell(5, 12).occupier);
        // The target's shield is still at 2, so nothing was fired.
        Assert.Equal(2, target.currentShield);
        Assert.Empty(EngineLoop.errors);
    }
}
