/*
 * Wraps a CardData so each deck copy is a distinct object for reference-based list lookups.
 */
using UnityEngine;

[System.Serializable]
public class CardInstance
{
    public CardData cardData;

    public CardInstance(CardData cardData)
    {
        this.cardData = cardData;
    }
}
