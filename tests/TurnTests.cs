/*
 * Loads the match scene and plays turns through pad input, checking the set-up of the grid,
 * fleets, terrain and hands, how cards and ships are chosen in a player's hand panel, a played
 * card resolving and the turn passing, and a pass that recycles cards and starts a new round.
 * After each input the tests read the managers' shared instances directly.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The jobs of a turn in the match: set-up, choosing a card and a ship, playing a card, passing.
/// </summary>
public class TurnTests
{
    [Fact]
    public void MatchSetsUpBoardFleetsHandsAndPlayerOnesTurn()
    {
        Harness.Load(1);
        // After one frame the camera is zoomed out to size 45; after the turn's first second it
        // has closed in to 8 or less.
        PadInput.Run(1);
        Assert.Equal(45, CameraConfig.instance.GameCamera.orthographicSize);
        PadInput.Wait(1);

        Assert.Equal(25, MapManager.instance.grid.GetLength(0));
        Assert.Equal(25, MapManager.instance.grid.GetLength(1));
        List<GamePlayer> players = PlayerManager.instance.players;
        Assert.Equal(2, players.Count);
        // The two motherships spawn below and above the centre (12,12) of the 25 by 25 grid.
        Vector2[] spawns = { new Vector2(12, 4), new Vector2(12, 20) };
        int shipCount = 0;
        for (int p = 0; p < 2; p++)
        {
            Assert.Equal(5, players[p].playerDeck.hand.Count);
            Assert.Equal(spawns[p], players[p].playerFleet.GetMothership().gridLocation.location);
            Assert.Equal(7, players[p].playerFleet.fleet.Count);
            foreach (Ship ship in players[p].playerFleet.fleet)
            {
                // Every ship faces the centre: the offset (0,8) normalises to (0,1) for player 1
                // and to (0,-1) for player 2.
                Assert.Equal((new Vector2(12, 12) - spawns[p]).normalized, ship.direction);
                Assert.True((spawns[p] - ship.gridLocation.location).magnitude < 6);
                Assert.Same(ship, ship.gridLocation.occupier);
                shipCount++;
            }
        }
        Assert.NotEmpty(MapManager.instance.mapTerrain);
        foreach (Ship asteroid in MapManager.instance.mapTerrain)
        {
            Assert.Same(asteroid, asteroid.gridLocation.occupier);
            // Including zero checks the asteroid's own cell along with its four neighbours, which
            // may hold only terrain or nothing.
            foreach (Vector2 side in new[] { Vector2.zero, Vector2.up, Vector2.down, Vector2.left, Vector2.right })
            {
                Ship neighbour = MapManager.instance.GetOccupier(asteroid.gridLocation.location + side);
                Assert.True(neighbour == null || neighbour.shipData.isTerrain);
            }
        }
        int occupied = 0;
        foreach (GridEntry entry in MapManager.instance.grid)
        {
            if (entry.occupier != null) occupied++;
        }
        // Occupied cells equal ships plus asteroids, so no cell holds a stray occupier.
        Assert.Equal(shipCount + MapManager.instance.mapTerrain.Count, occupied);

        Assert.Same(players[0], PlayerManager.instance.currentPlayer);
        // Only the current player's hand panel is visible, though both panels exist under the
        // parent.
        Assert.Equal(new[] { players[0].handPanel }, EngineLoop.Visible<HandPanel>());
        Assert.Equal(2, UIManager.instance.handPanelParent.childCount);
        Assert.True(CameraConfig.instance.GameCamera.orthographicSize <= 8);
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void CardCyclingSkipsEmptySlotsEndsOnEndTurnAndLockCardTogglesTheReserve()
    {
        Harness.Match();
        PlayerDeck deck = PlayerManager.instance.players[0].playerDeck;
        HandPanel panel = PlayerManager.instance.players[0].handPanel;
        // Two cards remain, so cycling runs card, card, end turn, then wraps back.
        deck.hand.RemoveRange(2, 3);
        PadInput.Run(1);
        CardInstance first = deck.hand[0];

        Harness.Input("1 CycleCard 1");
        Assert.Same(deck.hand[1], ((HandPanelEntry)panel.cardSelectable).cardInstance);
        Harness.Input("1 CycleCard 1");
        Assert.IsType<EndTurnButton>(panel.cardSelectable);
        Harness.Input("1 CycleCard 1");
        Assert.Same(first, ((HandPanelEntry)panel.cardSelectable).cardInstance);

        // LockCard toggles the selected card in and out of the reserved list.
        Harness.Input("1 LockCard");
        Assert.Equal(new[] { first }, deck.reserved);
        Harness.Input("1 LockCard");
        Assert.Empty(deck.reserved);
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void ShipSelectPicksASupportShipAndShowsItsPrediction()
    {
        Harness.Match();
        HandPanel panel = PlayerManager.instance.players[0].handPanel;

        Harness.Input("1 CycleCard 1"); // Full Ahead: three steps forward
        // Confirm on a card opens ship select with the lancer chosen first, and its three forward
        // steps are marked up column 12.
        Harness.Input("1 Confirm");
        Assert.True(panel.shipSelect.activeSelf);
        Assert.Same(Harness.Ship(0, "lancer"), panel.selectedShip);
        Assert.Equal(new[] { new Vector2(12, 8), new Vector2(12, 9), new Vector2(12, 10) }, Harness.MoveMarks());

        // CycleDrone moves to the gunship, and the marks follow it to column 10.
        Harness.Input("1 CycleDrone 1");
        Assert.Same(Harness.Ship(0, "gunship"), panel.selectedShip);
        Assert.Equal(new[] { new Vector2(10, 8), new Vector2(10, 9), new Vector2(10, 10) }, Harness.MoveMarks());

        // Cancel returns to card select and clears the marks.
        Harness.Input("1 Cancel");
        Assert.True(panel.cardSelect.activeSelf);
        Assert.False(panel.shipSelect.activeSelf);
        Assert.Empty(Harness.MoveMarks());
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void PlayedCardMovesAndFiresThenTheNextPlayerHasTheTurn()
    {
        Harness.Match();
        GamePlayer one = PlayerManager.instance.players[0];
        Ship lancer = Harness.Ship(0, "lancer");
        Ship target = Harness.Ship(1, "gunship");
        Harness.Place(target, 12, 12, Vector2.down);

        Harness.Input("1 CycleCard 1");
        Harness.Input("1 CycleCard 1"); // Strafing Run: one step forward, then fire forward
        // The selected card is the third in hand.
        CardInstance card = one.playerDeck.hand[2];
        Harness.Input("1 Confirm");
        Assert.Equal(new[] { new Vector2(12, 8) }, Harness.MoveMarks());
        Harness.Input("1 Confirm");
        // Waits up to 4 seconds until the deck has no card in progress.
        Harness.RunUntil(() => one.playerDeck.processing == null, 4);

        Assert.DoesNotContain(card, one.playerDeck.hand);
        Assert.Equal(new Vector2(12, 8), lancer.gridLocation.location);
        // The lancer's shot strips the gunship's shield, and moving and firing used 2 bandwidth.
        Assert.Equal(0, target.currentShield);
        Assert.Equal(2, lancer.bandwidthUsed);
        // The turn passes about a second after the card finishes: still player 1 at 0.9 seconds,
        // player 2 by 1.1.
        PadInput.Wait(0.9f);
        Assert.Same(one, PlayerManager.instance.currentPlayer);
        PadInput.Wait(0.2f);
        Assert.Same(PlayerManager.instance.players[1], PlayerManager.instance.currentPlayer);
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void PassingRecyclesUnreservedCardsRestoresALostShipAndStartsANewRound()
    {
        Harness.Match();
        PlayerDeck deck = PlayerManager.instance.players[0].playerDeck;
        PlayerFleet fleet = PlayerManager.instance.players[0].playerFleet;
        Ship scout = Harness.Ship(0, "scout");
        // The scout is queued for restore and destroyed, so the fleet has 6 ships and one lost
        // ship.
        fleet.AddShipToRespawnQueue(scout.shipData);
        Object.Destroy(scout.gameObject);
        Ship frigate = Harness.Ship(0, "frigate");
        frigate.currentShield = 0;
        frigate.bandwidthUsed = 2;
        CardInstance kept = deck.hand[0];

        // Reserve the first card, then pass from the end-turn slot.
        Harness.Input("1 LockCard");
        Harness.Input("1 CycleCard -1");
        Harness.Input("1 Confirm");
        // Passing recycles every unreserved card and leaves the reserved one.
        Assert.Equal(new[] { kept }, deck.hand);
        Assert.Empty(fleet.lostShips);
        Assert.Equal(7, fleet.fleet.Count);
        Vector2 restored = fleet.fleet[6].gridLocation.location;
        // Recycling restored the scout one cell from the mothership, taking the fleet back to 7.
        Assert.Equal(1, (fleet.GetMothership().gridLocation.location - restored).magnitude);

        PadInput.Wait(1.5f);
        // Player 2 passes too, so with everyone passed a new round begins.
        Harness.Input("2 CycleCard -1");
        Harness.Input("2 Confirm");
        PadInput.Wait(1.5f);
        // The new round refills both hands to 5, clears the frigate's bandwidth and raises its
        // shield from 0 to 1.
        Assert.Equal(5, deck.hand.Count);
        Assert.Contains(kept, deck.hand);
        Assert.Equal(5, PlayerManager.instance.players[1].playerDeck.hand.Count);
        Assert.Equal(0, frigate.bandwidthUsed);
        Assert.Equal(1, frigate.currentShield);
        Assert.Empty(EngineLoop.errors);
    }
}
