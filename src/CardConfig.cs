/*
 * Holds the deck, hand limit and card icons, and turns a card's transmission into the row of icons
 * that shows it. Moves and attacks get one icon per direction; shields and card draws get one icon
 * per point.
 */
using System.Collections.Generic;
using UnityEngine;

public class CardConfig : MonoBehaviour
{
    public static CardConfig instance;

    public List<CardData> deckToUse;

    public Sprite[] moveSprites;
    public Sprite[] attackSprites;
    public Sprite shieldSprite;
    public Sprite cardDrawSprite;

    public int maxHandSize;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Indexes by the enum's integer value, so each sprite array must be ordered to match
    /// ShipConfig.Direction and hold an entry for every value used.
    /// </summary>
    public Sprite GetMoveSprite(ShipConfig.Direction direction)
    {
        return moveSprites[(int)direction];
    }

    public Sprite GetAttackSprite(ShipConfig.Direction direction)
    {
        return attackSprites[(int)direction];
    }

    /// <summary>
    /// A null input, or any other subtype, gives an empty list. The runtime subtype picks the
    /// branch, not the Type field. Example: a shield amount of 3 gives three shield sprites.
    /// </summary>
    public List<Sprite> GetTransmissionSprites(TransmissionData transmissionData)
    {
        List<Sprite> transmissionSprites = new List<Sprite>();
        if(transmissionData == null)
        {
            return transmissionSprites;
        }

        if(transmissionData is TransmissionData_Attack)
        {
            foreach(ShipConfig.Direction direction in (transmissionData as TransmissionData_Attack).Attacks)
            {
                transmissionSprites.Add(GetAttackSprite(direction));
            }
        }
        else if(transmissionData is TransmissionData_Move)
        {
            foreach (ShipConfig.Direction direction in (transmissionData as TransmissionData_Move).Movement)
            {
                transmissionSprites.Add(GetMoveSprite(direction));
            }
        }
        else if(transmissionData is TransmissionData_Shield)
        {
            for(int i = 0; i < (transmissionData as TransmissionData_Shield).shieldAmount; i++)
            {
                transmissionSprites.Add(shieldSprite);
            }
        }
        else if (transmissionData is TransmissionData_DrawCard)
        {
            for (int i = 0; i < (transmissionData as TransmissionData_DrawCard).drawAmount; i++)
            {
                transmissionSprites.Add(cardDrawSprite);
            }
        }

        return transmissionSprites;
    }
}
