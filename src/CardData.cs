/*
 * Card asset holding a name, copies per deck and transmission entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class CardData : ScriptableObject
{
    public string displayName;
    public int numInDeck;
    public List<TransmissionData> transmissionData;
}
