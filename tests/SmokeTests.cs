using UnityEngine;
using Xunit;

public class SmokeTests
{
    [Fact]
    public void MatchStartsOnPlayerOnesTurn()
    {
        Harness.Match();
        Assert.Equal(2, PlayerManager.instance.players.Count);
        Assert.Same(PlayerManager.instance.players[0], PlayerManager.instance.currentPlayer);
        Assert.Empty(EngineLoop.errors);
    }
}
