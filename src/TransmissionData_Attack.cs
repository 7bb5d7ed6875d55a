/*
 * Attack payload: a list of directions, each drawn as one attack icon.
 */
using System.Collections.Generic;
using UnityEngine;

public class TransmissionData_Attack : TransmissionData
{
    public List<ShipConfig.Direction> Attacks;
}
