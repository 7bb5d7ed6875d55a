/*
 * Shield payload: shield points, shown as that many shield icons.
 */
using UnityEngine;

public class TransmissionData_Shield : TransmissionData
{
    public int shieldAmount;
}
