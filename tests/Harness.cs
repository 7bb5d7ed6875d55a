using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads the start's own scenes in a fresh engine world; input goes through the start's PadInput.
/// </summary>
static class Harness
{
    public static void Load(int scene)
    {
        EngineLoop.Reset();
        Scenes.Register();
        EngineLoop.LoadSceneNow(scene);
    }

    /// <summary>
    /// The match loaded on its own (two players, factions 0 and 1), run until player 1's first turn.
    /// </summary>
    public static void Match()
    {
        Load(1);
        PadInput.Wait(1);
    }

    /// <summary>
    /// The match reached through the lobby: slots 1 and 2 join with factions 1 and 2 and ready up,
    /// then it runs until player 1's first turn.
    /// </summary>
    public static void MatchFromLobby()
    {
        Load(0);
        foreach (string line in new[] { "1 Confirm", "2 Confirm", "2 CycleCard 1", "1 Confirm", "2 Confirm", "wait 6" })
        {
            Input(line);
        }
        Xunit.Assert.Equal(1, EngineLoop.sceneIndex);
    }

    public static void Input(string line)
    {
        Xunit.Assert.True(PadInput.Apply(line), line);
    }

    /// <summary>Runs frames until done holds; fails if it does not within the given seconds.</summary>
    public static void RunUntil(Func<bool> done, float seconds)
    {
        for (int frame = 0; !done(); frame++)
        {
            Xunit.Assert.True(frame < seconds / PadInput.Step, "timed out");
            PadInput.Run(1);
        }
    }

    public static Ship Ship(int player, string type)
    {
        return PlayerManager.instance.players[player].playerFleet.fleet.Find(ship => ship.shipData.name == type);
    }

    /// <summary>Puts a ship on a cell, facing the given way.</summary>
    public static void Place(Ship ship, int x, int y, Vector2 facing)
    {
        MapManager.instance.SetShipLocationAndRotation(ship, new Vector2(x, y), facing);
        ship.transform.position = new Vector3(x, y, 0);
    }

    /// <summary>The cells that show a move prediction.</summary>
    public static List<Vector2> MoveMarks()
    {
        List<Vector2> marked = new List<Vector2>();
        foreach (GridEntry entry in MapManager.instance.grid)
        {
            if (entry.movePrediction.activeSelf)
            {
                marked.Add(entry.location);
            }
        }
        return marked;
    }
}
