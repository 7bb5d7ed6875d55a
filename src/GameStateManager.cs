/*
 * Drives the match from one coroutine. It builds the map and players, sets up the UI, spawns
 * fleets and asteroids a frame later, and starts the first round. It then polls every frame while
 * inGame stays true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameStateManager : MonoBehaviour
{
    public static GameStateManager instance;

    public bool inGame;
    public bool switching;
    public bool DisableInput
    {
        get { return switching == false; }
    }

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        StartCoroutine(PlayGame());
        CameraManager.instance.DoStartGameZoom();
    }

    public void DelayAdvancePlayer()
    {
        this.switching = true;
        StartCoroutine(DelayAdvancePlayerCoroutine(1));
        this.switching = false;
    }

    /// <summary>
    /// Calls AdvancePlayer after the given delay in seconds.
    /// </summary>
    IEnumerator DelayAdvancePlayerCoroutine(float time)
    {
        yield return new WaitForSeconds(time);

        PlayerManager.instance.AdvancePlayer();
    }

    IEnumerator PlayGame()
    {
        inGame = true;
        MapManager.instance.CreateMap();
        PlayerManager.instance.CreatePlayers();

        UIManager.instance.SetupUIForPlayers();

        // Defers fleet and asteroid spawning to the next frame, after the map, players and UI
        // built above already exist.
        yield return null;

        foreach(GamePlayer player in PlayerManager.instance.players)
        {
            player.playerFleet.SpawnFleet();
        }

        MapManager.instance.SpawnAsteroids();

        PlayerManager.instance.StartRound();

        while (inGame)
        {
            inGame = CheckStillInGame();

            yield return null;
        }

        yield break;
    }

    bool CheckStillInGame()
    {
        
        return true;
    }
}
