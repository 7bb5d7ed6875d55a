/*
 * Draw payload: a number of cards, shown as that many draw icons.
 */
using UnityEngine;

public class TransmissionData_DrawCard : TransmissionData
{
    public int drawAmount;
}
