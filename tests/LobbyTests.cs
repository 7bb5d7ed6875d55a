/*
 * Drives the lobby through the start's pad input, one line per command of slot number then action,
 * and checks both the match it loads and the game-over scene that leads back to the lobby. Each
 * test starts from a fresh engine world and ends by checking that the engine logged no errors.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The lobby that starts a match, and the end of a match back to the lobby.
/// </summary>
public class LobbyTests
{
    [Fact]
    public void CountdownRunsOnlyWhileReadyPlayersDifferInFactionThenLoadsTheMatch()
    {
        Harness.Load(0);
        Harness.Input("1 Confirm");
        Harness.Input("3 Confirm");
        Harness.Input("1 CycleCard 1");
        Harness.Input("3 CycleCard 1");
        Harness.Input("1 Confirm");
        Harness.Input("3 Confirm");
        Assert.Equal(5, FrontEndFlow.instance.countdown); // both ready, but on the same faction, 2

        // Slot 3 un-readies, cycles to another faction and readies again, so the two ready players
        // now differ and the countdown starts falling.
        Harness.Input("3 Cancel");
        Harness.Input("3 CycleCard 1");
        Harness.Input("3 Confirm");
        Assert.True(FrontEndFlow.instance.countdown < 5);
        Harness.Input("2 Confirm"); // joins without getting ready
        Assert.Equal(5, FrontEndFlow.instance.countdown);
        // Once the unready slot 2 cancels out, only differing ready players remain and the
        // countdown falls again.
        Harness.Input("2 Cancel");
        Assert.True(FrontEndFlow.instance.countdown < 5);

        // 5.5 seconds of frames covers the countdown from 5, after which the match scene, index 1,
        // is loaded.
        PadInput.Wait(5.5f);
        Assert.Equal(1, EngineLoop.sceneIndex);
        // Factions are listed in slot order, slot 1 then slot 3; slot 2 is not in the match.
        Assert.Equal(new List<int> { 1, 0 }, PlayerInfo.instance.playerFactions);
        PadInput.Wait(1);
        List<GamePlayer> players = PlayerManager.instance.players;
        Assert.Equal(2, players.Count);
        Assert.Equal(1, players[0].faction);
        Assert.Equal(0, players[1].faction);
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void LosingTheMothershipEndsTheGameAndConfirmAfterTheTimeoutReturnsToTheLobby()
    {
        Harness.MatchFromLobby();
        Ship mothership = Harness.Ship(1, "mothership");
        mothership.currentShield = 0;
        // An unshielded mothership at (12,10) lets a single Open Fire from player 1 destroy it.
        Harness.Place(mothership, 12, 10, Vector2.down);

        // Stepping back from the first card passes the end-turn slot and lands on the last card in
        // hand.
        Harness.Input("1 CycleCard -1");
        Harness.Input("1 CycleCard -1"); // Open Fire
        // The first Confirm picks the card and the second picks the ship, which plays it.
        Harness.Input("1 Confirm");
        Harness.Input("1 Confirm");
        // The dead player is culled, leaving player 1 alone with playerNum 0; game over, scene 2,
        // follows within a second.
        Harness.RunUntil(() => PlayerManager.instance.players.Count == 1, 4);
        Assert.Equal(0, PlayerManager.instance.players[0].playerNum);
        Harness.RunUntil(() => EngineLoop.sceneIndex == 2, 1);

        Harness.Input("1 Confirm"); // too early: ignored
        Assert.Equal(2, EngineLoop.sceneIndex);
        Assert.Equal("1", EngineLoop.Visible<GameOver>()[0].factionNumberText.text);
        // After three more seconds Confirm is accepted and loads the lobby, scene 0.
        PadInput.Wait(3);
        Harness.Input("1 Confirm");
        Assert.Equal(0, EngineLoop.sceneIndex);
        Assert.Empty(EngineLoop.errors);
    }
}
