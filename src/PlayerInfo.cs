using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Persistent holder of the lobby's choices; the first instance survives scene loads so the match
/// and the game-over screen can read them.
/// </summary>
public class PlayerInfo : MonoBehaviour
{
    public static PlayerInfo instance;

    public List<bool> activePlayers;
    public List<int> playerFactions;
    public List<int> playerRaces;

    public int winningFaction;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            // DontDestroyOnLoad only works on root objects.
            transform.parent = null;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Gives numberOfPlayers slots, each not active, with faction 0 and race 0.
    /// </summary>
    public void Reset(int numberOfPlayers)
    {
        activePlayers = new List<bool>();
        playerFactions = new List<int>();
        playerRaces = new List<int>();
        for (int i = 0; i < numberOfPlayers; i++)
        {
            activePlayers.Add(false);
            playerFactions.Add(0);
            playerRaces.Add(0);
        }
    }
}
