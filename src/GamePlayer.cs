/*
 * Holds one player's number, faction, deck, fleet and round state, and passes turn and round
 * events to listeners through its actions. SetPlayerAndFaction must run before the deck or fleet
 * properties are read, because it fills them from sibling components and sets up the deck.
 * StartTurn fires OnStartTurn, focuses the camera and enables input. FinishTurn does the reverse,
 * but only for the current player.
 */
using System;
using UnityEngine;

public class GamePlayer : MonoBehaviour
{
    public int playerNum;
    public int faction;
    public int factionCount;
    public HandPanel handPanel;

    public PlayerDeck playerDeck { get; private set; }
    public PlayerFleet playerFleet { get; private set; }

    public bool passedRound;
    /// <summary>
    /// The actions start as empty lambdas, so invoking them works with no subscribers.
    /// </summary>
    public Action OnStartTurn = () => { };
    public Action OnEndTurn = () => { };
    public Action OnStartRound = () => { };

    public void SetPlayerAndFaction(int playerNum, int faction, int factionCount)
    {
        this.playerNum = playerNum;
        this.faction = faction;
        this.factionCount = factionCount;
        GetComponent<PlayerInput>().playerId = playerNum;
        playerDeck = GetComponent<PlayerDeck>();
        playerDeck.SetupDeck(CardConfig.instance.deckToUse);
        playerFleet = GetComponent<PlayerFleet>();
    }

    public void StartRound()
    {
        passedRound = false;
        OnStartRound();
    }

    public void StartTurn()
    {
        OnStartTurn();
        CameraManager.instance.FocusPlayerFleet(playerFleet);
        if (GetComponent<PlayerInput>())
        {
            GetComponent<PlayerInput>().enabled = true;
        }
    }

    public void PassRound()
    {
        passedRound = true;
    }

    public void FinishTurn()
    {
        // Calls from a player who is not current do nothing, so the advance cannot be triggered
        // twice by another player.
        if (PlayerManager.instance.currentPlayer == this)
        {
            OnEndTurn();
            GameStateManager.instance.DelayAdvancePlayer();
            if (GetComponent<PlayerInput>())
            {
                GetComponent<PlayerInput>().enabled = false;
            }
        }
    }
}
