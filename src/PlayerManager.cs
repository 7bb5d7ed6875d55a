/*
 * Creates the players, runs turn order within a round, and removes players whose fleets are
 * broken. Once the survivors share one faction, it fades out and loads scene 2. A round calls
 * every player's StartRound, then AdvancePlayer passes the turn cyclically to the next player who
 * has not passed. When all have passed, a new round starts. currentIndex is the shared cursor into
 * players, and elimination adjusts it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerManager : MonoBehaviour
{
    public static PlayerManager instance;

    public float fadeSpeed = 0.1f;

    public List<GamePlayer> players;

    public GamePlayer currentPlayer;
    public GamePlayer lastPlayer;
    int currentIndex;

    public Image fadeImage;
    public int[] factionCounters = new int[4];

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Rebuilds the list from scratch. At least one player is needed, since the first becomes
    /// current.
    /// </summary>
    public void CreatePlayers()
    {
        foreach(GamePlayer player in players)
        {
            Destroy(player.gameObject);
        }
        players.Clear();
        factionCounters = new int[4];

        for (int i = 0; i < PlayerConfig.instance.playerCount; i++)
        {
            GameObject newPlayer = GameObject.Instantiate(PlayerConfig.instance.playerPrefab);
            players.Add(newPlayer.GetComponent<GamePlayer>());
            // The per-faction counter gives each duplicate of a faction its own number, which is
            // used for colour tinting. The counters restart on each call and faction values must
            // stay below 4.
            factionCounters[PlayerInfo.instance ? PlayerInfo.instance.playerFactions[i] : i]++;
            newPlayer.GetComponent<GamePlayer>().SetPlayerAndFaction(i, PlayerInfo.instance ? PlayerInfo.instance.playerFactions[i] : i, factionCounters[PlayerInfo.instance ? PlayerInfo.instance.playerFactions[i] : i]);
        }

        currentIndex = 0;
        currentPlayer = players[currentIndex];
    }

    /// <summary>
    /// Steps forward with wrap-around, visiting at most one player per entry in the list. Example:
    /// with three players, current 0 and player 1 passed, player 2 gets the turn. If every visited
    /// player has passed, a new round begins.
    /// </summary>
    public void AdvancePlayer()
    {
        List<GamePlayer> countedPlayers = new List<GamePlayer>();
        bool foundPlayer = false;

        while(!foundPlayer && countedPlayers.Count < players.Count)
        {
            currentIndex++;
            if(currentIndex >= players.Count)
            {
                currentIndex = 0;
            }

            if (players[currentIndex].passedRound)
            {
                countedPlayers.Add(players[currentIndex]);
            }
            else
            {
                foundPlayer = true;
            }
        }

        if (foundPlayer)
        {
            currentPlayer = players[currentIndex];
            currentPlayer.StartTurn();
        }
        else
        {
            StartRound();
        }
    }

    /// <summary>
    /// The round's first turn goes to the player after the previous round's starter, so the start
    /// rotates. If that starter is gone or none exists, index 0 starts. Example: with three
    /// players, a round begun by index 2 is followed by one begun by index 0.
    /// </summary>
    public void StartRound()
    {
        UIManager.instance.ShowRoundStarted();
        foreach (GamePlayer player in players)
        {
            player.StartRound();

            // Disable inputs
            if(player.GetComponent<PlayerInput>())
            {
                player.GetComponent<PlayerInput>().enabled = false;
            }
            
        }

        int nextPlayerIndex = 0;

        if(lastPlayer != null && players.Contains(lastPlayer))
        {
            nextPlayerIndex = players.IndexOf(lastPlayer);
            nextPlayerIndex++;
            if (nextPlayerIndex >= players.Count)
            {
                nextPlayerIndex = 0;
            }
        }

        currentPlayer = players[nextPlayerIndex];
        currentIndex = nextPlayerIndex;

        currentPlayer.StartTurn();
        lastPlayer = currentPlayer;
    }

    public void CullDeadPlayers()
    {
        // Iterates backwards because EliminatePlayer removes from the list being walked.
        for (int i = players.Count - 1; i >= 0; i--)
        {
            bool hasMothership = false;
            bool hasSupport = false;

            foreach(Ship ship in players[i].playerFleet.fleet)
            {
                if(!ship.dead)
                {
                    if (ship.shipData.isMothership)
                    {
                        hasMothership = true;
                    }
                    else
                    {
                        hasSupport = true;
                    }
                }
            }

            // A player survives only with at least one living mothership and at least one living
            // non-mothership ship.
            if (!hasMothership || !hasSupport)
            {
                EliminatePlayer(players[i]);
            }
        }
    }

    void EliminatePlayer(GamePlayer player)
    {
        // Keeps currentIndex on the same player, so the next advance skips nobody.
        if (players.IndexOf(player) <= currentIndex)
        {
            currentIndex--;
        }
        players.Remove(player);

        foreach (Ship ship in player.playerFleet.fleet)
        {
            ship.disconnectSprite.SetActive(true);
        }

        int factionOne = -1;
        int factionTwo = -1;

        // Finds up to two distinct factions among the remaining players. If factionTwo stays -1,
        // only one faction or none is left, which ends the match.
        foreach(GamePlayer loopPlayer in players)
        {
            if(factionOne == -1)
            {
                factionOne = loopPlayer.faction;
            }
            else if(factionTwo == -1 && loopPlayer.faction !=  factionOne)
            {
                factionTwo = loopPlayer.faction;
            }
        }

        
        if(factionTwo == -1)
        {
            // When the last players fall together, the faction found before the list emptied stays.
            if (PlayerInfo.instance != null && players.Count > 0)
            {
                PlayerInfo.instance.winningFaction = players[0].faction;
            }

            StartCoroutine(FadeOut());
        }
        else if (currentPlayer == player)
        {
            AdvancePlayer();
        }
    }

    /// <summary>
    /// Raises the overlay's alpha by fadeSpeed each frame, so the fade lasts about 1 / fadeSpeed
    /// frames whatever the frame time. Without an image, the scene loads at once. The 2 is a build
    /// index.
    /// </summary>
    IEnumerator FadeOut()
    {
        if (fadeImage != null)
        {
            float fadeValue = 0;
            while (fadeValue <= 1)
            {
                Color fadeColor = fadeImage.color;
                fadeColor.a = fadeValue;
                fadeImage.color = fadeColor;
                yield return null;
                fadeValue += fadeSpeed;
            }
        }

        SceneManager.LoadScene(2);
    }

}
