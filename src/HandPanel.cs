using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One panel per player. Every input handler returns early unless this panel's player is the
/// current player, so input reaching an inactive panel does nothing.
/// </summary>
public class HandPanel : MonoBehaviour
{
    public ISelectable cardSelectable; // we need an interface for things that can be selected ("inheritance", aka interface segregation)
    private CardInstance cardToUse;
    public GameObject handPanelEntryPrefab;
    public GameObject endTurnButton;
    public Transform gridParent;
    
    public Text playerNameText;
    public Text shipText;

    public GameObject insufficientOrders;
    public GameObject sufficientOrders;
    
    public GameObject cardSelect;
    public GameObject shipSelect;
    bool selectingCards = false;
    bool selectingShips = false;

    public Ship selectedShip { get; private set; }
    
    List<ISelectable> cardSelctables = new List<ISelectable>();


    public PlayerDeck playerDeck { get; private set; }
    public GamePlayer gamePlayer { get; private set; }

    public void SetPlayer(GamePlayer player)
    {
        gamePlayer = player;
        gamePlayer.handPanel = this;
        
        playerDeck = player.playerDeck;
        cardSelectable = null;
        selectedShip = null;
        playerNameText.text = "Player " + (player.playerNum + 1);

        // Each call appends new entries and subscribes again to OnStartTurn and OnEndTurn.
        for (int i = 0; i < CardConfig.instance.maxHandSize; i++)
        {
            GameObject handPanelEntry = Instantiate(handPanelEntryPrefab, gridParent);
            handPanelEntry.GetComponent<HandPanelEntry>().SetPlayer(playerDeck, i);
            cardSelctables.Add(handPanelEntry.GetComponent<HandPanelEntry>());
        }

        // The end turn button is appended after the hand entries, so it is always the last entry
        // in the cycle. Indices 0 to maxHandSize - 1 map to hand slots.
        cardSelctables.Add(endTurnButton.GetComponent<EndTurnButton>());
        player.OnStartTurn += StartTurn;
        player.OnEndTurn += TurnOff;
    }

    void TurnOff()
    {
        gameObject.SetActive(false);
    }

    void Update()
    {
        UpdateAppearance();
    }

    void UpdateAppearance()
    {
        cardSelect.SetActive(selectingCards && !ShipManager.instance.processing); // only show the display when it is the player's turn, and when no cards are processed
        shipSelect.SetActive(selectingShips);

        playerNameText.color = FactionConfig.instance.factionColors[gamePlayer.faction];
        if (selectedShip != null)
            shipText.text = selectedShip.shipData.shipInfo;
        else
            shipText.text = string.Empty;

        // We could do display logic for the orders bubble colour as a prediction (ie. how many orders would be left if we did this card)...
        // But choosing what you want to use the card on IS the prediction
        if (selectedShip != null)
        {
            int cardCost = 0;
            if (cardToUse != null)
                cardCost = cardToUse.cardData.transmissionData.Count;

            // Cost is the card's transmissionData count. Example: bandwidthUsed 2, cost 3 and
            // bandwidth 5 gives 5 <= 5, so it shows sufficient. Bandwidth 4 would show
            // insufficient.
            bool sufficientBandwidth = selectedShip.bandwidthUsed + cardCost <= selectedShip.shipData.bandwidth;
            insufficientOrders.SetActive(!sufficientBandwidth);
            sufficientOrders.SetActive(sufficientBandwidth);
        }
        else
        {
            sufficientOrders.SetActive(false);
            insufficientOrders.SetActive(false);
        }

        // Because of the slight delay in eliminating players (ie. destroying their faculties), they can still show their panel. This just turns them off when they get destroyed.
        if (gamePlayer != null && !PlayerManager.instance.players.Contains(gamePlayer))
            gameObject.SetActive(false);
    }

    public void GoToShipSelect(CardInstance cardInstance)
    {
        cardToUse = cardInstance;
        // selectingShips must be true before SelectNextShip, which returns early otherwise.
        selectingCards = false;
        selectingShips = true;
        // Direction 0 keeps the current ship and only rebuilds its prediction for the new card.
        if (selectedShip == null || selectedShip.bandwidthUsed >= selectedShip.shipData.bandwidth)
            SelectNextShip(1); // select a new ship because the currenltly selected one is totally used
        else
            SelectNextShip(0); // just update the prediction on the current ship
        
        SoundConfig.instance.PlaySound(SoundConfig.Sound.MenuSelect);
        
    }

    public void UseSubmitClick() // called when the player presses the Use button (which either selects a card (eg. end turn) or submits a ship and card etc.)
    {
        if (gamePlayer != PlayerManager.instance.currentPlayer) // if this isn't the player whos turn it is
            return;

        if (selectingCards && cardSelectable != null)
            cardSelectable.Use();
        else if (selectingShips && cardToUse != null && selectedShip != null && selectedShip.bandwidthUsed < selectedShip.shipData.bandwidth)
        {
            // State is reset only when UseCard returns true. Otherwise the player stays in ship
            // select with the same card and ship.
            if (playerDeck.UseCard(cardToUse, selectedShip))
            {
                cardToUse = null;
                selectedShip = null;
                selectingCards = true;
                selectingShips = false;
                UIManager.instance.ClearPrediction();
            }
        }
    }

    // Reserve cards! (this is just implementing the code from instruction 0 - Reserve, so if we change anything relating to instructions, update this function too)
    public void Use0ReserveClick()
    {
        if (gamePlayer != PlayerManager.instance.currentPlayer) // if this isn't the player whos turn it is
            return;
        if (selectingCards && cardSelectable != null)
        {
            cardSelectable.Reserve();
        }
    }

    // Called when the player backs out of ship select without using a card
    public void UseCancelClick() // called when the player presses the cancel button (which just backs them out of shipselect from cardselect, and does nothing else I think?)
    {
        if (gamePlayer != PlayerManager.instance.currentPlayer) // if this isn't the player whos turn it is
            return;
        
        if (selectingShips)
        {
            selectingCards = true;
            selectingShips = false;
            UIManager.instance.ClearPrediction();
            SoundConfig.instance.PlaySound(SoundConfig.Sound.MenuSwitch);
        }
    }

    public void SelectNextSelectable(int direction)
    {
        if (gamePlayer != PlayerManager.instance.currentPlayer) // if this isn't the player whos turn it is
            return;

        // In case we are trying to select a new card and there is none that can be selected, direction will be 0, and we need to increment so we can find a card...
        // and we can pass the incremented direction into further recursive calls, where it will remain incremented until we can change to a new card.
        int adjustedDir = direction;
        if (adjustedDir == 0)
            adjustedDir = 1;
        
        SoundConfig.instance.PlaySound(SoundConfig.Sound.MenuSwitch);
        
        int currentIndex = 0;
        if (cardSelectable != null)
            currentIndex = cardSelctables.IndexOf(cardSelectable);
        // A cardSelectable missing from the list gives IndexOf -1. Direction 1 then lands on 0,
        // and direction 0 wraps to the last entry.
        currentIndex += direction;

        if (currentIndex >= cardSelctables.Count)
            currentIndex = 0;
        else if (currentIndex < 0)
            currentIndex = cardSelctables.Count - 1;

        cardSelectable = cardSelctables[currentIndex];

        // If the selected object isn't available for selection, select the next one (which might not be available either, so it will be further incremented until someone is found!)
        if (!cardSelectable.AvailableForSelection())
            SelectNextSelectable(adjustedDir);
    }
    
    public void SelectNextShip(int direction) // Selects the next ship in the list (-1 for back, 1 for forward) - used by Player Class
    {
        if (gamePlayer != PlayerManager.instance.currentPlayer) // if this isn't the player whos turn it is
            return;

        if (!selectingShips) return; // frankly, I can't think of a better way to do this - we would ideally do this check BEFORE the player even inputs left or right

        SoundConfig.instance.PlaySound(SoundConfig.Sound.MenuSwitch);
       
        UIManager.instance.ClearPrediction();
        // This can be null. The camera and prediction are then skipped, and UpdateAppearance hides
        // both orders indicators.
        selectedShip = gamePlayer.playerFleet.GetNextShip(selectedShip, direction);
        if (selectedShip != null)
        {
        CameraManager.instance.SnapCamera(selectedShip.gameObject);
        
        if (cardToUse != null)
            UIManager.instance.CreatePrediction(selectedShip, cardToUse.cardData);
        }
    }
    
    public void EndTurn()
    {
        if (PlayerManager.instance.currentPlayer == gamePlayer)
        {
            // Selection and prediction are cleared before the hand is discarded, so no field still
            // points at a discarded card.
            selectingShips = false;
            selectingCards = false;
            selectedShip = null;
            cardToUse = null;
            cardSelectable = null;
            UIManager.instance.ClearPrediction();
            gamePlayer.playerDeck.DiscardHand();
            gamePlayer.PassRound();
            gamePlayer.FinishTurn();
        }
    }

    public void StartTurn() // when a new turn is started
    {
        gameObject.SetActive(true);
        selectingCards = true;
        selectingShips = false;

        // Reset the hand panel buttons
        foreach (ISelectable selectable in cardSelctables)
            if (selectable is HandPanelEntry)
                ((HandPanelEntry) selectable).StartTurn();
                
        // Index 0 is the first hand entry. Its availability is not checked here.
        cardSelectable = cardSelctables[0];
        UpdateAppearance();
    }
    
    public bool IsSelected(ISelectable selectable) // Is the selectable passed in selected right now?
    {
        return selectable == cardSelectable;
    }
    
    public bool HasCardInHand(CardInstance cardInstance) // has the card been played this turn
    {
        return playerDeck.hand.Contains(cardInstance);
    }
}
