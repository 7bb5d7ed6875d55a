/*
 * Base data asset for a card's transmission, tagged with a TransmissionType.
 */
using UnityEngine;

public class TransmissionData : ScriptableObject
{
    public enum TransmissionType
    {
        None, Move, Attack, Draw, Shield, Damage
    }
    public TransmissionType Type;
}
