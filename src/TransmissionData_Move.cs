/*
 * Move payload: an ordered list of directions, one move icon each.
 */
using System.Collections.Generic;
using UnityEngine;

public class TransmissionData_Move : TransmissionData
{
    public List<ShipConfig.Direction> Movement;
}
