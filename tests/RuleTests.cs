/*
 * Calls the game's rule methods directly on a loaded match instead of through pad input: damage
 * and repair, deck drawing, refusing cards, cycling ships, restoring lost ships, turn order,
 * removing beaten players and the sprites shown for a card's orders. Most tests write fields to
 * set up a case, call one method and check the fields it changed.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RuleTests
{
    /// <summary>
    /// Each row gives shield, health and dead before, the damage, then shield, health and dead
    /// after, on a frigate with max shield 2 and max health 4; in the second row a shield of 5
    /// takes 1, leaving 4, which is clamped to 2 while health stays at 4.
    /// </summary>
    [Theory]
    [InlineData(1, 4, false, 5, 0, 4, false)]  // the shield takes the whole hit, nothing overflows
    [InlineData(5, 4, false, 1, 2, 4, false)]  // shield above its maximum is clamped by the hit
    [InlineData(0, 2, false, 5, 0, 0, true)]   // health clamps at zero and the ship is dead
    [InlineData(0, 0, true, -9, 0, 4, true)]   // a repair clamps at max health and does not revive
    public void ApplyDamage(int shield, int health, bool dead, int damage, int shieldAfter, int healthAfter, bool deadAfter)
    {
        Board.Match();
        Ship frigate = Harness.Ship(1, "frigate");   // max shield 2, max health 4
        frigate.currentShield = shield;
        frigate.currentHealth = health;
        frigate.dead = dead;

        frigate.ApplyDamage(damage);

        Assert.Equal(shieldAfter, frigate.currentShield);
        Assert.Equal(healthAfter, frigate.currentHealth);
        Assert.Equal(deadAfter, frigate.dead);
    }

    [Fact]
    public void DeckRefreshesWhenItRunsOutAndATransmissionDrawsOneMore()
    {
        Harness.Match();
        PlayerDeck deck = PlayerManager.instance.players[0].playerDeck;
        // Emptying both deck and hand makes DrawHand rebuild the deck before drawing.
        deck.deck.Clear();
        deck.hand.Clear();

        deck.DrawHand();
        Assert.Equal(5, deck.hand.Count);
        Assert.Equal(15, deck.deck.Count);   // a fresh 20-card deck

        // The card being played is still in hand, so a full hand draws one more, but no further.
        deck.deck.Clear();
        // With the deck empty it is refreshed to 20 again and one card is drawn: 5 in hand plus 1
        // is 6, and 20 less 1 is 19.
        deck.DrawCardFromTransmission(1);
        Assert.Equal(6, deck.hand.Count);
        Assert.Equal(19, deck.deck.Count);
        deck.DrawCardFromTransmission(1);
        Assert.Equal(6, deck.hand.Count);

        // Three cards in hand plus a draw of 2 gives 5, still under the cap of 6, so nothing is
        // cut.
        deck.hand.RemoveRange(0, 3);
        deck.DrawCardFromTransmission(2);   // draws its whole amount
        Assert.Equal(5, deck.hand.Count);
    }

    [Fact]
    public void UseCardIsRefusedOutOfTurnOrWhileACardResolves()
    {
        Board.Match();
        PlayerDeck deck = PlayerManager.instance.players[0].playerDeck;
        PlayerDeck other = PlayerManager.instance.players[1].playerDeck;
        Ship frigate = Board.Put(Harness.Ship(0, "frigate"), 5, 12);
        CardInstance first = deck.hand[0];
        CardInstance second = deck.hand[1];

        // Player 2 is not the current player, so its card is refused.
        Assert.False(other.UseCard(other.hand[0], Harness.Ship(1, "frigate")));
        // While the ship manager is busy, even the current player's card is refused.
        ShipManager.instance.processing = true;
        Assert.False(deck.UseCard(first, frigate));
        ShipManager.instance.processing = false;
        // The accepted card starts resolving and keeps the deck busy until it finishes.
        Assert.True(deck.UseCard(first, frigate));
        ShipManager.instance.processing = false;   // only the deck's own card in progress holds it back
        Assert.False(deck.UseCard(second, frigate));
        ShipManager.instance.processing = true;

        // Four seconds let the accepted card resolve and the turn pass to player 2.
        PadInput.Wait(4);
        Assert.DoesNotContain(first, deck.hand);
        Assert.Contains(second, deck.hand);   // refused, not queued
        Assert.Same(PlayerManager.instance.players[1], PlayerManager.instance.currentPlayer);
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void GetNextShipWrapsAndSkipsTheMothership()
    {
        Harness.Match();
        PlayerFleet fleet = PlayerManager.instance.players[0].playerFleet;
        List<Ship> ships = fleet.fleet;   // mothership, lancer, gunship, frigate, scout, scout, tender
        Assert.True(ships[0].shipData.isMothership);

        // Forward from index 2 gives index 3.
        Assert.Same(ships[3], fleet.GetNextShip(ships[2], 1));
        // Forward from the last ship wraps past the mothership at index 0 to index 1.
        Assert.Same(ships[1], fleet.GetNextShip(ships[6], 1));
        // Backward from index 1 wraps to index 6, again skipping index 0.
        Assert.Same(ships[6], fleet.GetNextShip(ships[1], -1));
        // With no current ship, forward starts at the first ship after the mothership.
        Assert.Same(ships[1], fleet.GetNextShip(null, 1));
        // A ship from another fleet is treated like no ship, so backward gives the last one.
        Assert.Same(ships[6], fleet.GetNextShip(PlayerManager.instance.players[1].playerFleet.fleet[1], -1));
        fleet.fleet.Clear();
        // An empty fleet gives null.
        Assert.Null(fleet.GetNextShip(null, 1));
    }

    [Fact]
    public void RecycleCardsCapsAtRestoreCostAndRestoresOnlyIntoAFreeCell()
    {
        Board.Match();
        PlayerFleet fleet = PlayerManager.instance.players[0].playerFleet;
        // The mothership stands on (12,4); fill its four neighbours.
        Board.Put(Harness.Ship(0, "lancer"), 11, 4);
        Board.Put(Harness.Ship(0, "gunship"), 13, 4);
        Board.Put(Harness.Ship(0, "frigate"), 12, 3);
        Ship scout = Board.Put(Harness.Ship(0, "scout"), 12, 5);
        ShipData tender = Harness.Ship(0, "tender").shipData;   // restoreCost 3

        fleet.RecycleCards(2);
        Assert.Equal(0, fleet.amountSaved);   // nothing lost, nothing banked
        fleet.AddShipToRespawnQueue(tender);
        // Banked cards add up to the restore cost and stop there: 2, then 2 plus 4 capped at 3;
        // the tender stays lost because every neighbour of the mothership is full.
        fleet.RecycleCards(2);
        Assert.Equal(2, fleet.amountSaved);
        fleet.RecycleCards(4);
        Assert.Equal(3, fleet.amountSaved);
        Assert.Single(fleet.lostShips);
        Assert.Equal(7, fleet.fleet.Count);

        // Moving the scout off (12,5) frees a neighbour, so the next recycle spends the banked 3,
        // restores the tender there and resets the bank to 0; the fleet grows from 7 to 8.
        Board.Put(scout, 5, 12);
        fleet.RecycleCards(0);
        Assert.Equal(0, fleet.amountSaved);
        Assert.Empty(fleet.lostShips);
        Assert.Equal(8, fleet.fleet.Count);
        Assert.Same(tender, Board.Cell(12, 5).occupier.shipData);
    }

    [Fact]
    public void AdvancePlayerSkipsPassedPlayersAndARoundOpensAfterTheLastOpener()
    {
        Board.Match(4);
        PlayerManager manager = PlayerManager.instance;
        List<GamePlayer> p = manager.players;
        // Player 1 opened the first round, so it is the last opener.
        Assert.Same(p[0], manager.lastPlayer);

        // Current is p[0]; p[1] has passed, so the advance skips it to p[2].
        p[1].PassRound();
        manager.AdvancePlayer();
        Assert.Same(p[2], manager.currentPlayer);

        // When all have passed, advancing opens a new round: passes are cleared and p[1], after
        // the last opener p[0], opens it and becomes the new last opener.
        foreach (GamePlayer player in p) player.PassRound();
        manager.AdvancePlayer();
        Assert.Same(p[1], manager.currentPlayer);
        Assert.Same(p[1], manager.lastPlayer);
        Assert.False(p[2].passedRound);

        // With p[3] as last opener, the new round wraps around to p[0].
        manager.lastPlayer = p[3];
        foreach (GamePlayer player in p) player.PassRound();
        manager.AdvancePlayer();
        Assert.Same(p[0], manager.currentPlayer);
    }

    [Fact]
    public void CullDeadPlayersRemovesPlayersWithoutALiveMothershipOrSupportShip()
    {
        Board.Match(4);
        List<GamePlayer> p = new List<GamePlayer>(PlayerManager.instance.players);
        // p[1] loses its mothership, p[2] keeps its mothership and tender, and p[3] keeps only its
        // mothership, which is not enough to stay.
        Harness.Ship(1, "mothership").dead = true;
        foreach (Ship ship in p[2].playerFleet.fleet) ship.dead = !ship.shipData.isMothership && ship.shipData.name != "tender";
        foreach (Ship ship in p[3].playerFleet.fleet) ship.dead = !ship.shipData.isMothership;

        PlayerManager.instance.CullDeadPlayers();
        // One second of frames lets the removal finish.
        PadInput.Wait(1);

        Assert.Equal(new[] { p[0], p[2] }, PlayerManager.instance.players);
        // A removed player's ships show the disconnect sprite; a kept player's do not.
        Assert.True(p[1].playerFleet.fleet[1].disconnectSprite.activeSelf);
        Assert.False(p[2].playerFleet.fleet[1].disconnectSprite.activeSelf);
        // Two players remain, so p[0] keeps the turn and the match scene stays loaded.
        Assert.Same(p[0], PlayerManager.instance.currentPlayer);
        Assert.Equal(1, EngineLoop.sceneIndex);
    }

    [Theory]
    [InlineData(0)]   // an earlier player: the next advance goes on to player 4
    [InlineData(2)]   // the current player, player 3: the turn passes at once to player 4
    public void EliminatingAnEarlierOrTheCurrentPlayerDoesNotSkipTheNextOne(int eliminated)
    {
        Board.Match(4);
        List<GamePlayer> p = new List<GamePlayer>(PlayerManager.instance.players);
        // Two advances from p[0] make p[2] current.
        PlayerManager.instance.AdvancePlayer();
        PlayerManager.instance.AdvancePlayer();
        Harness.Ship(eliminated, "mothership").dead = true;

        PlayerManager.instance.CullDeadPlayers();
        if (eliminated == 0)
        {
            PlayerManager.instance.AdvancePlayer();
        }

        // Both cases end on p[3], although the list has shrunk to three.
        Assert.Same(p[3], PlayerManager.instance.currentPlayer);
    }

    [Fact]
    public void TransmissionSpritesFollowTheOrderType()
    {
        Harness.Match();
        CardConfig config = CardConfig.instance;
        Sprite[] move = config.moveSprites;   // Forward, Back, Left, Right
        Sprite[] attack = config.attackSprites;

        // Come Left's first order is forward then left, one move sprite per step.
        Assert.Equal(new[] { move[0], move[2] }, config.GetTransmissionSprites(Board.Card("Come Left").transmissionData[0]));
        Assert.Equal(new[] { attack[0], attack[1] }, config.GetTransmissionSprites(Board.Card("Full Orders").transmissionData[1]));
        Assert.Equal(new[] { config.shieldSprite, config.shieldSprite }, config.GetTransmissionSprites(Board.Card("Raise Shields").transmissionData[0]));
        Assert.Equal(new[] { config.cardDrawSprite }, config.GetTransmissionSprites(Board.Card("Resupply").transmissionData[0]));
        // Null and an empty TransmissionData both give an empty array rather than failing.
        Assert.Empty(config.GetTransmissionSprites(null));
        Assert.Empty(config.GetTransmissionSprites(ScriptableObject.CreateInstance<TransmissionData>()));
    }
}
