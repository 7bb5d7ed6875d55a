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

    public static void Input(string line)
    {
        Xunit.Assert.True(PadInput.Apply(line), line);
    }
}
