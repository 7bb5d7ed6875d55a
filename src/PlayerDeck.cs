/*
 * Keeps a player's draw pile, hand and reserved cards, and SetupDeck must run first to create the
 * lists, build the pile and hook DrawHand to round start. UseCard runs a card through ShipManager,
 * waits for it, removes it from the hand and ends the turn. DiscardHand keeps only reserved cards
 * and banks the discarded count toward fleet respawns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerDeck : MonoBehaviour
{
    public List<CardInstance> deck;
    public List<CardInstance> hand;

    public List<CardInstance> reserved;

    int handSize;

    List<CardData> deckRefreshData;

    GamePlayer player;

    public CardInstance processing { get; private set; }
    public void SetupDeck(List<CardData> deckData)
    {
        player = GetComponentInParent<GamePlayer>();
        player.OnStartRound += DrawHand;
        handSize = CardConfig.instance.maxHandSize;
        deck = new List<CardInstance>();
        hand = new List<CardInstance>();
        reserved = new List<CardInstance>();
        deckRefreshData = deckData;
        RefreshDeck();
    }

    public CardInstance GetCardAtIndex(int handIndex)
    {
        if(handIndex >= hand.Count)
        {
            return null;
        }
        return hand[handIndex];
    }
    /// <summary>
    /// Appends numInDeck new instances per CardData without clearing the pile; the draw methods
    /// call it once the pile is empty.
    /// </summary>
    public void RefreshDeck()
    {
        foreach(var card in deckRefreshData)
        {
            for(int i = 0; i < card.numInDeck; i++)
            {
                deck.Add(new CardInstance(card));
            }
        }
    }

    public void DrawHand()
    {
        while(hand.Count < handSize)
        {
            if(deck.Count == 0)
            {
                RefreshDeck();
            }
            // Draws uniformly at random. The pile must hold a card here, so deckRefreshData needs
            // at least one copy in total.
            CardInstance card = deck[Random.Range(0, deck.Count)];
            deck.Remove(card);
            hand.Add(card);
        }
    }

    public void DiscardHand()
    {
        int repairsToGive = 0;
        // Walking backwards keeps RemoveAt from shifting entries not yet checked. For example, a
        // hand of 5 with 2 reserved drops 3 cards and sends 3 to RecycleCards.
        for(int i = hand.Count - 1; i >= 0; i--)
        {
            if(!reserved.Contains(hand[i]))
            {
                repairsToGive++;
                hand.RemoveAt(i);
            }
        }
        // Reservations last for one discard only.
        reserved.Clear();
        player.playerFleet.RecycleCards(repairsToGive);
    }

    public bool UseCard(CardInstance cardInstance, Ship target)
    {
        // A card is refused, returning false, unless no card is processing, this deck's player is
        // current and ShipManager is idle.
        if(processing == null && PlayerManager.instance.currentPlayer == player && !ShipManager.instance.processing)
        {
            StartCoroutine(HandleUseCard(cardInstance, target));
            return true;
        }
        return false;
    }

    IEnumerator HandleUseCard(CardInstance cardInstance, Ship target)
    {
        processing = cardInstance;
        ShipManager.instance.HandleCard(cardInstance.cardData, target);
        // Polls each frame until ShipManager reports the card has finished.
        while(ShipManager.instance.processing)
        {
            yield return null;
        }
        hand.Remove(processing);
        processing = null;
        player.FinishTurn();
    }

    public void ReserveCard(CardInstance cardInstance)
    {
        // Toggles the reservation for a card in the hand; cards not in the hand are ignored.
        if(hand.Contains(cardInstance) && !reserved.Contains(cardInstance))
        {
            reserved.Add(cardInstance);
        }
        else if (hand.Contains(cardInstance) && reserved.Contains(cardInstance))
        {
            reserved.Remove(cardInstance);
        }
    }

    public void DrawCardFromTransmission(int drawAmount)
    {
        // Draws drawAmount cards. Uses <=, so a full hand still draws one more. A hand of 5 with
        // handSize 5 grows to 6.
        for (int i = 0; i < drawAmount; i++)
        {
            if(hand.Count <= handSize)
            {
                if (deck.Count == 0)
                {
                    RefreshDeck();
                }
                CardInstance card = deck[Random.Range(0, deck.Count)];
                deck.Remove(card);
                hand.Add(card);
            }
        }
    }
}
